/*
 * Checks that a musical mount carried into the knight's right hand plays its clip on a loop and is
 * listed in the sound manager's instruments. It also checks that the instrument makes other
 * characters on the same floor dance, and that tapping it off undoes all of this.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class InstrumentTests : GameTest
{
	public InstrumentTests()
	{
		// The instrument list and count are static, so each test starts them empty.
		DataSoundManager.m_Instruments.Clear();
		DataSoundManager.m_InstrumentCount = 0;
	}

	[Fact]
	public void AnInstrumentPlayedInAHandLoopsItsSoundAndMakesTheFloorDanceUntilItIsTakenOff()
	{
		InstrumentAM pipes = null;
		Character princess = null, guard = null;
		LoadRoom(0, room =>
		{
			GameObject[] floors = Object.FindObjectOfType<CameraControll>().m_FloorObjects.ToArray();
			princess = RoomCharacters.BuildCharacter("Princess", floors[0].transform, new Vector3(9.5f, 1.5f, 0f));
			// The guard stands on the second floor, away from the instrument, which is why it must
			// not dance.
			guard = RoomCharacters.BuildCharacter("Guard", floors[1].transform, new Vector3(0f, 1.5f, 0f));
			pipes = RoomCharacters.BuildMount<InstrumentAM>("Pipes", MountType.RightHand, floors[0].transform, new Vector3(-0.9f, 1.5f, 0f));
			DataAnimatingMount data = (DataAnimatingMount)pipes.m_ParameterObject;
			data.m_SoundType = new SoundType(CastleSounds.Floor1.PiemensDudele);
			data.m_AnimationStateName = "Pipes";
		});
		Character knight = Object.FindObjectsOfType<Character>().Single(c => c.name == "Knight");

		Drag(pipes.transform.position, knight.m_RightTrigger.transform.position - new Vector3(0f, 0.6f, 0f));
		Engine.Run(0.5f);
		Assert.Same(pipes, knight.m_RightTrigger.GetMountByType(MountType.RightHand));
		Assert.True(knight.m_Animator.GetBool("Pipes"));
		AudioSource music = pipes.GetComponentInChildren<AudioSource>();
		Assert.Equal(CastleSounds.Floor1.PiemensDudele, music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(new[] { music.transform }, DataSoundManager.m_Instruments);
		Assert.True(princess.m_Animator.GetBool("Dance"));
		// While dancing, the princess's IdleIndex is −1; once the instrument is removed it returns
		// to her own m_IdleIndex.
		Assert.Equal(-1, princess.m_Animator.GetInteger("IdleIndex"));
		Assert.False(knight.m_Animator.GetBool("Dance"));
		Assert.False(guard.m_Animator.GetBool("Dance"));

		Vector2 at = pipes.transform.position;
		// A tap with no movement on the held instrument takes it off the hand.
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Ended);
		Engine.Run(1.5f);
		Assert.Null(knight.m_RightTrigger.GetMountByType(MountType.RightHand));
		Assert.False(knight.m_Animator.GetBool("Pipes"));
		Assert.Null(pipes.GetComponentInChildren<AudioSource>());
		Assert.Empty(DataSoundManager.m_Instruments);
		Assert.False(princess.m_Animator.GetBool("Dance"));
		Assert.Equal(princess.m_IdleIndex, princess.m_Animator.GetInteger("IdleIndex"));
		Assert.Empty(m_Errors);
	}
}
