/*
 * A mount that shows exactly one of three child objects: folded, pressed or waving. A press shows
 * the pressed one; a release and ResetVisual show waving when mounted and folded otherwise. The
 * state has a setter only and is not stored.
 */
using UnityEngine;

public class Flag : ArmsUpMount {

    GameObject m_FoldedFlag
    {
        get { return Get<GameObject>(1); }
    }

    GameObject m_WavingFlag
    {
        get { return Get<GameObject>(2); }
    }

    GameObject m_PressedFlag
    {
        get { return Get<GameObject>(3); }
    }

    enum FlagStates
    {
        Folded,
        Pressed,
        Mounted
    }

    FlagStates m_CurrentState
    {
        set
        {
            // Each assignment sets all three children, so exactly one is active afterwards.
            m_FoldedFlag.SetActive(value == FlagStates.Folded);
            m_PressedFlag.SetActive(value == FlagStates.Pressed);
            m_WavingFlag.SetActive(value == FlagStates.Mounted);
        }
    }

    public override void InitComponents()
    {
        base.InitComponents();
        // Keys 1 to 3 must match the numbers used in the getters above.
        m_Components.Add(1, transform.Find("Folded").gameObject);
        m_Components.Add(2, transform.Find("Waving").gameObject);
        m_Components.Add(3, transform.Find("Pressed").gameObject);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_CurrentState = FlagStates.Pressed; 
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_CurrentState = m_IsMounted ? FlagStates.Mounted : FlagStates.Folded;
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        m_CurrentState = m_IsMounted ? FlagStates.Mounted : FlagStates.Folded;
    }
}
