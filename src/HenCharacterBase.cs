/*
 * Hen character that uses hen emotions and puts an Animator found on itself or a parent into
 * component slot 1.
 */
using UnityEngine;

public class HenCharacterBase : CharacterBase
{
	public override void Start()
	{
		base.Start();
		m_Emotions = new CharacterEmotionsHen(this);
	}

	public override void InitComponents()
    {
		base.InitComponents();
		m_Components[1] = GetComponentInParent<Animator>();
	}
}
