/*
 * A glass whose "Water" material takes the liquid colour and whose _Alpha follows the fill value.
 */
using UnityEngine;

public class LiquidContainerGlass : LiquidContainerVisual 
{
	public override void ApplyLiquidLevel()
	{
		base.ApplyLiquidLevel();
		GetMaterial("Water").SetFloat("_Alpha", GetFillValue());
	}

	public override void SetMaterialColor (Color c)
	{
		base.SetMaterialColor (c);
		GetMaterial("Water").color = c;
	}
}
