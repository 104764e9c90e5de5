/*
 * Mouth of a mouse that peeks out by driving the animator float OpenFactor, which is 0 when hidden
 * and 1 when fully out. A MouseOut loop keeps peeking out and hiding at random intervals. When
 * food arrives, DelayedOpen stops that loop, brings the mouse out, plays a random sound and opens
 * the mouth. Releasing the food eats it only if the mouse is more than halfway out. After eating,
 * the mouse hides and the loop restarts.
 */
using UnityEngine;
using System.Collections;

public class MouseMouthEater : AnimalMouthEater
{
	#region Variables
	public Animator m_MouthAnimator;
	public AudioClip[] m_Sounds;
	public GameObject m_AaaSound;

	/// <summary>
	/// Created only while this field is null, so a new vocal sound does not start over one that is
	/// still alive.
	/// </summary>
	private GameObject m_MouseVocal;

	/// <summary>
	/// Set by DoClick; it makes the MouseOut loop wait two more seconds before hiding.
	/// </summary>
	bool m_DelayMouseHide;

	TweenAnimatorFloat m_OpenValue;

	public bool m_IsDrinking;
	#endregion

	#region Methods

	void OnEnable()
	{
		ToggleCoroutine(true);
	}

	protected override void EatFood(GravityObject g, Color c)
	{
		AnalyticsManager.Instance.SingleTimeObject("Mouse_eat");

		GetComponent<Collider2D>().enabled = false;
		// The collider is off for four seconds, so no new food can trigger the mouth during that
		// time.
		Invoke("ResetCollider", 4f);

		m_MouthAnimator.SetTrigger("Eat");
		m_AudioSource.Stop();
		// Index 0 is the eating clip. Random picks elsewhere use integer Random.Range(1, Length),
		// which excludes the upper bound and so never returns 0.
		m_AudioSource.clip = m_Sounds[0];
		m_AudioSource.Play();
		base.EatFood(g, c);
	}

	protected override void OnFinishedEating()
	{
		m_AudioSource.Stop();
		VocalSounds(false);
		base.OnFinishedEating();
		MousePeekOut(false);
		ToggleCoroutine(true);
	}

	protected override void RunEatDelegateActions(GravityObject go, Color c)
	{
		// Food is eaten only when the mouse is mostly out; otherwise the release is handled as if
		// the food had left.
		if (m_Animator.GetFloat("OpenFactor") > 0.5f)
		{
			base.RunEatDelegateActions(go, c);
		}
		else
		{
			RemoveEatDelegate(go);
		}
	}

	protected override void DelayedOpen()
	{
		if (m_Food != null) 
		{
			ToggleCoroutine(false);
			MousePeekOut(true);

			int soundIndex = Random.Range(1, m_Sounds.Length);

			// If the mouse is already partly out, the mouth opens at once. From hidden, the sound
			// starts with a 0.3 delay and the mouth opens after 0.4 s, giving the peek tween time
			// to run.
			if (m_Animator.GetFloat("OpenFactor") > 0.1f)
			{
				if (m_AaaSound == null)
				{
					m_AaaSound = SoundManager.CreateAudio(m_Sounds[soundIndex], 0f, false, transform);
				}
				
				m_MouthAnimator.SetTrigger("Open");
			}
			else
			{				
				if (m_AaaSound == null)
				{
					m_AaaSound = SoundManager.CreateAudio(m_Sounds[soundIndex], 0.3f, false, transform);
				}
				Invoke("SetMouthTriggerToOpen", 0.4f);
			}

		}	
	}

	protected override void RemoveEatDelegate(GravityObject go)
	{
		// Runs only while the food is still held. It does not call the base method, so no
		// character expressions are set here.
		if (go.m_Pressed)
		{
			go.RemoveEvent(ActionType.Up, gameObject);
			ToggleCoroutine(true);
			m_MouthAnimator.SetTrigger("Close");
			MousePeekOut(false);
			m_AudioSource.Stop();
			Destroy(m_AaaSound);
		}
	}

	/// <summary>
	/// Each cycle waits 5 to 13 s and peeks out if fully hidden. It then waits 4 s, plus 2 s after
	/// a click. It hides only if there is no food, no drinking and the mouse is at least partly
	/// out.
	/// </summary>
	IEnumerator MouseOut()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5f, 13f));
			m_DelayMouseHide = false;

			if (m_Animator.GetFloat("OpenFactor") == 0)
			{
				MousePeekOut(true);
			}

			yield return new WaitForSeconds(4f);
			if (m_DelayMouseHide)
			{
				yield return new WaitForSeconds(2f);
				m_DelayMouseHide = false;
			}
			if (m_Food == null && !m_IsDrinking && m_Animator.GetFloat("OpenFactor") > 0)
			{
				MousePeekOut(false);
			}

		}
	}

	protected override Vector3 GetMouthPosition() { return transform.Find("FoodPosition").position; }

	public void MousePeekOut(bool show)
	{
		// The peek sound is tied only to leaving the fully hidden (0) or fully out (1) state.
		if (show && m_Animator.GetFloat("OpenFactor") == 0)
		{
			MousePeekSound();
		}
		else if (!show && m_Animator.GetFloat("OpenFactor") == 1)
		{
			MousePeekSound();
		}
		
		if (show)
		{
			// m_OpenValue keeps the most recent tween; showing drives OpenFactor toward 1 and
			// hiding drives it toward 0.
			m_OpenValue = TweenAnimatorFloat.Begin(m_Animator, 0f, 0.2f, 1f, "OpenFactor");
		}
		else
		{
			m_OpenValue = TweenAnimatorFloat.Begin(m_Animator, 0.2f, 0.2f, 0f, "OpenFactor");
		}
	}

	public void ToggleCoroutine(bool on)
	{
		if (on)
		{
			// StopAllCoroutines stops every coroutine on this component before the loop starts, so
			// only one MouseOut can run at a time.
			StopAllCoroutines();
			StartCoroutine(MouseOut());
		}
		else

		{
			StopAllCoroutines();
		}
	}

	private void MousePeekSound(float delay = -1f)
	{
	}


	private void SetMouthTriggerToOpen()
	{
		m_MouthAnimator.SetTrigger("Open");
	}

	void ResetCollider()
	{
		GetComponent<Collider2D>().enabled = true;
	}

	public void DoClick()
	{
		// With no food and no drinking, a click above 0.9 makes a vocal sound and delays hiding,
		// and a click below 0.9 peeks out. A value of exactly 0.9 does nothing.
		if (m_Food == null && !m_IsDrinking && m_Animator.GetFloat("OpenFactor") > 0.9f)
		{
			VocalSounds(true);
			m_DelayMouseHide = true;
		}
		else if (m_Food == null && !m_IsDrinking && m_Animator.GetFloat("OpenFactor") < 0.9f)
		{
			MousePeekOut(true);
		}
	}

	void VocalSounds(bool useAnim = false)
	{
		int soundIndex = Random.Range(1, m_Sounds.Length);
		if (m_MouseVocal == null)
		{
			m_MouseVocal = SoundManager.CreateAudio(m_Sounds[soundIndex], 0f, false, transform);
			if (useAnim)
			{
				StartCoroutine(MouthShortOpen());
			}
		}

	}

	IEnumerator MouthShortOpen()
	{
		m_MouthAnimator.SetTrigger("Open");
		yield return new WaitForSeconds(0.3f);
		m_MouthAnimator.SetTrigger("Close");
	}

	#endregion

	#region Private Methods
	/// <summary>
	/// Looked up on the parents on every access.
	/// </summary>
	Animator m_Animator
	{
		get
		{
			return GetComponentInParent<Animator>();
		}
	}

	AudioSource m_AudioSource
	{
		get { return GetComponent<AudioSource>(); }
	}
	#endregion
}
