/*
 * A fireplace whose two hot plates and ground glow follow the graphics level. The glow shows above
 * level 1. On crossing into level 2 or higher, both plates fade to opaque and start baking; on
 * dropping below 2, they fade out and stop. m_Hot records the current state, so the tweens and
 * bake calls run only on a change.
 */
using UnityEngine;

public class Virykle : FirePlace
{
    public bool m_Hot;

    protected override void ApplyGraphicsLevel(int level)
    {
        base.ApplyGraphicsLevel(level);
        m_GroundGlow.SetActive(level > 1);

        // Example: going from level 3 to level 2 changes nothing, while going from 2 to 1 cools
        // both plates.
        if (m_Hot && level < 2)
        {
            // Fades both plates to alpha 0 over 2 seconds.
            TweenMaterialColor.Begin(m_HotL.gameObject, 2.0f, new Color32(255, 255, 255, 0), 2.0f);
            TweenMaterialColor.Begin(m_HotR.gameObject, 2.0f, new Color32(255, 255, 255, 0), 2.0f);
            m_Hot = false;
            m_HotL.StopBake();
            m_HotR.StopBake();
        }

        if (!m_Hot && level > 1)
        {
            TweenMaterialColor.Begin(m_HotL.gameObject, 2.0f, new Color32(255, 255, 255, 255), 2.0f);
            TweenMaterialColor.Begin(m_HotR.gameObject, 2.0f, new Color32(255, 255, 255, 255), 2.0f);
            m_Hot = true;
            m_HotL.StartBake();
            m_HotR.StartBake();
        }

    }

    public override void InitComponents()
    {
        base.InitComponents();

        // Keys 4–6 are read back by the properties below.
        m_Components.Add(4, transform.Find("KaitlenteHotL").GetComponent<Kaitlente>());
        m_Components.Add(5, transform.Find("KaitlenteHotR").GetComponent<Kaitlente>());
        m_Components.Add(6, transform.Find("GroundGlow").gameObject);
    }

    private Kaitlente m_HotL { get { return Get<Kaitlente>(4); } }
    private Kaitlente m_HotR { get { return Get<Kaitlente>(5); } }
    private GameObject m_GroundGlow { get { return Get<GameObject>(6); } }
}
