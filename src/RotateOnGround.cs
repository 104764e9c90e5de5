/*
 * Rotates an object to m_Rotation when it lands and, on press, optionally back to m_InitRotation,
 * either through a tween or instantly. m_DontRotate suppresses the rotation back for a single
 * press.
 */
using UnityEngine;

public class RotateOnGround : InteractableObject
{
	public Vector3 m_InitRotation;
	
	public bool m_RotateBack;
	public bool m_SmoothRotation;
	public Vector3 m_Rotation;

	[HideInInspector]
	public bool m_DontRotate;

	public override void Start()
	{
		base.Start();
		
		GravityObject g = GetComponent<GravityObject>();
		// Plain assignment replaces any hit ground delegate already set on the GravityObject.
		g.m_HitGroundDelegate = delegate { Rotate(); };
	}
	
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		
		RotateBack();
		// Cleared after RotateBack, so m_DontRotate skips only one press.
		m_DontRotate = false;
	}
	
	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
	}
	
	protected virtual void Rotate() 
	{ 
		if (m_SmoothRotation)
		{
			TweenRotation.Begin(gameObject, 0.1f, m_Rotation);
		}
		else
		{
			// Sets world angles, while RotateBack sets local ones; the two differ under a rotated
			// parent.
			transform.eulerAngles = m_Rotation;
		}
	}
	
	protected virtual void RotateBack() 
	{ 
		if (m_DontRotate) return;
		
		if (m_RotateBack)
		{
			if (m_SmoothRotation)
			{
				TweenRotation.Begin(gameObject, 0.25f, m_InitRotation);
			}
			else
			{
				transform.localEulerAngles = m_InitRotation;
			}
		}
	}
	
	/// <summary>
	/// Applies the landed rotation instantly, without a tween.
	/// </summary>
	public void PreRotate()
	{
		transform.eulerAngles = m_Rotation;
	}
}
