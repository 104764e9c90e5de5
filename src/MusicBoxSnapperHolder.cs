/*
 * Holds instruments in a music box that accepts snaps only while m_ChestState reports open. Only
 * the most recently snapped instrument is on display. Snapping a new one shrinks the previous last
 * one, slides it to m_Down and then deactivates it. A release brings the instrument that is now
 * last back up to m_Up at three-quarter scale. Snapped objects are raised by three quarters of
 * their bottom-centre height and scaled to 0.75.
 */
using UnityEngine;

public class MusicBoxSnapperHolder : SnapperHolder
{
    public ChestState m_ChestState;
    public Transform m_Down;
    public Transform m_Up;

    protected override bool CanSnap(Snapper snapper)
    {
        return base.CanSnap(snapper) && m_ChestState.m_IsOpen;
    }

    protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
    {
        // Runs before base.Snap, so GetLastSnapped refers to the instrument already in the box
        // rather than the incoming one.
        ShowInstrument(GetLastSnapped(), false, animate);
        base.Snap(snapper, animate, useEffects);
    }

    protected override void ReleaseDelegate(Snapper snapper)
    {
        base.ReleaseDelegate(snapper);
        // After the base release, GetLastSnapped is the instrument that remains, and it is shown
        // again.
        ShowInstrument(GetLastSnapped(), true, true);
        TweenScale.Begin(snapper.gameObject, m_Parameters.m_TransitionSpeed, Vector3.one);
    }

    protected override void MoveToHolder(Snapper snapper, Vector3 position = default(Vector3), Vector3 rotation = default(Vector3), bool animate = true, bool useEffects = true)
    {
        // Example: a bottom centre at y 0.4 lifts the target by 0.3, in keeping with the 0.75
        // scale applied below.
        position.y += snapper.GetComponent<ObjectBottom>().m_Center.y * 0.75f;
        base.MoveToHolder(snapper, position, rotation, animate, useEffects);
        TweenScale.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0f, Vector3.one * 0.75f);
    }

    private void ShowInstrument(Snapper snapper, bool show, bool animate)
    {
        if(snapper == null)
        {
            return;
        }

        Vector3 scale = show ? Vector3.one * 0.75f : Vector3.zero;
        Vector3 position = show ? m_Up.localPosition : m_Down.localPosition;
        // The z shift of 0.3 is applied to both the up and the down targets.
        position.z -= 0.3f;

        TweenScale.Begin(snapper.gameObject, animate ? 0.25f : 0f, scale);
        TweenLocalPosition.Begin(snapper.gameObject, animate ? 0.25f : 0f, snapper.transform.localPosition, position, ()=> {

            // Deactivation waits for the tween to finish so the shrink stays visible. Showing
            // activates the object at once so its tween can be seen.
            if (!show)
            {
                snapper.gameObject.SetActive(false);
            }

        }, UITweener.Method.Linear);

        if (show)
        {
            snapper.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Before saved state is applied, each snapped instrument is released with its Down action
    /// removed and its scale reset to one. The arrays are built first if they were never
    /// initialised.
    /// </summary>
    public override void PreApplyState()
    {
        if (m_SnappedPlaces == null)
        {
            InitArrays();
        }

        for (int i = 0; i < m_SnappedObjects.Count; i++)
        {
            Snapper snapper = m_SnappedObjects[i];
            if (snapper != null)
            {
                snapper.RemoveEvent(ActionType.Down, snapper.gameObject);
                Release(snapper);
                OnReleased(snapper);
                snapper.transform.localScale = Vector3.one;
            }
        }
    }
}
