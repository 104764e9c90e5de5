/*
 * Lets the player tap a hole to bring out a hidden bat, and lets the player snap the bat back into
 * a hole to hide it. The parent HidingBat holds the shared state: the m_BatIsHome flag, the bat
 * object and the hole and eye toggles. A tap while the bat is home clears the flag, grows the bat
 * out of this hole and hands the ongoing press over to the bat. Snapping the bat into a hole
 * shrinks it away, sets the flag again, disables the holes and restarts the blinking eyes.
 */
using UnityEngine;

public class HidingBatHole : SnapperHolder
{
	/// <summary>
	/// Looked up on every access, so this hole must sit somewhere under a HidingBat in the
	/// hierarchy.
	/// </summary>
	HidingBat m_BatHide { get { return GetComponentInParent<HidingBat>(); } }

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// Only a tap while the bat is home reveals it; other taps just run the base press.
		if (m_BatHide.m_BatIsHome)
		{
			GetComponent<Animator>().SetTrigger("StopBlink");
			// Disabling this hole's collider stops further taps on it while the bat is out.
			GetComponent<Collider2D>().enabled = false;
			m_BatHide.m_BatIsHome = false;
			m_BatHide.StopAllCoroutines();
			m_BatHide.EnableHoles(true);
			m_BatHide.m_Bat.GetComponent<Collider2D>().enabled = true;

			AnalyticsManager.Instance.SingleTimeObject("Bat_revealed");

			CallBat(mousePosition);
		}
	}

	private void CallBat(Vector3 mousePosition)
	{
		// The bat is placed one unit nearer the camera than the hole, and the particles one unit
		// nearer again (z minus 2 in total).
		Vector3 toHolePosition = transform.position; toHolePosition.z -= 1;
		m_BatHide.m_Bat.SetActive(true);
		m_BatHide.m_Bat.transform.position = toHolePosition;
		// After the 0.2 s grow from zero scale, a still-held press is forced onto the bat so it
		// can be dragged at once, and then the hole's own press is ended through the base
		// ActionUp.
		TweenScale.Begin(m_BatHide.m_Bat, 0.2f, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), delegate() {
			if (m_Pressed)
				InputProcess.ForceObjectDown(mousePosition, m_BatHide.m_Bat);

			base.ActionUp(Vector3.zero); 
		});
		toHolePosition.z -= 1;
		ParticleManager.CreateEffect(ParticleType.BatAppearing, toHolePosition, 3);
		SoundManager.CreateAudio(CastleSounds.Floor1.BatFlyOut, 0f, false, transform);
	}

	protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
	{
		// Disabling the bat's collider first keeps it from being grabbed while it shrinks away.
		snapper.GetComponent<Collider2D>().enabled = false;
		SoundManager.CreateAudio(CastleSounds.Floor1.BatFlyOut, 0f, false, transform);
		MoveToHolder(snapper, transform.position, GetSnapRotation(snapper), animate,useEffects);
		RemoveSnapDelegate(snapper);
	}

	protected override void MoveToHolder(Snapper snapper, Vector3 position = default(Vector3), Vector3 rotation = default(Vector3), bool animate = true, bool useEffects = true)
	{
		TweenPosition.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0f, position, snapper.transform.position, delegate() {
		
		});
		// The shrink lasts 0.2 s longer than the transition speed, and only when it finishes is
		// the bat hidden and marked home again.
		TweenScale.Begin(m_BatHide.m_Bat, m_Parameters.m_TransitionSpeed+0.2f, new Vector3(1f, 1f, 1f), new Vector3(0f, 0f, 0f), delegate()
		{
			m_BatHide.m_Bat.SetActive(false);
			m_BatHide.m_BatIsHome = true;
			m_BatHide.EnableHoles(false);
			m_BatHide.EnableBlinkingEyes();
		});
	}

	public void PlayBlinkSound()
	{
		SoundManager.CreateAudio(CastleSounds.Floor1.BatBlink, 0f, false, transform);
	}
}
