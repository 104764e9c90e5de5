/*
 * A FirePlace variant that shows more of its extra visuals as the graphics level rises. The ground
 * glow and the first m_Malkos object appear above level 1, and the second above level 2.
 */
using UnityEngine;

public class Krosnis : FirePlace
{
    public GameObject[] m_Malkos;

    protected override void ApplyGraphicsLevel(int level)
    {
        base.ApplyGraphicsLevel(level);

        // Example: level 2 shows the glow and m_Malkos[0] but hides m_Malkos[1]; level 1 hides all
        // three.
        m_GroundGlow.SetActive(level > 1);

        m_Malkos[0].SetActive(level > 1);
        m_Malkos[1].SetActive(level > 2);
    }

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add((int)Components.GroundGlow, transform.Find("GroundGlow").gameObject);
    }

    #region Components
    private enum Components { GroundGlow = 4 }
    private GameObject m_GroundGlow { get { return Get<GameObject>((int)Components.GroundGlow); } }
    #endregion
}
