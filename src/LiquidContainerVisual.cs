/*
 * Draws a container's liquid through one material per configured layer. Every level change
 * recolours all materials and moves each layer's "_YOffset" between that layer's MinY and MaxY by
 * the fill fraction. InitComponents gathers the materials in layer order and caches them under key
 * 1, so index i matches layer i.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiquidContainerVisual : LiquidContainer
{

    public List<Material> m_Materials {  get{ return Get<List<Material>>(1); }}


    public DataLiquidContainerVisual m_Parameters
    {
        get
        {
            return (DataLiquidContainerVisual)m_ParameterObject;
        }
    }

    public override void AddWaterLevel(float delta, ActionDelegate finishAction = null, Color c = new Color())
    {
        base.AddWaterLevel(delta, finishAction, c);

        ApplyLiquidLevel();
    }

    public virtual void ApplyLiquidLevel()
    {
        SetMaterialColor(m_LiquidColor);
        for (int i = 0; i < m_Parameters.m_LiquidLayers.Count; i++)
        {
            m_Materials[i].SetFloat("_YOffset" ,UpdateLevelY(m_Parameters.m_LiquidLayers[i].MinY, m_Parameters.m_LiquidLayers[i].MaxY));
        }
    }

    protected float GetFillValue()
    {
        return m_LiquidValue.m_FloatValue / m_Parameters.m_MaxValue;
    }

    public virtual void SetMaterialColor(Color c)
    {
        foreach (var mat in m_Materials)
        {
            mat.color = c;
        }
        
    }
    
    private float UpdateLevelY(float ymin, float ymax)
    {
        // Linear in fill: MinY -0.5, MaxY 0.5 and a level at a quarter of maximum give -0.25.
        return (ymax - ymin) * GetFillValue() + ymin;
    }

    protected Material GetMaterial(string name)
    {
        return transform.Find(name).GetComponent<Renderer>().material;
    }

    public override void ApplyState(string json)
    {
        // Redraws after the restored level, which the base only stores.
        base.ApplyState(json);
        ApplyLiquidLevel();
    }

    public override void InitComponents()
    {
        base.InitComponents();

        List<Material> lm = new List<Material>();
        foreach (var layer in m_Parameters.m_LiquidLayers)
        {
            lm.Add(GetMaterial(layer.name));
        }
        m_Components.Add(1, lm);
    }
}
