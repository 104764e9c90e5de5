/*
 * Hen that hatches eggs dropped on it. Clicking it while idle makes it cluck and shows the egg
 * hint bubble. A HatchableEgg entering its trigger while hen and hatcher are ready sets EggOverHen
 * and registers a release handler. Releasing the egg tweens it onto the hatcher, triggers Hatch
 * and marks it cracked in the hints. When the Hatch state exits, the egg moves to m_EggToDestroy
 * and rolls down along one of four hatcher animations. If the hen is re-enabled while either
 * reference is still set, that egg hatches at once at RollEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchingHen : InteractableObject
{
	private Transform m_Egg;
	private Transform m_EggToDestroy;
    public Animator[] m_AnimatorsCurtains;
	public List<SoundType> m_IdleSounds = new List<SoundType>();
    GameObject m_ActivationSound;
	public SoundType m_ActivationSoundType;
	public Animator m_HintAnim;

	/// <summary>
	/// Cycles from 1 to 4 to pick the hatcher triggers Move1 to Move4.
	/// </summary>
	int m_RollAnimCounter = 1;

	private Animator m_Animator 	{ get { return Get<Animator> (1);} }
	private Transform m_RollStart 	{ get { return Get<Transform> (2);} }
	private Transform m_RollEnd 	{ get { return Get<Transform> (3);} }
	private Transform m_Hatcher		{ get { return Get<Transform> (4);} }

	private void OnEnable()
	{
		// Eggs still held when the hen is re-enabled finish at once instead of replaying the
		// animations.
		if(m_Egg != null)
			QuickHatch(m_Egg);
		if(m_EggToDestroy != null)
			QuickHatch(m_EggToDestroy);
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		// Clicks count only while base layer 0 is in Idle, so a click cannot interrupt a hatch.
		if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			return;
		
		base.ActionDown (mousePosition);

        PlayCluckEmotion();

		transform.Find ("EggsHintBubble").gameObject.SetActive(true);
		m_HintAnim.SetTrigger ("Show");
        m_Animator.SetTrigger("Clicked");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Because && binds tighter than ||, this returns when the collider is not an egg, when the
        // hen is in neither Idle nor Clicked, or when the hatcher is not Idle.
        if (!other.CompareTag("HatchableEgg") || !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Clicked")
            || !m_Hatcher.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            return;

        PlayCluckEmotion();
        m_Animator.SetBool("EggOverHen", true);
        // m_Egg holds the most recent egg to enter.
        m_Egg = other.transform;
        GravityObject TargetObject = m_Egg.GetComponent<GravityObject>();
		// The handler is registered with this hen as owner, so OnTriggerExit2D can remove exactly
		// this handler.
		TargetObject.AddEvent(ActionType.Up, gameObject, () => 
			{
				// Gravity and dragging are turned off so the egg stays in place; it is parented to
				// the hatcher only after the 0.2 s tween ends.
				TargetObject.m_UseGravity = false;
                TargetObject.m_CanDrag = false;
				TweenPosition.Begin(m_Egg.gameObject, 0.2f, m_Hatcher.position, m_Egg.position, () =>
					{
						TargetObject.transform.parent = m_Hatcher;
						SoundManager.PlayAudio(CastleSounds.Floor1.HenActivate);
					});
				
				m_Animator.SetTrigger("Hatch");


				// Only eggs with an EggInstanceCreator mark the hint bubble, using their
				// m_EggTitle.
				if (TargetObject.GetComponent<EggInstanceCreator> () != null)
				{
					MarkEggInHints (TargetObject.GetComponent<EggInstanceCreator> ().m_EggTitle);
				}

			}, 3f);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("HatchableEgg"))
            return;

        // Keeps the egg-over pose while a hatch is pending or in progress; the trigger is
        // consumed once the Hatch state starts.
        if (!m_Animator.GetBool("Hatch") && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Hatch"))
            m_Animator.SetBool("EggOverHen", false);

		// Removing the release handler means an egg dropped after leaving the hen does not hatch.
		other.GetComponent<GravityObject>().RemoveEvent(ActionType.Up, gameObject);
    }

	public void MarkEggInHints (string title)
	{
		// Requires children named title and title + "cracked" under EggsHintBubble/Eggs; a missing
		// child throws.
		transform.Find ("EggsHintBubble/Eggs/" + title).gameObject.SetActive(false);	
		transform.Find ("EggsHintBubble/Eggs/" + title + "cracked").gameObject.SetActive(true);	

	}

    public void RollDownEgg()
    {
        // Reads m_EggToDestroy, so FreeCurrentEggReference must run first, as the Hatch exit
        // behaviour does.
        m_EggToDestroy.Find("įskilimai").gameObject.SetActive(true);
        SoundManager.PlayAudio(CastleSounds.Floor1.EggHatch);
		m_Hatcher.GetComponent<Animator>().SetTrigger("Move" + m_RollAnimCounter);

		// Example: after Move4 the counter goes 4 → 5 and wraps back to 1.
		m_RollAnimCounter++;
		if (m_RollAnimCounter > 4)
		{
			m_RollAnimCounter = 1;
		}
	}

    public void FreeCurrentEggReference()
    {
        m_EggToDestroy = m_Egg;
        m_Egg = null;
    }

	private void OnBecameInvisible()
	{
		// The idle cluck and blink loops run only while the hen is visible; each time it becomes
		// visible, fresh loops start.
		StopAllCoroutines ();
	}

	private void OnBecameVisible()
	{
		StartCoroutine (Cluck());
		StartCoroutine (Blink ());
	}

	private IEnumerator Cluck()
	{
		while (true)
		{
			// The wait is 8 to 15 seconds, because the integer range excludes its maximum.
			int WaitSeconds = Random.Range(8, 16);
			yield return new WaitForSeconds(WaitSeconds);
			PlayCluckEmotion();
		}
	}
	private IEnumerator Blink()
	{
		while(true)
		{
			int WaitSeconds = Random.Range(4, 8);
			yield return new WaitForSeconds(WaitSeconds);

			// Blink restarts from frame zero on animator layer 2.
			m_Animator.Play("Blink", 2, 0f);
		}
	}

    SoundType GetRandomSound()
    {
        // An empty m_IdleSounds list throws here.
        return m_IdleSounds[Random.Range(0, m_IdleSounds.Count)];
    }

    public void PlayCurtainAnimation()
    {
        for (int i = 0; i < m_AnimatorsCurtains.Length; i++)
        {
            m_AnimatorsCurtains[i].SetTrigger("ToggleCurtains");
        }
    }

    public void PlayCluckEmotion()
    {
		// A new cluck sound is created only when none exists yet or the previous one has been
		// destroyed; the mouth trigger fires on every call.
		if (!m_ActivationSound)
			m_ActivationSound = SoundManager.CreateAudio(GetRandomSound().m_SoundEnum, trans: transform);
        AnimateMouth();
    }

    public void AnimateMouth()
    {
        m_Animator.SetTrigger("Cluck");
    }

	void QuickHatch(Transform egg)
	{
		// Creates the hatchee with id 0, places it upright at RollEnd and destroys the egg. The
		// reference is not cleared, but Unity's null check on the destroyed egg makes later
		// OnEnable calls skip it.
		GameObject hatchee = egg.GetComponent<ObjectInstanceCreator>().CreateObject(0);
		hatchee.transform.position = m_RollEnd.position;
		hatchee.transform.rotation = Quaternion.identity;
		Destroy(egg.gameObject);
	}

	public override void InitComponents ()
	{
		base.InitComponents ();

        // The keys match the Get indexes in the properties above.
        m_Components.Add(1, GetComponent<Animator>());
        m_Components.Add(2, transform.Find("RollStart"));
		m_Components.Add (3, transform.Find ("RollEnd"));
        m_Components.Add(4, transform.Find("Hatcher"));
    }
}
