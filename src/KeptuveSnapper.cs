/*
 * A heating snapper that carries its own inner holder. Snapping it into a VerticalSH spills the
 * inner holder's contents and hides that holder, and releasing it from a VerticalSH shows the
 * holder again.
 */
using UnityEngine;

public class KeptuveSnapper : SnapperHeating
{
    public SnapperHolder m_InnerSH;

    public override void OnSnapped(SnapperHolder sh)
    {
        base.OnSnapped(sh);

        if (sh is VerticalSH)
        {
            // Contents are dropped before the inner holder is deactivated, so they are released
            // while it is still active.
            DropObjects();

            m_InnerSH.gameObject.SetActive(false);
        }
    }

    public override void OnReleased(SnapperHolder sh)
    {
        base.OnReleased(sh);

        if (sh is VerticalSH)
        {
            m_InnerSH.gameObject.SetActive(true);
        }
    }

    private void DropObjects()
    {
        // Walks the slots from last to first and skips null slots. Each released snapper falls
        // under gravity and loses the Down action on its own GameObject.
        for (int i = m_InnerSH.m_SnappedObjects.Count - 1; i >= 0; i--)
        {
            Snapper snapper = m_InnerSH.m_SnappedObjects[i];
            if (snapper != null)
            {
                m_InnerSH.ReleaseWrapper(snapper);
                snapper.m_GravityObject.ApplyGravity(true);
                snapper.RemoveEvent(ActionType.Down, snapper.gameObject);
            }
        }
    }
}
