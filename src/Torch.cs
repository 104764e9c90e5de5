/*
 * Clickable torch whose flag flips on each press and drives its particles, glow, scale tween and
 * sounds. The flag is saved and sent as a JSON boolean. Received values only set the flag, and
 * OnActionDownReceived then applies it.
 */
using UnityEngine;
using Newtonsoft.Json;

public class Torch : InteractableObject
{
	public bool m_Flaming;
	GameObject m_FlamesAudio;

	public TweenSpriteColor m_ColorTween;
	public TweenScale m_ScaleTween;

	public SoundType m_FlamesSound;
	public SoundType m_OnSound;
	public SoundType m_OffSound;

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);		

		m_Flaming = !m_Flaming;
		ToggleTorch(m_Flaming);
	}

	void ToggleTorch(bool on)
	{
		foreach(ParticleSystem p in m_Particles)
		{
			// The GoOutParticle's system is left out so it plays only as a one-shot when the torch
			// goes out.
			if(p.transform != m_GoOutParticle)
				p.EnableEmission(on);
		}

		if(m_GlowParent != null)
			TweenScale.Begin(m_GlowParent.gameObject, 0.5f, on ? Vector3.one : Vector3.zero, delegate(){if(!on)m_GlowParent.gameObject.SetActive(false);});
		m_ScaleTween.enabled = on;

		if(on)
		{
			if(m_GlowParent != null)
				m_GlowParent.gameObject.SetActive(true);
			// The looping flame audio is created only when a flame sound is set, and is destroyed
			// when the torch goes off.
			if(m_FlamesSound.m_SoundEnum != null)
				m_FlamesAudio = SoundManager.CreateAudio(m_FlamesSound.m_SoundEnum, 0, true, transform);
			SoundManager.PlayAudio(m_OnSound.m_SoundEnum);
		}
		else
		{
			SoundManager.PlayAudio(m_OffSound.m_SoundEnum);
			Destroy(m_FlamesAudio);
			if(m_GoOutParticle != null)
				m_GoOutParticle.GetComponent<ParticleSystem>().Play();
		}
	}

	public override string GetState ()
	{
		return (JsonConvert.SerializeObject(m_Flaming));
	}

	public override void ApplyState (string json)
	{
		m_Flaming = JsonConvert.DeserializeObject<bool>(json);
		ToggleTorch(m_Flaming);
	}

	public override void OnActionDownReceived ()
	{
		base.OnActionDownReceived ();
		ToggleTorch(m_Flaming);
	}

	#region implemented abstract members of NetworkIO

	public override void SendCustomData (ActionType type, Vector3 mousePos)
	{
		if(type == ActionType.Down)
		{
			// Only Down actions send data, for example "true" when the torch is lit.
			m_NetworkData.data = JsonConvert.SerializeObject(m_Flaming);
		}
	}

	public override void CollectReceivedData (ActionType type, string data)
	{
		if(type == ActionType.Down)
		{
			m_Flaming = JsonConvert.DeserializeObject<bool>(data);
		}
	}

	#endregion

	#region implemented abstract members of InteractableObject

	public override void InitComponents()
	{
		base.InitComponents();
		// Slot 2 holds every child particle system, including GoOutParticle's, which ToggleTorch
		// then filters out by transform.
		m_Components.Add(1, transform.Find("GoOutParticle"));
		m_Components.Add(2, GetComponentsInChildren<ParticleSystem>());
		m_Components.Add(3, transform.Find("GlowParent"));
	}

	Transform m_GoOutParticle{get{return Get<Transform>(1);}}
	ParticleSystem[] m_Particles{get{return Get<ParticleSystem[]>(2);}}
	Transform m_GlowParent{get{return Get<Transform>(3);}}

	#endregion
}
