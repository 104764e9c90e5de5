/// <summary>
/// Plays a UITweener on each press; in toggle mode every press flips the direction, otherwise the
/// tween is reset and replayed in the fixed m_Toggle direction.
/// </summary>
public class EnableTweenOnDown : InteractableObject
{
    public UITweener m_Tween;
    public bool m_Toggle;
    public bool m_UseToggle = true;

    public override void Start()
    {
        base.Start();
        if (m_Tween == null)
        {
            m_Tween = GetComponent<UITweener>();
        }
    }

    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_UseToggle)
        {
            m_Toggle = !m_Toggle;
        }
        else
        {
            m_Tween.Reset();
        }
        
        m_Tween.Play(m_Toggle);
    }
}
