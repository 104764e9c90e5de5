/*
 * Turns the heating effects of the held object on or off. StartBake and StopBake do nothing when
 * nothing is snapped, and they only act when the first snapped object is a SnapperHeating.
 */
using UnityEngine;

public class Kaitlente : SnapperHolder
{
    public Virykle m_Virykle;

    public void StartBake()
    {
        if(GetFirstSnapped() == null)
        {
            return;
        }

        // The type test is made on the snapped Snapper, but the effects are toggled on the
        // SnapperHeating component fetched from its GameObject.
        if (GetFirstSnapped() is SnapperHeating)
        {
            GetFirstSnapped().GetComponent<SnapperHeating>().EnableEffects(true);
        }
    }

    public void StopBake()
    {
        if(GetFirstSnapped() == null)
        {
            return;
        }

        if(GetFirstSnapped() is SnapperHeating)
        {
            GetFirstSnapped().GetComponent<SnapperHeating>().EnableEffects(false);
        }
    }
}
