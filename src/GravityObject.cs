/*
 * Moving object that falls through the gravity manager after release, after forwarded Up actions,
 * and at start when its data asks for it. It also plays pick and drop sounds taken from that data.
 * The callers check m_UseGravity, but ApplyGravity itself checks only the data's disabled flag.
 * EnableGravity and SetFalling copy their flag to every GravityObject on the same GameObject so
 * that stacked components agree.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectBottom))]
public class GravityObject : MovingObject {

	public UITweener.OnFinished m_HitGroundDelegate;
	[HideInInspector]
	public bool m_IsFalling;
	[HideInInspector]
	public bool m_UseGravity = true;

	public override void Start () {
		base.Start();
			
		if (m_UseGravity && m_Parameters.m_FallOnStart && !m_Parameters.m_DisabledGravity) {
			// A fall at start plays no landing sound.
			ApplyGravity(false);
		}
	}

	public override void ActionDown (Vector3 mousePosition) {
		base.ActionDown(mousePosition);
		PickSound();
	}

	public override void ActionUp (Vector3 mousePosition) {
		base.ActionUp(mousePosition);
		if (m_UseGravity && !m_Parameters.m_DisabledGravity) {
			ApplyGravity();
		}
	}

	public virtual void ApplyGravity (bool withsound = true) {
		if (!m_Parameters.m_DisabledGravity) {
			GravityManager.ApplyGravity(this, withsound);
		}
	}

	public void EnableGravity (bool value) {
		GravityObject[] objs = gameObject.GetComponents<GravityObject>();
		for (int i = 0; i < objs.Length; i++) {
			objs[i].m_UseGravity = value;
		}
		m_UseGravity = value;
	}

	public void SetFalling (bool value) {
		GravityObject[] objs = gameObject.GetComponents<GravityObject>();
		for (int i = 0; i < objs.Length; i++) {
			objs[i].m_IsFalling = value;
		}
		m_IsFalling = value;
	}

	public virtual void PickSound () {
		SoundManager.CreateAudio(m_Parameters.m_PickedSound.m_SoundEnum, 0, false, this.transform);
	}

	public virtual void DropSound () {
		SoundManager.CreateAudio(m_Parameters.m_DropedSound.m_SoundEnum, 0, false, this.transform);
	}

	public override void OnActionDownReceived (){
		PickSound();
		base.OnActionDownReceived();
	}

	public override void OnActionUpReceived (){
		base.OnActionUpReceived();
		if (m_UseGravity && !m_Parameters.m_DisabledGravity) {
			ApplyGravity();
		}
	}

	public DataGravityObject m_Parameters {
		// The cast fails if the assigned parameter asset is not a DataGravityObject.
		get {return (DataGravityObject)m_ParameterObject;}
	}
}
