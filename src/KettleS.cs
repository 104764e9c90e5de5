/*
 * A heating snapper whose eyelid object is hidden while its effects run and shown again when they
 * stop.
 */
using UnityEngine;

public class KettleS : SnapperHeating
{
    public GameObject m_Eyelid;

    public override void EnableEffects(bool value)
    {
        base.EnableEffects(value);

        m_Eyelid.SetActive(!value);
    }
}
