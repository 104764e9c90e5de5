/*
 * Makes a cannon fire its loaded projectile through animator states. An object named "CannonBall"
 * or "CatapultProjectile" entering its 2D trigger sets the animator's ReadyToFire flag. Leaving
 * the trigger ties that flag to the holder's snap progress. Start adds four rock-flight clips that
 * CannonFireStateBehavior picks from. Disabling destroys the flight sound and resets the animator
 * and the snap flag, and enabling discards any unfired ammo.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Script attached to the cannon prefab.
 * */
public class Cannon : InteractableObject
{
	/// <summary>
	/// Set by CannonFireStateBehavior to the flight sound it creates, so OnDisable can destroy it.
	/// </summary>
	[HideInInspector]
	public GameObject m_FlyAudio;

	public GameObject m_Particles;
	public GameObject m_Smoke;
	public GameObject m_Wick;
	/// <summary>
	/// CannonCountdownSeqStateBehavior tweens the wick particles through entries 0 to 3 and parks
	/// them at entry 4, so at least five entries are needed.
	/// </summary>
	public List<Transform> m_Positions = new List<Transform>();
	public List<AudioClip> m_FlySounds = new List<AudioClip>();

	public override void Start()
	{
		base.Start();

		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly1));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly2));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly3));
		m_FlySounds.Add(SoundManager.m_Instance.m_Parameters.GetCustomSound(CastleSounds.Floor3.RockFly4));
	}

	private void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.name != "CannonBall" && other.name != "CatapultProjectile")
			return;
		m_Animator.SetBool("ReadyToFire", true);
	}
	private void OnTriggerExit2D(Collider2D other) 
	{
		if (other.name != "CannonBall" && other.name != "CatapultProjectile")
			return;
		// The cannon stays ready only while the holder is still tweening the projectile into
		// place.
		m_Animator.SetBool("ReadyToFire", CanTransitionToIdle());
	}

	//Checks if the child projectile in the holder has stopped processing.
	//If it has been processed then it is released and ready to be changed to idle state.
	private bool CanTransitionToIdle()
	{
		return m_CannonSnapperHolderScript.m_SnapInProgress;
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add((int)ComponentType.Animator, GetComponent<Animator>());
		m_Components.Add((int)ComponentType.CannonSnapperHolder, GetComponent<CannonSnapperHolder>());
	}

	private void OnDisable()
	{
		Destroy(m_FlyAudio);
		m_Animator.Play("Idle", 0, 0);
		m_Animator.SetBool ("ReadyToFire", false);
		m_CannonSnapperHolderScript.m_SnapInProgress = false;
	}

	private void OnEnable()
	{
		m_CannonSnapperHolderScript.RemoveUnfiredAmmo();
	}

	private enum ComponentType { Animator = 1, CannonSnapperHolder = 2 }
	Animator m_Animator { get { return Get<Animator>((int)ComponentType.Animator); } }
	CannonSnapperHolder m_CannonSnapperHolderScript { get {return Get<CannonSnapperHolder>((int)ComponentType.CannonSnapperHolder);} }
}
