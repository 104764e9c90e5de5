/*
 * Slides a set of closet items sideways. The shared offset m_Factor is added to each item's
 * starting position, measured as a fraction of the span between the two edge transforms. Items are
 * built on first use from every child ScrollingSH plus the "BG" child, and the saved state is that
 * offset alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class Closet : InteractableObject
{
    public Transform m_LeftEdge;
    public Transform m_RightEdge;
    public float m_MaxFactor;
    public float m_MinFactor;
    /// <summary>
    /// This is a shift added to each item's starting fraction, not an absolute position; Start
    /// calls SlideCloset(0) to apply the stored value.
    /// </summary>
    public FloatVariable m_Factor = new FloatVariable(0.5f);

    List<ObjectInCloset> m_ItemsCache = new List<ObjectInCloset>();
    public Vector2 m_VisibleFactor = new Vector2(0, 1);    

    public override void Start()
    {
        base.Start();
        SlideCloset(0);
    }

    public void SlideCloset(float delta)
    {
        // No clamping here; items beyond their visible range are hidden by ObjectInCloset instead.
        m_Factor.m_FloatValue += delta;
        SetItemsPosition(m_Factor.m_FloatValue);
    }

    void SetItemsPosition(float value)
    {
        foreach (ObjectInCloset item in m_Items)
        {
            item.SetFactor(value);
        }
    }

    public override string GetState()
    {
        return JsonUtility.ToJson(m_Factor);
    }

    public override void ApplyState(string json)
    {
        m_Factor = JsonUtility.FromJson<FloatVariable>(json);
        SetItemsPosition(m_Factor.m_FloatValue);
    }

    List<ObjectInCloset> m_Items
    {
        get
        {
            // Built once: "BG" is always added, so the count stays above zero afterwards and edge
            // positions are read only at that moment.
            if (m_ItemsCache.Count == 0)
            {
                ScrollingSH[] items = GetComponentsInChildren<ScrollingSH>();
                for (int i = 0; i < items.Length; i++)
                {
                    m_ItemsCache.Add(new ObjectInCloset(items[i].transform, m_ClosetSize, m_VisibleFactor));
                }
                Transform bg = transform.Find("BG");
                // A zero visible range makes ObjectInCloset keep the background active at any
                // offset.
                m_ItemsCache.Add(new ObjectInCloset(bg, m_ClosetSize, Vector2.zero));
            }
            return m_ItemsCache;
        }
    }

    public Vector2 m_ClosetSize
    {
        get
        {
            // Packs the left edge x into x and the right edge x into y.
            return new Vector2(m_LeftEdge.position.x, m_RightEdge.position.x);
        }
    }

}
