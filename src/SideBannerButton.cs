/*
 * Builds a vertical column of app signs from a SideBanner's icons and names once that banner
 * reports it has finished loading, then sizes a collider and background to fit them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SideBannerButton : MonoBehaviour
{
    public SideBanner m_Banner;
    public GameObject m_SignReference;
    private List<GameObject> m_Signs = new List<GameObject>();

    private void Update()
    {
        if (m_Banner.m_IsCreated)
        {
            CreateButtons();
            // Disabling the component stops the polling, so the signs are built only once.
            this.enabled = false;
        }
    }

    private void CreateButtons()
    {
        for (int i = 0; i < m_Banner.m_Components.Count; i ++)
        {
            Texture2D icon = m_Banner.m_Components[i].m_Icon;
            // An app without an icon gets no sign; the others are still set up.
            if(icon == null)
            {
                Debug.Log("Icon null");
                continue;
            }
            GameObject sign = Instantiate(m_SignReference, transform);
            sign.transform.Find("Icon").GetComponent<SpriteRenderer>().sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
            sign.transform.Find("AppName").GetComponent<TextMesh>().text = m_Banner.m_Components[i].m_AppName;
            m_Signs.Add(sign);
        }

        GetComponent<BoxCollider2D>().enabled = true;
        // Signs sit 0.8 apart going down. For 3 signs the collider is 2.4 tall with an offset of
        // -0.8, centred on signs at 0, -0.8 and -1.6.
        GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.4f * (m_Signs.Count - 1));
        GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.8f * m_Signs.Count);
        transform.Find("Background").GetComponent<SpriteRenderer>().size = new Vector2(1.5f, 0.8f * m_Signs.Count);
        transform.Find("Background").gameObject.SetActive(true);

        for (int i = 0; i < m_Signs.Count; i ++)
        {
            m_Signs[i].transform.localPosition = new Vector3(-0.05f, -0.8f * i, 0);
            m_Signs[i].SetActive(true);
        }
    }
}
