/*
 * Heats a metal piece. Snapping it into the holder named Kalve tints its SVG renderer red over 1.5
 * s and starts steam; releasing it from Kalve starts a 10 s timer that cools it back. m_IsRed
 * guards SetRed and UnsetRed so each acts only on a real change of state. A piece flagged red in
 * the inspector is heated on Start, and a loose red piece that gets disabled is reset at once.
 */
using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

public class Metal : Snapper
{
	public int m_ObjectID;
	private Animator m_Animator => Get<Animator>(1);

	public bool m_IsRed = false;
	private ParticleSystem m_SteamParticle => Get<ParticleSystem>(2);

	public override void Start()
	{
		base.Start();
		if (m_IsRed)
		{
			// Cleared first, as SetRed skips a piece that is already red.
			m_IsRed = false;
			SetRed();
		}
	}

	void OnDisable()
	{
		// Only a piece with no parent holder is reset here, and it uses the fast path that sets
		// the colours directly.
		if (m_Parent == null && m_IsRed)
		{
			UnsetRed(true);
		}
	}

	public override void OnSnapped(SnapperHolder sh)
	{
		base.OnSnapped(sh);
		if (m_Parent.name == "Kalve")
		{
			// Stopping coroutines cancels a pending ResetTimer from an earlier release, so a piece
			// put back into Kalve stays hot.
			StopAllCoroutines();
			SetRed();
		}
	}

	public override void OnReleased(SnapperHolder sh)
	{
		if (sh.name == "Kalve")
		{
			// The timer runs on this piece, so it keeps counting after release unless a re-snap
			// into Kalve stops it.
			StartCoroutine(ResetTimer());
		}
		base.OnReleased(sh);
	}

	public void SetRed()
	{
		if (m_IsRed)
			return;

		m_SteamParticle.EnableEmission(true);
		m_IsRed = true;
		SVGRenderer render = transform.GetComponentInChildren<SVGRenderer>();


		Color32 color = render.GetComponent<Renderer>().material.GetColor("_Color");
		Color32 addColor = render.GetComponent<Renderer>().material.GetColor("_AddColor");
		// Tweens from the current colours, so a half-cooled piece reheats from its present tint
		// rather than from white.
		TweenMaterialPropertyColor.Begin(render.gameObject, new string[] { "_Color", "_AddColor" }, 1.5f, new Color32[] { color, addColor },
		new Color32[] { new Color32(255, 141, 141, 255), new Color32(163, 37, 37, 0) });
	}
	public void UnsetRed(bool fast)
	{
		if (!m_IsRed)
			return;

		m_SteamParticle.EnableEmission(false);
		m_IsRed = false;
		// Includes inactive children, so the renderer is still found when this runs from
		// OnDisable.
		SVGRenderer render = transform.GetComponentInChildren<SVGRenderer>(true);
		if (fast)
		{
			render.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			render.GetComponent<Renderer>().material.SetColor("_AddColor", new Color32(0, 0, 0, 0));
			return;
		}

		Color32 color = render.GetComponent<Renderer>().material.GetColor("_Color");
		Color32 addColor = render.GetComponent<Renderer>().material.GetColor("_AddColor");
		TweenMaterialPropertyColor.Begin(render.gameObject, new string[] { "_Color", "_AddColor" }, 1.5f, new Color32[] { color, addColor },
		new Color32[] { Color.white, new Color32(0, 0, 0, 0) });
	}

	IEnumerator ResetTimer()
	{
		yield return new WaitForSeconds(10);
		UnsetRed(false);
	}

	public int GetObjectID()
	{
		return m_ObjectID;
	}

	public void PlayHitAnimation()
	{
		m_Animator.SetTrigger("Hit");
	}

	public bool IsGold()
	{
		// Decided by the object's name alone, so a renamed gold piece would not count.
		return this.name == "MetalGold";
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, transform.Find("Anim").GetComponent<Animator>());
		m_Components.Add(2, transform.Find("HotMetalSteamParticle").GetComponent<ParticleSystem>());
	}
}
