/*
 * Holds the catapult's projectile and can fire it by itself. With auto-fire on, the first snap
 * schedules m_FireTime m_FireDelay seconds ahead and disables the projectile's collider. Update
 * then triggers Fire and the sounds once that time passes. PlaySounds resets m_FireTime, so a
 * manual fire from Catapult also cancels a pending shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatapultSnapperHolder : SnapperHolder
{
	GameObject m_FlySound;
	/// <summary>
	/// A negative value means no shot is pending, e.g. a snap at Time.time 10 with the default
	/// delay of 1 fires at 11.
	/// </summary>
	float m_FireTime = -1;
	public float m_FireDelay = 1;
	public bool m_AutoFire = true;
	List<AudioClip> m_FlySounds = new List<AudioClip>();

	public override void Start()
	{
		base.Start();
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly1));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly2));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly3));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly4));
	}

	protected override bool CanSnap(Snapper snapper)
	{
		AnimatorStateInfo asi = m_Animator.GetCurrentAnimatorStateInfo(0);
		// Snapping is allowed only after Idle has fully played, matching the check in Catapult.
		return base.CanSnap(snapper) && (asi.IsName("Idle")) && asi.normalizedTime >= 1;
	}

	public override void OnSnapped(Snapper snapper)
	{
        base.OnSnapped(snapper);
		if (m_FireTime < 0)
		{
			m_FireTime = Time.time + m_FireDelay;

			if (m_AutoFire) 
			{
                snapper.GetComponent<Collider2D>().enabled = false;
            }
		}
	}

	private void Update()
	{
		if (m_FireTime > 0 && Time.time >= m_FireTime && m_AutoFire) 
		{
			m_Animator.SetTrigger("Fire");
			PlaySounds();
		}
	}

	public void PlaySounds()
	{
		SoundManager.PlayAudio(CastleSounds.Floor3.CatapultFire);
		m_FireTime = -1;

		//Fly sound can only be played when projectile is attached
		if(m_SnappedObjects[0] != null)
		{
			m_FlySound = SoundManager.CreateAudio(GetRandomSound(), 0.2f, false , transform);	
		}
	}

	private void OnDisable()
	{
		Destroy(m_FlySound);
	}
	private void OnEnable()
	{
		// Jumps to the end of Idle so snapping and firing are possible as soon as the object is
		// re-enabled.
		m_Animator.Play("Idle", 0, 1);
	}

	private AudioClip GetRandomSound()
	{
		int random = Random.Range(0, m_FlySounds.Count);
		Debug.Log ("Random sound:"+random);
		return m_FlySounds[random];
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add((int)ComponentType.Animator, transform.parent.parent.GetComponent<Animator>());
	}

	private enum ComponentType { Animator = 1 }
	Animator m_Animator { get{return Get<Animator>((int) ComponentType.Animator); } }
}
