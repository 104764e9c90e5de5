/// <summary>
/// A snap holder that accepts only snappers carrying a CharacterStanding. It remembers that
/// character while it is snapped and plays the m_Emotion expression on it when snap effects play.
/// </summary>
public class SnapperHolderCharacter : SnapperHolder
{
    protected CharacterStanding m_SnappedCharacter;
    public ExpressionType m_Emotion;
    protected override bool CanSnap(Snapper snapper)
    {
        bool can = base.CanSnap(snapper);
        if (can)
        {
            if (snapper.GetComponent<CharacterStanding>() == null)
            {
                can = false;
            }
        }
        return can;
    }

    protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
    {
        // The character is stored before base.Snap runs, so anything that call triggers can
        // already see it.
        m_SnappedCharacter = snapper.GetComponent<CharacterStanding>();
        base.Snap(snapper, animate, useEffects);
    }

    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
        m_SnappedCharacter = null;
    }

    protected override void PlayEffects(Snapper snapper)
    {
        base.PlayEffects(snapper);
        PlayEmotion();
    }

    public virtual void PlayEmotion()
    {
        // Skipped when no emotion is set or nothing is snapped, for example after OnReleased has
        // cleared the character.
        if (m_Emotion != ExpressionType.None && m_SnappedCharacter != null)
        {
            m_SnappedCharacter.m_Emotions.PlayFacialExpressionDelayed(m_Emotion);
        }
    }
}
