/*
 * Hatcher holding the egg as its first child. HatchEgg unparents the egg and restarts Idle. After
 * 0.75 s it spawns a magic hatch effect 15 units toward negative z and plays a sound. After
 * another 0.2 s it creates the hatchee upright and destroys the egg.
 */
using System.Collections;
using UnityEngine;

public class HenHatcher : InteractableObject
{
	GameObject m_Egg
	{
		get
		{
			// The first child is fetched again whenever the cache is null or destroyed; with no
			// children, GetChild throws.
			if(!m_EggCache)
			{
				m_EggCache = transform.GetChild(0).gameObject;
			}
			return m_EggCache;
		}
	}
	Animator m_Animator
	{
		get { return Get<Animator>(1); }
	}

	GameObject m_EggCache;

	private IEnumerator HatchEgg()
	{
		m_Egg.transform.parent = null;
		m_Animator.Play("Idle", 0, 0f);
		yield return new WaitForSeconds(0.75f);
		ParticleManager.CreateEffect(ParticleType.MagicEggHatch, m_Egg.transform.position + new Vector3(0, 0, -15), destroy:2);
		SoundManager.PlayAudio(CastleSounds.MagicDust);
		yield return new WaitForSeconds(0.2f);
		GameObject Hatchee = m_Egg.GetComponent<ObjectInstanceCreator>().CreateObject(0);
		// Zeroes both the snapper's stored initial rotation and the hatchee's current rotation.
		Hatchee.GetComponent<Snapper>().m_InitialRotation = Vector3.zero;
		Hatchee.transform.rotation = Quaternion.identity;
		Destroy(m_Egg);
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, GetComponent<Animator>());
	}
}
