/*
 * Towel that switches between a folded and an unfolded form by enabling one of two colliders and
 * one of two child sprites. It unfolds when pressed and folds again on release unless it is
 * snapped to a holder. While pressed, touching a dish, a dirt clone or a character loops the drag
 * sound. A wet character still being touched half a second after contact is dried with a magic
 * dust effect and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Towel : LoopSoundWhileDragging
{
	#region Serialized Variables
	public bool m_FoldedOnStart;
	#endregion

	#region Variables
	/// <summary>
	/// Holds the characters in contact right now; DelayedClean dries only those still listed after
	/// its wait.
	/// </summary>
	private List<CharacterBase> m_TriggeredCharacters = new List<CharacterBase>();
	#endregion

	#region Components
	LoopSoundWhileDragging m_DragSoundLoop { get { return Get<LoopSoundWhileDragging>(1); } }
	BoxCollider2D[] m_Colliders { get { return Get<BoxCollider2D[]>(2); } }
	GameObject[] m_Sprites { get { return Get<GameObject[]>(3); } }
	Snapper m_Snapper { get { return Get<Snapper>(4); } }
	#endregion

	#region Unity Functions
	public override void Start()
	{
		base.Start();

        EnableDragSound(false);

        // Sets the starting form without the drag sound running.
        ToggleState(m_FoldedOnStart);
	}
	#endregion	

	#region Action Functions
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		ToggleState(false);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		// A towel released onto a holder stays unfolded.
		if (!m_Snapper.m_Parent) ToggleState(true);
	}
	#endregion

	#region Toggle Functions
	protected void ToggleState(bool folded)
	{
		// Index 0 of both the colliders and the sprites is the unfolded form, and index 1 is the
		// folded form.
		m_Colliders[0].enabled = !folded;
		m_Colliders[1].enabled = folded;

		m_Sprites[0].SetActive(!folded);
		m_Sprites[1].SetActive(folded);
	}
	#endregion

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Character") || other.GetComponent<CharacterBase>() != null)
		{
			if (m_Pressed)
			{
				EnableDragSound(true);

				CharacterBase c = other.GetComponent<CharacterBase>();

				// Contains keeps one entry per character, but every entry still starts its own
				// delayed check.
				if (!m_TriggeredCharacters.Contains(c)) { m_TriggeredCharacters.Add(c); }

				StartCoroutine(DelayedClean(c));
			}
		}

		else if (m_Pressed)
		{
			// Dishes and dirt clones only switch the drag sound; they are not cleaned here.
			if(other.CompareTag("Dish") || other.name == "Dirt(Clone)")
			{
				EnableDragSound(true);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Character") || other.GetComponent<CharacterBase>() != null)
		{
			// A character that leaves after release is not dried either.
			if (!m_Pressed) m_TriggeredCharacters.Remove(other.GetComponent<CharacterBase>());

			if (m_Pressed)
			{
				EnableDragSound(false);

				CharacterBase c = other.GetComponent<CharacterBase>();

				if (m_TriggeredCharacters.Contains(c)) m_TriggeredCharacters.Remove(c);
			}
		}

		else if (m_Pressed)
		{
			if (other.CompareTag("Dish") || other.name == "Dirt(Clone)")
			{
				EnableDragSound(false);
			}
		}
	}

	IEnumerator DelayedClean(CharacterBase c)
	{
		yield return new WaitForSeconds(0.5f);

		// For example, a character touched at 0 s and left at 0.3 s is removed from the list, so
		// the check at 0.5 s does not dry it. A character that leaves and comes back within the
		// wait is dried by both checks' conditions holding.
		if (c != null && m_TriggeredCharacters.Contains(c) && c.m_IsWet)
		{
			ParticleManager.CreateEffect(
				ParticleType.MagicDust,
				c.m_WetEffectCoords + new Vector3(0, 0, -1),
				c.m_WetEffect.transform.parent,
				2f
			);

			SoundManager.PlayAudio(CastleSounds.MagicDust);

			c.SetWet(false);
		}

		yield break;
	}

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, GetComponent<LoopSoundWhileDragging>());

		m_Components.Add(2, GetComponents<BoxCollider2D>());

		// The sprites are the first two children, in hierarchy order.
		GameObject[] Sprites = new GameObject[2] { transform.GetChild(0).gameObject, transform.GetChild(1).gameObject };

		m_Components.Add(3, Sprites);

		m_Components.Add(4, GetComponent<Snapper>());
	}
	#endregion
}
