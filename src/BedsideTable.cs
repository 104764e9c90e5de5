/*
 * Toggles a drawer-like object between open and closed on each press. The tween plays forward or
 * back and a matching sound plays. Listed child objects are shown as soon as the drawer opens but
 * hidden only when the closing tween finishes. State is saved as one JSON bool. Restoring it jumps
 * the tween to its end position without animating.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class BedsideTable : InteractableObject 
{
	public SoundType m_OpenSoundType;
	public SoundType m_CloseSoundType;
    public bool m_TweenToOpen;
    public List<GameObject> m_ComponentsToToggle = new List<GameObject>();

    /// <summary>
    /// The tween is stored under key 1 by InitComponents, which must run before this is read.
    /// </summary>
    private UITweener m_Tween { get { return Get<UITweener>(1); } }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_TweenToOpen = !m_TweenToOpen;

        // When closing, hiding waits for the tween to finish, and the callback then removes
        // itself.
        if(!m_TweenToOpen)
        {
            m_Tween.onFinished = () =>
            {
                EnableComponents(false);
                m_Tween.onFinished = null;
            };
        }
        else
        {
            // Clears a pending close callback so that reopening before the close finishes does not
            // hide the components.
            m_Tween.onFinished = null;
            EnableComponents(true);
        }

        AnalyticsManager.Instance.SingleTimeObject("Drawer_opened");

        m_Tween.Play(m_TweenToOpen);
		SoundManager.PlayAudio(m_TweenToOpen? m_OpenSoundType.m_SoundEnum : m_CloseSoundType.m_SoundEnum);
    }

    public override string GetState()
    {
        return JsonConvert.SerializeObject(m_TweenToOpen);
    }

    public override void ApplyState(string json)
    {
        m_TweenToOpen = JsonConvert.DeserializeObject<bool>(json);
        // Jumps straight to fully open (1) or closed (0), so no finish callback is involved.
        m_Tween.ApplyPosition(m_TweenToOpen? 1 : 0);

        EnableComponents(m_TweenToOpen);
    }

    private void EnableComponents(bool value)
    {
        m_ComponentsToToggle.ForEach(x => 
        {
            x.SetActive(value);
        });
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, GetComponent<UITweener>());
    }
}
