/*
 * Snap holder that changes a body graphic and moves three face transforms when something is
 * snapped or released. It refuses snaps while its own collider is off, and ClockClick and FejaSH
 * switch that collider during the clock animation. Snapped objects get a fixed -45 degree
 * rotation.
 */
using SVGImporter;
using UnityEngine;

public class FejaRaktoSH : SnapperHolder
{
    public SVGRenderer m_FejaBody;
    public SVGAsset[] m_Fejos;

    public Transform m_FejosAkisL;
    public Transform m_FejosAkisR;
    public Transform m_FejosBurna;

    protected override bool CanSnap(Snapper snapper)
    {
        // Ties snapping to the collider state that the clock code switches, so nothing snaps here
        // mid-animation.
        if (!GetComponent<Collider2D>().enabled)
        {
            return false;
        }
        return base.CanSnap(snapper);
    }

    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);
        // Index 0 is the holding graphic and index 1 the empty one, so the array needs at least
        // two entries.
        m_FejaBody.vectorGraphics = m_Fejos[0];
        MoveFace(true);
    }

    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
        m_FejaBody.vectorGraphics = m_Fejos[1];
        MoveFace(false);
    }

    protected override Vector3 GetSnapRotation(Snapper snapper)
    {
        return new Vector3(0,0,-45);
    }

    protected override Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
    {
        // Aligns the snapper's bottom center with the spot: its offset, minus that center, plus
        // the offset of the chosen free spot.
        return snapper.GetOffset() - snapper.m_Bottom.m_Center + m_Parameters.m_Offsets[freeSpot];
    }

    void MoveFace(bool toHolding)
    {
        Vector3 burna = Vector3.zero;
        Vector3 akisL = Vector3.zero;
        Vector3 akisR = Vector3.zero;

        // Two fixed sets of local positions, one for holding and one for empty; z stays at -0.001
        // or 0 in both.
        if (toHolding)
        {
            burna = new Vector3(0.02f, 0.08f, -0.001f);
            akisL = new Vector3(-0.068f, 0.012f, 0f);
            akisR = new Vector3(0.075f, -0.008f, 0f);
        }
        else
        {
            burna = new Vector3(-0.01f, 0.14f, -0.001f);
            akisL = new Vector3(-0.11f, 0.06f, 0f);
            akisR = new Vector3(0.035f, 0.065f, 0f);
        }

        m_FejosBurna.transform.localPosition = burna;
        m_FejosAkisL.transform.localPosition = akisL;
        m_FejosAkisR.transform.localPosition = akisR;
    }

}
