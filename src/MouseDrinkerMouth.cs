/*
 * Mouse version of the drinker mouth. A pour sets the drinking flag, makes the mouse peek out,
 * pauses its coroutine through ToggleCoroutine(false), triggers the mouth's "Open" and creates a
 * drink sound under this transform. Ending the pour reverses each step and destroys that sound
 * object. Pointer actions are overridden to do nothing. MouseMouthEater is cached under key 3 from
 * this same object.
 */
using UnityEngine;

public class MouseDrinkerMouth : DrinkerMouthAnimalSmall 
{
    private MouseMouthEater m_MouseMouth { get { return Get<MouseMouthEater>(3); } }
    private GameObject m_DrinkAudio;

    public override void StartPour(LiquidActionType actionType)
    {
        m_MouseMouth.m_IsDrinking = true;
        m_MouseMouth.MousePeekOut(true);

        m_MouseMouth.ToggleCoroutine(false);

        m_MouseMouth.m_MouthAnimator.SetTrigger("Open");

        // The returned object is kept so that EndPour can destroy it.
        m_DrinkAudio = SoundManager.CreateAudio(CastleSounds.DrinkSound, 0, true, transform, true);
    }

    public override void EndPour(bool actionUp = false)
    {
        m_MouseMouth.m_IsDrinking = false;
        m_MouseMouth.MousePeekOut(false);

        m_MouseMouth.ToggleCoroutine(true);

        m_MouseMouth.m_MouthAnimator.SetTrigger("Close");

        Destroy(m_DrinkAudio);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(3, GetComponent<MouseMouthEater>());
    }

    public override void ActionDown(Vector3 mousePosition)
    {
    }

    public override void ActionClick(Vector3 mousePosition)
    {
    }

    public override void ActionUp(Vector3 mousePosition)
    {
    }
}
