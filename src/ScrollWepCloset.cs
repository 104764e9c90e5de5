/*
 * Turns a held button into closet sliding in direction m_Dir, scaled by frame time, while m_Factor
 * plus m_Dir stays between the closet's min and max factors. Releasing inside the bounds plays a
 * 0.25 s trail-off. Hitting a bound instead starts a bump that slides 0.15 s outward and then 0.15
 * s back. m_Blocked stops the end sound and the release from repeating, both coroutines share
 * m_SlideTimer, and m_Audio holds the looping press sound.
 */
using System.Collections;
using UnityEngine;
using SVGImporter;

/// <summary>
/// Component that makes possible to slide the Closet.
/// </summary>
public class ScrollWepCloset : InteractableObject
{
	GameObject m_Audio;
	public SVGAsset m_PressedAsset;
	public SVGAsset m_IdleAsset;
	public Closet m_Closet;
	public float m_Dir;
	private SVGRenderer m_Renderer => Get<SVGRenderer>(1);
	bool m_Blocked;
	float m_SlideTimer;
	Coroutine m_ExtraSlider;

	public SoundType m_ButtonDown = new SoundType(CastleSounds.Floor3.PianoClose);
	public SoundType m_ButtonUp = new SoundType(CastleSounds.Floor3.PianoOpen);
	public SoundType m_PressSound = new SoundType(CastleSounds.ClosetScroll);
	public SoundType m_EndSound = new SoundType(CastleSounds.Floor1.WellEnd);

	private bool IsWithinBounds(float dir)
	{
		// Checks a whole step of m_Dir ahead rather than one frame's movement. With factor 0.5,
		// m_Dir 1 and max 1.2, the sum 1.5 is out of bounds although the closet is still 0.7 below
		// the limit.
		float x = m_Closet.m_Factor.m_FloatValue + dir;
		return (x <= m_Closet.m_MaxFactor && x >= m_Closet.m_MinFactor);
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		if (IsWithinBounds(m_Dir))
		{
			base.ActionStay(mousePosition);
			m_Closet.SlideCloset(m_Dir * Time.deltaTime);
			m_Blocked = false;
		}
		else
		{
			if (!m_Blocked)
			{
				// ActionUp sets m_Blocked here, so later frames at the limit skip this branch
				// until the closet is back within bounds.
				ActionUp(mousePosition);
				if (m_ExtraSlider == null)
					m_ExtraSlider = StartCoroutine(SlideOffLimits());
			}
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_Renderer.vectorGraphics = m_PressedAsset;

		if (IsWithinBounds(m_Dir))
		{
			// Stops any trail-off or bounce still running from the last release so two slides do not
			// stack; their timer and handle start over.
			StopAllCoroutines();
			m_SlideTimer = 0;
			m_ExtraSlider = null;
			if (m_Audio == null)
				m_Audio = SoundManager.CreateAudio(m_PressSound.m_SoundEnum, 0, true, transform);
			SoundManager.PlayAudio(m_ButtonDown.m_SoundEnum);
		}
		else
		{
			SoundManager.PlayAudio(m_EndSound.m_SoundEnum);
			Destroy(m_Audio);
			// A bump starts only when none is running, which is tracked through m_ExtraSlider.
			if (m_ExtraSlider == null)
				m_ExtraSlider = StartCoroutine(SlideOffLimits());
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		m_Renderer.vectorGraphics = m_IdleAsset;

		if (IsWithinBounds(m_Dir))
		{
			SoundManager.PlayAudio(m_ButtonUp.m_SoundEnum);
			// Started without a handle, so only StopAllCoroutines in ActionDown can cancel it.
			StartCoroutine(TrailOffMovement());
		}
		else
		{
			if (!m_Blocked)
			{
				SoundManager.PlayAudio(m_EndSound.m_SoundEnum);
			}
			m_Blocked = true;
		}
		Destroy(m_Audio);
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, GetComponent<SVGRenderer>());
	}

	/// <summary>
	/// Simulate a "trail off movement" for range 0.25s
	/// </summary>
	IEnumerator TrailOffMovement()
	{
		// Counts up from whatever m_SlideTimer holds, which ActionDown resets to 0; the loop ends
		// once more than 0.25 s of frames have passed.
		while (m_SlideTimer <= 0.25f)
		{
			m_SlideTimer += Time.deltaTime;

			if (IsWithinBounds(m_Dir))
			{
				m_Closet.SlideCloset(m_Dir * Time.deltaTime);
				m_Blocked = false;
			}
			else
			{
				// Reaching a limit during the trail-off runs ActionUp once, which sets m_Blocked
				// and plays the end sound; the loop then runs out its time without moving.
				if (!m_Blocked)
					ActionUp(Vector3.zero);
			}
			yield return null;
		}

		m_SlideTimer = 0;
	}

	IEnumerator SlideOffLimits()
	{
		m_SlideTimer = 0;

		while (m_SlideTimer <= 0.15f)
		{
			m_SlideTimer += Time.deltaTime;
			m_Closet.SlideCloset(m_Dir * Time.deltaTime);
			yield return null;
		}

		m_SlideTimer = 0;

		// The return phase mirrors the first with -m_Dir, so with similar frame times the closet
		// ends roughly where it started.
		while (m_SlideTimer <= 0.15f)
		{
			m_SlideTimer += Time.deltaTime;
			m_Closet.SlideCloset(-m_Dir * Time.deltaTime);
			yield return null;
		}

		m_SlideTimer = 0;
		// Clearing the handle lets the next press or the next limit hit start another bump.
		m_ExtraSlider = null;
	}
}
