/*
 * A spider whose eyes follow any held touch while it is not pressed. Pressing it starts random eye
 * jumps and a looping series of vocal sounds with mouth animation. Releasing it stops both loops,
 * may play release sounds, and sets both eyes to a fixed angle. The eyes come from InitComponents
 * under keys 1 and 2. The emotion controller is looked up from CharacterBaseSpider on every
 * access.
 */
using System.Collections;
using UnityEngine;

public class SpiderEyeTracking : InteractableObject
{
	public AudioClip[] m_VocalSounds;
	private int ind = -1;
	private int m_lastRandom = -1;


	private void Update()
	{
		// Index of the first held touch, or -1 when nothing is held.
		ind = System.Array.IndexOf(InputProcess.hold, true);

		// While pressed, only the JumpyEyes coroutine moves the eyes.
		if(ind != -1 && !m_Pressed)
		{
			Vector2 mousePosition = InputProcess.m_MousePos[ind];

			//left
			float zAngle = GetRelativeAngle(m_LeftEye.position, mousePosition);
			RotateEye(true,false, zAngle);

			//right
			zAngle = GetRelativeAngle(m_RightEye.position, mousePosition);
			RotateEye(false,true, zAngle);
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		StartCoroutine(JumpyEyes());
		StartCoroutine(LoopVocals());

		m_Spider.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		// Stops both JumpyEyes and LoopVocals started in ActionDown.
		StopAllCoroutines();

		// The extra vocal and the release sound play only when CanClick() returns false.
		if(!CanClick())
		{
			PlayVocal();
			SoundManager.CreateAudio(CastleSounds.Floor1.SpiderRelease, 0, false, this.transform);
		}

		// An angle of -150 gives each eye a Z rotation of 30.
		RotateEye(true,true, -150);  
	}

	void RotateEye(bool left, bool right, float angle)
	{
		if(left)
		{
			// The eye's Z rotation is 180 + angle. A touch straight to the right (angle 0) gives
			// 180.
			m_LeftEye.localEulerAngles = new Vector3(0, 0, 180 + angle);
		}

		if(right)
		{
			m_RightEye.localEulerAngles = new Vector3(0, 0, 180 + angle);
		}

	}

	float GetRelativeAngle(Vector2 origin, Vector2 TouchPoint)
	{
        Vector2 dir = TouchPoint - origin;

        // Converts atan2 to degrees and maps it into [0, 360). Example: direction (0, -1) gives
        // -90, then 270.
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        angle = angle < 0 ? 360 + angle : angle;

        return angle;
    }

	IEnumerator JumpyEyes()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
			// The integer overload of Random.Range gives a whole angle from 0 to 359.
			float randAngle = Random.Range(0, 360);

			RotateEye(true, true, randAngle);
		}
	}

	IEnumerator LoopVocals()
	{
		while(true)
		{
			// Each cycle opens the mouth for the clip's length, then stays neutral for 2 seconds.
			float voiceTime = PlayVocal();

			m_Spider.m_Emotions.PlayFacialAnimation(ExpressionType.Open);

			yield return new WaitForSeconds(voiceTime);

			m_Spider.m_Emotions.PlayFacialAnimation(ExpressionType.Neutral);
			yield return new WaitForSeconds(2);
		}
	}

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add(1, transform.Find("Eyes/LeftOpen"));
        m_Components.Add(2, transform.Find("Eyes/RightOpen"));
    }
	
	public float PlayVocal()
	{
		// Redraws until the pick differs from the last clip. With a single clip, the loop is
		// skipped and that clip repeats. Returns the clip length in seconds.
		int randomizer = Random.Range(0, m_VocalSounds.Length);
		
		while (randomizer == m_lastRandom && m_VocalSounds.Length > 1)
		{
			randomizer = Random.Range(0, m_VocalSounds.Length);
		}
		
		m_lastRandom = randomizer;
		SoundManager.CreateAudio(m_VocalSounds[randomizer], 0, false, this.transform);
		return m_VocalSounds[randomizer].length;
	}

    Transform m_LeftEye { get { return Get<Transform>(1); } }
    Transform m_RightEye { get { return Get<Transform>(2); } }

    CharacterBaseSpider m_Spider { get { return GetComponent<CharacterBaseSpider>(); } }
}
