/*
 * Abstract fire holder with three flame levels, from 1 (unlit) to 3 (full). Each object snapped in
 * is scaled to nothing, destroyed and raises the level by one. A coroutine drops the level one
 * step each time the burn time runs out. Writing m_State clamps the value and calls
 * ManageIntensity, which updates particles, volume and glow, sets a new burn-out time and restarts
 * the countdown. Level and burn-out time are kept in FirePlaceValues, which GetState and
 * ApplyState save and load as JSON.
 */
using System.Collections;
using UnityEngine;

public abstract class FirePlace : SnapperHolder
{
	private Coroutine m_FireProgress;
	/// <summary>
	/// Keeps the level and the absolute burn-out time together so that both are saved in one JSON
	/// string.
	/// </summary>
	private FirePlaceValues m_Values = new FirePlaceValues();
	private AudioController m_FlameAudio;
	private Transform m_MalkaGlow;
	/// <summary>
	/// Seconds a lit fire stays at its level before dropping one step.
	/// </summary>
	public float m_BurnTime = 10;

	// =========================================================================== //

	protected Transform m_Flames { get { return Get<Transform>(1); } }
	protected ParticleSystem m_SnapSparks { get { return Get<ParticleSystem>(2); } }
	protected ParticleSystem m_Sparks { get { return Get<ParticleSystem>(3); } }

	/// <summary>
	/// Every write is clamped to 1..3, so 3 + 1 stays 3 and 1 - 2 becomes 1. Each write still
	/// reruns ManageIntensity and resets the burn-out time.
	/// </summary>
	public int m_State
	{
		get{ return m_Values.m_StateValue; }
		set
		{
			m_Values.m_StateValue = Mathf.Clamp(value, 1, 3);
			ManageIntensity(m_Values.m_StateValue);
		}
	}

	//================================================================ //

	private void OnEnable()
	{
        // Catches up on time spent disabled. Example with m_BurnTime 10 and burn-out at 50: at 75
        // (past 70) the level drops two, at 55 it drops one, and before 50 the countdown resumes.
        // Level 1 stores float.MaxValue, so an unlit fire always takes the last branch. The drops
        // go through m_State, which restarts the countdown itself.
        if (Time.time > m_Values.m_BurnOutTime + (m_BurnTime * 2))
        {
            m_State -= 2;
        }
        else if (Time.time > m_Values.m_BurnOutTime)
        {
            m_State -= 1;
        }
        else
        {
            m_FireProgress = StartCoroutine(DecreaseStateAfterDelay());
        }
    }

	//================================================================ //

	private void OnDisable()
	{
		// The handle is cleared so a later ManageIntensity does not try to stop a coroutine that
		// has already ended.
		if(m_FireProgress != null)
			StopCoroutine(m_FireProgress);
		m_FireProgress = null;
	}

	//================================================================ //

	public override void Start ()
	{
		base.Start();
		// The looping burn sound starts silent; ManageIntensity sets its maximum volume from the
		// level.
		m_FlameAudio = SoundManager.CreateAudio(CastleSounds.FireplaceBurn, 0, true, transform).GetComponent<AudioController>();
		m_FlameAudio.m_MaxVolume = 0;

        // The glow child is optional; without it ManageIntensity skips the glow step.
        if (transform.Find("Malka_Glow") != null)
        {
			m_MalkaGlow = transform.Find("Malka_Glow");
		}

		// Reapplies the current level now that the audio and glow references exist.
		ManageIntensity(m_Values.m_StateValue);
	}

	//================================================================ //

	protected override void Snap(Snapper snapper, bool animate  = true, bool useEffects = true)
	{
		// Gravity and draw ordering are turned off before the object moves into the flames. After
		// the move it is removed from the snap delegates and the level rises by one.
		snapper.m_GravityObject.EnableGravity(false);
		snapper.EnableOrder(false);

		MoveToHolder(
			snapper,
			GetSnapPosition(snapper, 0),
			GetSnapRotation(snapper),
			animate,
			useEffects
		);

		RemoveSnapDelegate(snapper);

		// At level 3 the clamp keeps the level at 3, but the burn-out time is still reset to a
		// full m_BurnTime.
		m_State++;
	}

	//================================================================ //

	protected override void MoveToHolder (Snapper snapper, Vector3 position = new Vector3(), Vector3 rotation = new Vector3(), bool animate = true, bool useEffects = true)
	{
		base.MoveToHolder(snapper, position, rotation, animate, useEffects);

		// Shrinks the object to zero over the holder's transition speed, or at once when not
		// animated.
		TweenScale.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, Vector3.zero);
	}

	//================================================================ //

	protected override Vector3 GetSnapPosition (Snapper snapper, int freeSpot)
	{
		// Every snap goes to the flame's local position, whatever free spot is asked for.
		return m_Flames.localPosition;
	}

	//================================================================ //

	protected override void PlayEffects (Snapper snapper)
	{
		// The object is destroyed before the optional snap sparks and the base effects play.
		Destroy(snapper.gameObject);
		if(m_SnapSparks != null)
			m_SnapSparks.Play();

		base.PlayEffects(snapper);
	}

	//================================================================ //

	protected virtual void ManageIntensity(int level)
	{
		ApplyParticleLevel(level);
		ApplyGraphicsLevel(level);

		if (m_FlameAudio != null)
		{
			// Volume by level: 1 gives 0, 2 gives 0.3, 3 gives 1.
			if (level == 1)
				m_FlameAudio.m_MaxVolume = 0f;
			else if (level == 2)
                m_FlameAudio.m_MaxVolume = 0.3f;
            else if (level == 3)
                m_FlameAudio.m_MaxVolume = 1f;
		}

		if (m_MalkaGlow != null)
		{
			Color c = m_MalkaGlow.GetComponent<SVGImporter.SVGRenderer>().color;
			// Glow alpha rises by 0.3 per level above one: level 1 gives 0, 2 gives 0.3, 3 gives
			// 0.6.
			c.a = 0.3f * (level - 1);
			m_MalkaGlow.GetComponent<SVGImporter.SVGRenderer>().color = c;
		}

        // A lit fire burns out m_BurnTime seconds from now; level 1 gets float.MaxValue, so it
        // never steps lower.
        m_Values.m_BurnOutTime = Time.time + ((level > 1) ? m_BurnTime : float.MaxValue);

        // A running countdown is replaced, so at most one decrement is pending. While the object
        // is inactive none starts, and OnEnable catches up later.
        if (m_FireProgress != null)
            StopCoroutine(m_FireProgress);

        if (gameObject.activeInHierarchy)
            m_FireProgress = StartCoroutine(DecreaseStateAfterDelay());
    }

	//================================================================ //

	protected virtual void ApplyParticleLevel (int level)
	{
		Vector3 scale = Vector3.one;
		// Levels 1 and 2 scale the flames evenly to 0.4 and 0.8; level 3 widens x and z to 1.2 and
		// keeps y at 0.8.
		switch(level)
		{
			case 1:
				scale = new Vector3(0.4f, 0.4f, 0.4f);
				break;
			case 2:
				scale = new Vector3(0.8f, 0.8f, 0.8f);
				break;
			case 3:
				scale = new Vector3(1.2f, 0.8f, 1.2f);
				break;
		}

		TweenScale.Begin(m_Flames.gameObject, 0.5f, scale);

		// The three named flame children emit only above level 1; a missing child throws.
		m_Flames.Find("Fire_Lauzas").GetComponent<ParticleSystem>().EnableEmission(level > 1);
		m_Flames.Find("Fire_Flame1").GetComponent<ParticleSystem>().EnableEmission(level > 1);
		m_Flames.Find("Fire_Flame2").GetComponent<ParticleSystem>().EnableEmission(level > 1);

		// The hit sparks loop while the fire is lit and stop at level 1.
		if (level > 1)
			m_Sparks.Play();
		else
			m_Sparks.Stop();

    }

    //================================================================ //

    protected virtual void ApplyGraphicsLevel (int level)
	{
		
	}

	//================================================================ //

	private IEnumerator DecreaseStateAfterDelay()
    {
        // Waits until the stored burn-out time; at level 1 this is about float.MaxValue seconds,
        // so in practice the step never comes.
        yield return new WaitForSeconds(m_Values.m_BurnOutTime - Time.time);

        // Stepping down through m_State calls ManageIntensity, which starts the next countdown, so
        // a fire at 3 reaches 1 after two burn periods.
        m_State -= 1;
    }

	//================================================================ //

	public override string GetState ()
	{
		// Only FirePlaceValues is saved; the burn-out time is an absolute Time.time value.
		return JsonUtility.ToJson(m_Values);
	}

	//================================================================ //

	public override void ApplyState (string json)
	{
		m_Values = JsonUtility.FromJson<FirePlaceValues>(json);
		// Assigning through m_State clamps and applies the level, and ManageIntensity then sets
		// the burn-out time again from now, replacing the loaded value.
		m_State = m_Values.m_StateValue;
	}

	//================================================================ //

	public override void InitComponents()
	{
		base.InitComponents ();

		// The keys match the Get indexes above: 1 is the flames, 2 the snap sparks and 3 the hit
		// sparks under the flames.
		m_Components.Add(1, transform.Find("FlameParticle"));
		m_Components.Add(2, transform.Find("SparksParticle").GetComponent<ParticleSystem>());
		m_Components.Add(3, transform.Find("FlameParticle/SparksHit").GetComponent<ParticleSystem>());
	}
}

/// <summary>
/// JsonUtility serialises this class; the level starts at 1 and the burn-out time at 0.
/// </summary>
[System.Serializable]
public class FirePlaceValues
{
	public int m_StateValue = 1;
	public float m_BurnOutTime;

}
