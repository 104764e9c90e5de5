/*
 * Starts m_Samovaras filling when a glass is snapped in, records a one-time analytics event, and
 * stops the fill when the glass is released.
 */
using UnityEngine;

public class SamovarasGlassSnapper : SnapperHolder
{
    public Samovaras m_Samovaras;

    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);
        m_Samovaras.StartFill();

        AnalyticsManager.Instance.SingleTimeObject("Somovar_used");
    }

    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
        m_Samovaras.StopFill();
    }
}
