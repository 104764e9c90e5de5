/*
 * A vertical holder that refuses snaps while m_PictureSnapper holds the object named by DRAWING.
 * While that same object is snapped into this holder, its ToHide child is hidden, and the child is
 * shown again on release.
 */
using UnityEngine;

public class SecretRecessSH : VerticalSH
{
    public SnapperHolder m_PictureSnapper;
    private const string DRAWING = "paveikslas";

    protected override bool CanSnap(Snapper snapper)
    {
        return base.CanSnap(snapper) && !IsPictureSnapped();
    }

    protected override void PlayEffects(Snapper snapper)
    {
        base.PlayEffects(snapper);
        // Hiding happens in PlayEffects, so it follows the snap effects rather than the snap call
        // itself.
        if(snapper.name == DRAWING)
        {
            transform.Find("ToHide").gameObject.SetActive(false);
        }
    }

    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
        if (snapper.name == DRAWING)
        {
            transform.Find("ToHide").gameObject.SetActive(true);
        }
    }

    private bool IsPictureSnapped()
    {
        // Null slots are empty and skipped; the match is made on the GameObject name alone.
        foreach (Snapper s in m_PictureSnapper.m_SnappedObjects)
        {
            if(s == null)
            {
                continue;
            }
            else if(s.name == DRAWING)
            {
                return true;
            }
        }

        return false;
    }
}
