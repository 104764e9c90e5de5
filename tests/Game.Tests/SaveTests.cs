/*
 * Tests that the castle is written to LevelData.dat in the test folder when the app quits or
 * pauses, and put back on the next start. Each test calls Start to reset the engine and the game's
 * static state and load the main scene. It then changes the world with touches and drops, and
 * quits or sends OnApplicationPause. Each start builds new objects, so the checks after a restart
 * look things up by their RegisterManager id rather than by the Transforms held from the earlier
 * run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Saving the castle when the app quits or pauses and putting it back at the next start (job J30), in the host's main scene.
public class SaveTests : GameTest
{
	// The item rides this far above the finger once the pick offset has eased in.
	static readonly Vector2 Lift = new Vector2(0f, 0.6f);

	public SaveTests()
	{
		// Clears the static save data left by an earlier test, so the first Start has to load or
		// create it afresh.
		SaveManager.m_Data = null;
	}

	string SaveFile { get { return Path.Combine(m_Dir, "LevelData.dat"); } }

	[Fact]
	public void TheWorldLeftAtQuitIsBackAtTheNextStartAndTheFirstStartGetsTheDefault()
	{
		Start();
		// With no file yet, the first start gets empty object data and a camera at (0, 5, -50).
		Assert.False(File.Exists(SaveFile));
		Assert.Empty(SaveManager.m_Data.m_ObjectData);
		Assert.Equal(new Vector3(0f, 5f, -50f), (Vector3)SaveManager.m_Data.m_CameraPosition);
		EnterRoom("Floor1 Left");
		Transform box = Find("Box"), cup = Find("Cup"), shelf = Find("Shelf");
		int boxId = Id(box), cupId = Id(cup), shelfId = Id(shelf);

		// The box is let go at (-1, 4) and falls; the check below expects it resting at (-1, 1.5).
		Drop(box.position, new Vector2(-1f, 4f));
		Drop(cup.position, (Vector2)shelf.position + new Vector2(0.3f, 0f));
		// Pressing the basket hands out an apple, and Apples().Single then proves exactly one
		// exists.
		Drop(Find("AppleBasket").position, new Vector2(0.5f, 4f));
		Engine.Run(1f);
		Transform apple = Apples().Single();
		int appleId = Id(apple);
		Vector2 boxAt = box.position, appleAt = apple.position;
		Assert.True(Vector2.Distance(new Vector2(-1f, 1.5f), boxAt) < 0.001f);
		Assert.Same(shelf, cup.parent);
		Engine.Quit();
		Assert.True(File.Exists(SaveFile));

		// The old Transforms belong to the previous run, so every object is fetched again by the
		// id recorded before quitting.
		Start();
		box = Registered(boxId);
		cup = Registered(cupId);
		shelf = Registered(shelfId);
		apple = Registered(appleId);
		// The 0.002 tolerance allows for saved positions being cut to three decimals.
		Assert.True(Vector2.Distance(boxAt, box.position) < 0.002f);
		Assert.Same(shelf, cup.parent);
		Assert.Contains(cup.GetComponent<Snapper>(), shelf.GetComponent<SnapperHolder>().m_SnappedObjects);
		Assert.Equal("Apple", apple.name);
		Assert.True(Vector2.Distance(appleAt, apple.position) < 0.002f);
		// m_Errors is filled by the CollectErrors call in Start.
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void SavedPositionsAreCutToThreeDecimalsTheOriginIsNotRestoredAndDestroyedCopiesAreLeftOut()
	{
		// A first run hands out an apple and quits.
		Start();
		EnterRoom("Floor1 Left");
		Drop(Find("AppleBasket").position, new Vector2(0.5f, 4f));
		Engine.Run(1f);
		int firstId = Id(Apples().Single());
		Engine.Quit();

		// The next run hands out a second apple, throws the first away, moves two objects by hand and is paused.
		Start();
		EnterRoom("Floor1 Left");
		Transform box = Find("Box"), cup = Find("Cup"), first = Registered(firstId);
		int boxId = Id(box), cupId = Id(cup);
		Vector2 boxHome = box.position;
		Drop(Find("AppleBasket").position, new Vector2(-1f, 4f));
		Engine.Run(1f);
		Transform second = Apples().Single(a => a != first);
		int secondId = Id(second);
		Vector2 secondAt = second.position;
		Object.Destroy(first.gameObject);
		// Destroy takes effect only at the end of the frame, so a step is needed before saving for
		// the first apple to be left out.
		Engine.Step();
		// Saved as -2.999 and 1.234, which shows cutting toward zero: rounding would give -3.000
		// and 1.235.
		cup.position = new Vector3(-2.9999f, 1.23456f, cup.position.z);
		// The box at the origin is not what comes back; the next start puts it at boxHome.
		box.position = Vector3.zero;
		App._Instance.gameObject.SendMessage("OnApplicationPause", true);
		SaveData saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFile));
		float3 cupSaved = saved.m_ObjectData.Single(e => e.id == cupId).p;
		Assert.Equal(-2.999, cupSaved.x);
		Assert.Equal(1.234, cupSaved.y);
		Assert.Equal(new[] { secondId }, saved.m_InstanceData.Select(e => e.id));

		Start();
		EnterRoom("Floor1 Left");
		Assert.True(Vector2.Distance(boxHome, Registered(boxId).position) < 0.002f);
		Assert.True(Vector2.Distance(new Vector2(-2.999f, 1.234f), Registered(cupId).position) < 0.0001f);
		second = Registered(secondId);
		Assert.Equal(new[] { second }, Apples());
		Assert.True(Vector2.Distance(secondAt, second.position) < 0.002f);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void AnAppleLeftOnTheShelfIsOnTheShelfAtTheNextStart()
	{
		Start();
		EnterRoom("Floor1 Left");
		// An apple let go 0.3 right of the shelf snaps onto it and becomes its child.
		Drop(Find("AppleBasket").position, (Vector2)Find("Shelf").position + new Vector2(0.3f, 0f));
		Engine.Run(1f);
		int appleId = Id(Apples().Single());
		Assert.Same(Find("Shelf"), Registered(appleId).parent);
		Engine.Quit();

		Start();
		Assert.Same(Find("Shelf"), Registered(appleId).parent);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void AStartingMountIsNotMountedAgainOverTheRestoredHand()
	{
		Start(true);
		CharacterTrigger hand = Find("Knight").GetComponent<Character>().m_RightTrigger;
		Mount sword = Find("Sword").GetComponent<Mount>();
		Assert.Same(sword, hand.GetMountByType(MountType.RightHand));
		Engine.Quit();

		Start(true);
		hand = Find("Knight").GetComponent<Character>().m_RightTrigger;
		sword = Find("Sword").GetComponent<Mount>();
		Assert.Same(sword, hand.GetMountByType(MountType.RightHand));
		// After a restart the sword is still the hand's only mount and a child of the hand, not
		// mounted a second time.
		Assert.Same(hand.transform, sword.transform.parent);
		EnterRoom("Floor1 Left");
		// A tap on the sword takes it out of the hand; after the restart the hand holds nothing
		// and the sword keeps the spot where it was left.
		Touch(sword.transform.position, TouchPhase.Began);
		Touch(sword.transform.position, TouchPhase.Ended);
		Engine.Run(1f);
		Vector2 left = sword.transform.position;
		Engine.Quit();

		Start(true);
		sword = Find("Sword").GetComponent<Mount>();
		Assert.Empty(Find("Knight").GetComponent<Character>().m_RightTrigger.m_MountedObjects);
		Assert.True(Vector2.Distance(left, sword.transform.position) < 0.002f);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	// A start of the app: the engine's objects and the game's static state are fresh, the main scene is loaded
	// (with the knight's sword as the right hand's starting mount, as a designer may set it).
	void Start(bool startingSword = false)
	{
		Engine.Reset();
		GravityManager.m_FallingObjects.Clear();
		CollectErrors();
		Scenes.Register();
		Engine.AddScene("Sword", () =>
		{
			Scenes.BuildMain();
			Transform[] all = Object.FindObjectsOfType<Transform>();
			Mount sword = all.First(t => t.name == "Sword").GetComponent<Mount>();
			((DataGravityObject)sword.m_ParameterObject).m_FallOnStart = false;
			all.First(t => t.name == "RightArm3 1").GetComponent<CharacterTrigger>().m_StartingMount = sword;
		});
		Engine.LoadScene(startingSword ? "Sword" : Scenes.Main);
		Engine.Run(1f);
	}

	static Transform Find(string name)
	{
		// Searches the first floor object's children, inactive ones included.
		return CameraControll.m_Instance.m_FloorObjects[0].GetComponentsInChildren<Transform>(true).First(t => t.name == name);
	}

	static Transform[] Apples()
	{
		// Handed-out apples are told apart from other Snappers only by the name "Apple".
		return Object.FindObjectsOfType<Snapper>().Where(s => s.name == "Apple").Select(s => s.transform).ToArray();
	}

	static int Id(Transform t) { return RegisterManager.GetRegisteredObjectID(t.gameObject); }

	static Transform Registered(int id) { return RegisterManager.GetRegisteredObject(id).transform; }

	// Presses at `from`, carries what was picked there to `to` over 20 frames and lets go.
	static void Drop(Vector2 from, Vector2 to)
	{
		// The carried item rides Lift above the finger, so the finger stops at to - Lift: for to
		// (-1, 4) the finger ends at (-1, 3.4).
		Drag(from, to - Lift);
	}
}
