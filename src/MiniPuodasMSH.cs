/*
 * A masked holder that moves only objects carrying a FoodColor component, and handles spices
 * differently from other food. A spice shrinks to zero scale while it moves to the holder's
 * origin. Its PlayEffects step then destroys and releases it and blends its colour half-and-half
 * into the liquid. Other food items snap as the base holder places them.
 */
using UnityEngine;

public class MiniPuodasMSH : MaskedSnapperHolder
{
    protected override void MoveToHolder(Snapper snapper, Vector3 position = default(Vector3), Vector3 rotation = default(Vector3), bool animate = true, bool useEffects = true)
    {
        // Objects without a FoodColor are not moved at all.
        if (snapper.GetComponent<FoodColor>() != null)
        {
            if (snapper.GetComponent<FoodColor>().m_IsSpices)
            {
                TweenScale.Begin(snapper.gameObject, m_Parameters.m_TransitionSpeed, Vector3.zero);
                base.MoveToHolder(snapper, position, rotation, animate, useEffects);
            }
            else
            {
                base.MoveToHolder(snapper, position, rotation, animate, useEffects);
            }
        }
    }

    protected override void PlayEffects(Snapper snapper)
    {
        base.PlayEffects(snapper);

        FoodColor fc = snapper.GetComponent<FoodColor>();

        if (fc != null && fc.m_IsSpices)
        {
            Destroy(snapper.gameObject);
            Release(snapper.GetComponent<Snapper>());

            LiquidContainerVisual lc = GetComponent<LiquidContainerVisual>();
            // Lerp at 0.5 averages the two colours. For example, a red spice in blue liquid gives
            // (0.5, 0, 0.5) before the level is reapplied.
            lc.m_LiquidColor = Color.Lerp(fc.m_Color, lc.m_LiquidColor, 0.5f);
            lc.ApplyLiquidLevel();
        }
    }

    protected override Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
    {
        if (snapper.GetComponent<FoodColor>() != null && snapper.GetComponent<FoodColor>().m_IsSpices)
        {
            // Spices go to the holder's local origin, whatever free spot was found.
            return Vector3.zero;
        }

        return base.GetSnapPosition(snapper, freeSpot);
    }
}
