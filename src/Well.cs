/*
 * Well built on the castle gate animation. A bucket holder sits on the animated part, and objects
 * dropped into the trigger are tweened down and kept in m_ObjectsInWell. When m_Values.m_Dir is 1,
 * the end of the animation plays the bottom sound and a splash. When it is -1, the bucket is
 * filled and the last stored object is handed to it. Saved state stores the objects as registered
 * IDs. Restoring hides them at the end point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Well : CastleGate
{
	public SoundType m_AnimationEndBottomSound;
	public List<GameObject> m_ObjectsInWell = new List<GameObject>(); 

	protected override void AnimationEnd ()
	{
		// Runs only when a bucket is held in slot 0. Its liquid is set to the maximum before an
		// object is handed over.
		if(m_Values.m_Dir == -1 && m_Snapper.m_SnappedObjects[0] != null)
		{
			var liquid = m_Snapper.m_SnappedObjects.First().GetComponent<LiquidContainerVisual>();
			liquid.m_LiquidValue.m_FloatValue = liquid.m_Parameters.m_MaxValue;
			liquid.ApplyLiquidLevel();

			GetObjectFromWell();
		}
		base.AnimationEnd ();
	}

	void GetObjectFromWell()
	{
		// Last in, first out: if A then B are dropped in, the bucket gets B first, and only when
		// its own slot 0 is empty.
		var count = m_ObjectsInWell.Count;
		if(count > 0)
		{
			var snap = m_Snapper.m_SnappedObjects[0];
			if(snap != null)
			{
				var snapHold = snap.GetComponent<SnapperHolder>();
				
				if(snapHold.m_SnappedObjects[0] == null)
				{
					var snapperRelease = m_ObjectsInWell.Last();
					snapperRelease.SetActive(true);
					snapHold.SnapWrapper(snapperRelease.GetComponent<Snapper>());
					// count-1 is the same entry that Last() returned above.
					m_ObjectsInWell.RemoveAt(count-1);
				}
			}
		}
	}

	protected override void PlayEffects ()
	{
		SoundManager.PlayAudio(m_Values.m_Dir == 1 ? m_AnimationEndBottomSound.m_SoundEnum : m_AnimationEndSound.m_SoundEnum);

		if(m_Values.m_Dir == 1)
		{
			PlayWaterSplash();
		}
	}

	void PlayWaterSplash()
	{
		// The splash appears 1 unit below the start point, offset -10 on z, and is passed 2.0 as
		// its time.
		var pos = m_PositionStart.position + new Vector3(0,-1, -10); 
		ParticleManager.CreateEffect(ParticleType.WaterSplashEffect, pos, 2.0f);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		var gravityObject = other.GetComponent<GravityObject>();
		var snapper = other.GetComponent<Snapper>();
		
		// The object is skipped if it lacks a GravityObject or a Snapper, is named Kibiras, or is
		// a character.
		if(gravityObject == null || snapper == null || gravityObject.gameObject.name == "Kibiras" || gravityObject.GetComponent<CharacterBase>() != null)
			return;

		// Registers a release handler keyed to this well. Letting go of the object inside the
		// trigger turns off its gravity and sends it to the start point. OnTriggerExit2D removes
		// the handler.
		gravityObject.AddEvent(ActionType.Up, this.gameObject, delegate()
		{
			gravityObject.EnableGravity(false);
			MoveToStart(gravityObject.gameObject);
		}, float.MaxValue);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		var gravityObject = other.GetComponent<GravityObject>();
		if(gravityObject == null)
			return;

		gravityObject.RemoveEvent(ActionType.Up, this.gameObject);
	}

	void MoveToStart(GameObject gameObj)
	{
		UITweener.OnFinished finish = delegate() {MoveDownWell(gameObj);};
		// Scale resets to one while the object moves to the start point over 0.4 s. The descent
		// starts when the position tween finishes.
		TweenScale.Begin(gameObj, 0.4f, Vector3.one * 1);
		TweenPosition.Begin(gameObj, 0.4f, m_PositionStart.position, gameObj.transform.position, finish, UITweener.Method.EaseInOut);
	}

	void MoveDownWell(GameObject gameObj, bool animate = true)
	{
		if(gameObj == null)
			return;

        Transform endPoint = m_PositionEnd;
        // On arrival the object is recorded. With m_Values.m_Offset 0 it goes straight to the
        // bucket. Otherwise it is hidden until it is retrieved.
        UITweener.OnFinished finish = delegate () { m_ObjectsInWell.Add(gameObj);
			

			if(m_Values.m_Offset == 0)
			{
				GetObjectFromWell();
			}
			else
			{
				gameObj.SetActive(false);
			}
		};

        if (animate)
        {
			SoundManager.PlayAudio(CastleSounds.WaterSplash);
			PlayWaterSplash();

			// z is matched to the end point first, so the tween moves only x and y.
			gameObj.transform.position = new Vector3(gameObj.transform.position.x,
			                                         gameObj.transform.position.y,
			                                         m_PositionEnd.position.z);


            TweenPosition.Begin(gameObj, 0.4f, endPoint.position, gameObj.transform.position, finish, UITweener.Method.EaseInOut);
        }        
        else
        {
            // Without animation the object is placed and hidden at once but not added to the list
            // here. ApplyState adds it itself.
            gameObj.transform.position = endPoint.position;

			gameObj.SetActive(false);
		}
    }

	public override string GetState()
    {
		// IDs are rebuilt in list order on every save. Destroyed entries are written as -1, and
		// ApplyState skips those.
		m_Values.m_ObjectIDList.Clear();

		for(int i = 0; i < m_ObjectsInWell.Count; i++)
		{
			if(m_ObjectsInWell[i] != null)
				m_Values.m_ObjectIDList.Add(RegisterManager.GetRegisteredObjectID(m_ObjectsInWell[i]));
			else
				m_Values.m_ObjectIDList.Add(-1);
		}

		return JsonUtility.ToJson(m_Values);
	}

	public override void ApplyState(string json)
    {
		// Only offset, direction and the object list are taken from the saved values.
		var val = JsonUtility.FromJson<CastleGateValues>(json);
		m_Values.m_Offset = val.m_Offset;
		m_Values.m_Dir = val.m_Dir;

		m_ObjectsInWell.Clear();

		// For example, saved IDs [4, -1, 7] restore objects 4 and 7 in that order, each placed at
		// the end point and hidden.
		for(int i = 0; i < val.m_ObjectIDList.Count; i++)
		{
			if(val.m_ObjectIDList[i] >= 0)
			{
				var obj = RegisterManager.GetRegisteredObject(val.m_ObjectIDList[i]);

				m_ObjectsInWell.Add(obj);
				MoveDownWell(obj, false);
			}
		}

		
		// Runs only after the values and the list have been restored.
		OnEnable();
    }

	public override void InitComponents()
	{
		base.InitComponents();
		// Assigned by index, so this replaces any slot-1 entry from the base. Slots 2 to 4 are
		// added.
		m_Components[1] = transform.Find("Anim").GetComponent<Animator>();
		m_Components.Add(2, transform.Find("Anim/SnapperHolder").GetComponent<SnapperHolder>());

		m_Components.Add(3, transform.Find("MoveBegin"));
		m_Components.Add(4, transform.Find("MoveEnd"));
	}

	public SnapperHolder m_Snapper{get{return Get<SnapperHolder>(2);}}
	Transform m_PositionStart{get{return Get<Transform>(3);}}
	Transform m_PositionEnd{get{return Get<Transform>(4);}}
}
