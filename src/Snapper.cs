/*
 * Object that can sit in a SnapperHolder. The holder sets m_Parent and calls OnSnapped, OnReleased
 * and OnEffectsPlayed, and each of these forwards to an optional extra delegate. To place the
 * object, the holder reads GetOffset and GetRotationOffset, which come from the DataSnapper
 * parameters.
 */
using UnityEngine;

public class Snapper : InteractableObject
{
    public ActionDelegate m_ExtraSnappEvent;
    public ActionDelegate m_ExtraReleaseEvent;
    public ActionDelegate m_ExtraEffectEvent;
    [HideInInspector] public SnapperHolder m_Parent;
    [HideInInspector] public Vector3 m_InitialRotation;

	void Awake()
	{
		m_InitialRotation = transform.eulerAngles;
	}
	
    public virtual void OnSnapped (SnapperHolder sh)
    {
        m_ExtraSnappEvent?.Invoke();
    }

    public virtual void OnReleased (SnapperHolder sh)
    {
		// Stops any snap tween that is still moving the object before its rotation is reset to the
		// one recorded in Awake.
		if(GetComponent<TweenLocalPosition>() != null)
		{
			GetComponent<TweenLocalPosition>().enabled = false;
		}
		
		transform.eulerAngles = m_InitialRotation;

        m_ExtraReleaseEvent?.Invoke();
    }

    public virtual void OnEffectsPlayed(SnapperHolder sh)
    {
        m_ExtraEffectEvent?.Invoke();
    }

    /// <summary>
    /// The shared parameter object must be a DataSnapper for this cast to succeed.
    /// </summary>
    public DataSnapper m_Parameters { get { return (DataSnapper)m_ParameterObject; } }

    public virtual Vector3 GetOffset()
    {
        return m_Parameters.m_Offset;
    }

    public virtual Vector3 GetRotationOffset()
    {
        return m_Parameters.m_Rotation;
    }
}
