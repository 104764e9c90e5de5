/*
 * Mouth used as a liquid target. Starting a pour shows the Drink expression, and ending it shows
 * Neutral. The level methods do nothing, so no liquid is stored. The parent character is cached
 * under key 2 in InitComponents, and subclasses may override how m_Char is found.
 */
using UnityEngine;

public class DrinkerMouth : LiquidContainerVisual 
{
    public LiquidDrinkerType m_DrinkerType;
    protected virtual CharacterBase m_Char { get { return Get<CharacterBase>(2); } }

    /// <summary>
    /// Left empty so that none of the base container values are set up.
    /// </summary>
    protected override void InitValues()
    {
    }

    public override void StartPour(LiquidActionType actionType)
    {
        m_Char.m_Emotions.PlayFacialExpressionFast(ExpressionType.Drink);
    }
    
    public override void EndPour(bool actionUp = false)
    {
        m_Char.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);
    }
    
    public override void AddWaterLevel(float value, ActionDelegate finishAction, Color c = default(Color))
    {
    }

    public override void ApplyLiquidLevel()
    {
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(2, GetComponentInParent<CharacterBase>());
    }
}
