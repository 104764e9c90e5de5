/*
 * Seat snap holder tied to the Toilet on the same object. Snapping is refused while the lid is
 * closed. Each snap reports analytics and may start a sound.
 */
using UnityEngine;


public class ToiletSHA : SnapperHolderAnimation
{
	#region Serialized Variables
	private GameObject m_Audio;
	#endregion

	#region Components
	Toilet m_Toilet { get { return Get<Toilet>(1); } }
	#endregion

	protected override bool CanSnap(Snapper snapper)
	{
		return base.CanSnap(snapper) && m_Toilet.m_isOpen.m_BoolValue; 
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);

        AnalyticsManager.Instance.SingleTimeObject("Toilet_use");
        // A new sound is created only when the held one is null or has been destroyed, so
        // overlapping snaps don't stack sounds.
        if (!m_Audio)
		{
			m_Audio = SoundManager.CreateAudio(CastleSounds.Floor3.ToiletFart);
		}

	}

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, GetComponent<Toilet>());
	}
	#endregion
}
