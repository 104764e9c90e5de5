/*
 * Lets the player pour liquid between containers while holding one. During a press, trigger
 * overlaps collect containers of the same m_Type into m_Targets. Each ActionStay frame follows the
 * closest one, waits out the hover delay and checks a 0.6-unit reach. It then decides once to
 * take, give or do nothing, and moves 0.5 units per second between the two levels until a bound is
 * hit, the target changes or the press ends. StartPour and EndPour tilt the container and run a
 * looping water sound, and the level is saved as JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LiquidContainer : InteractableObject
{

    /// <summary>
    /// Containers overlapping during the current press; filled by the trigger callbacks and cleared
    /// on release.
    /// </summary>
    public List<LiquidContainer> m_Targets = new List<LiquidContainer>();
    private GameObject m_Audio;

    public FloatVariable m_LiquidValue = new FloatVariable();
    public LiquidContainer m_CurrentTarget;
	private float m_ColliderTimer;

    /// <summary>
    /// None means undecided; Done, set by EndPour, falls to the default branch in ActionStay and
    /// stops the transfer.
    /// </summary>
    public LiquidActionType m_ActionToDo;
    private float m_Timer;

    protected UITweener m_Tween;


    public Color m_LiquidColor;

    /// <summary>
    /// Set on a target to the container pouring into it while the pour runs; cleared by that
    /// container's EndPour.
    /// </summary>
    public LiquidContainer m_PressedContainer;


    public DataLiquidContainer m_Parameters
    {
        get
        {
            return (DataLiquidContainer)m_ParameterObject;
        }
    }

    public override void Start()
    {
        base.Start();
        
        InitValues();
    }

    protected virtual void InitValues()
    {
        // A zero step still runs the clamp, and LiquidContainerVisual uses the call to draw the
        // first level.
        AddWaterLevel(0f);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        RotateToClicked();


    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        // A change of closest target first ends the pour and drops the target; the new one is
        // taken on the following frame.
        if (m_CurrentTarget != GetClosestTarget())
        {
            if (m_CurrentTarget != null)
            {
                EndPour();
                m_ActionToDo = LiquidActionType.None;
                m_CurrentTarget = null;
                return;
            }
            else
                m_CurrentTarget = GetClosestTarget();
        }
        
        if (m_CurrentTarget == null)
        {
            
            return;
        }


        // Half a second of hovering must pass before pouring starts. The timer is reset when a
        // target leaves the trigger and on release.
        if (m_Timer < 0.5f)
        {
            m_Timer += Time.deltaTime;
            return;
        }

        if (IsCloseEnough())
        {
            if (m_ActionToDo == LiquidActionType.None)
            {
                // Chosen only while None, so one decision holds per target until something resets
                // it.
                m_ActionToDo = GetActionToDo();
                if (m_ActionToDo != LiquidActionType.DoNothing && m_ActionToDo != LiquidActionType.None)
                {
                    Debug.Log("start: " + m_ActionToDo);
                    StartPour(m_ActionToDo);
                }
            }

            switch (m_ActionToDo)
            {
                case LiquidActionType.Take:
                    // Each frame both levels move by deltaTime × 0.5, about 0.0083 at 60 fps, so a
                    // container with maximum 1 fills from empty in two seconds. The draining side
                    // passes Color.black, so only the gaining side's colour blends.
                    m_CurrentTarget.AddWaterLevel(Time.deltaTime * -0.5f, () => { EndPour(); }, Color.black);
                    AddWaterLevel(Time.deltaTime * 0.5f, () => { EndPour(); }, m_CurrentTarget.m_LiquidColor);
                    break;
                case LiquidActionType.Give:
                    m_CurrentTarget.AddWaterLevel(Time.deltaTime * 0.5f, () => { EndPour(); }, m_LiquidColor);
                    AddWaterLevel(Time.deltaTime * -0.5f, () => { EndPour(); }, Color.black);
                    break;
                case LiquidActionType.Drink:
                    Debug.Log("Warning! Action type: Drink!");
                    AddWaterLevel(Time.deltaTime * -0.5f, () => { EndPour(); }, Color.black);
                    break;
                case LiquidActionType.DoNothing:
                    // EndPour stops the sound and returns before changing state, since the action
                    // is DoNothing.
                    EndPour();
                    break;
                default:

                    break;
            }
           
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // With actionUp true, a tilted container turns back to its ground rotation instead of
        // upright.
        EndPour(true);
        // Targets are gathered afresh on the next press, with its own half second of hovering.
        m_Targets.Clear();
        m_Timer = 0f;
        RotateToIdle();
        m_ActionToDo = LiquidActionType.None;
        base.ActionUp(mousePosition);
    }

    public virtual void AddWaterLevel(float delta, ActionDelegate finishAction = null, Color c = new Color())
    {
        m_LiquidValue.m_FloatValue += delta;
        // Colour blends only on a gain, using delta as the lerp weight, so a small step moves it
        // only slightly toward c.
        if (c != Color.black && delta > 0)
        {
            m_LiquidColor = Color.Lerp(m_LiquidColor, c, delta);
        }


        // finishAction fires only when the value left [0, m_MaxValue]. With maximum 1, a level of
        // 0.995 plus 0.0083 gives 1.0033, which is clamped to 1 and ends the pour; landing exactly
        // on a bound does not fire it.
        if (m_LiquidValue.m_FloatValue < 0 || m_LiquidValue.m_FloatValue > m_Parameters.m_MaxValue)
        {
            m_LiquidValue.m_FloatValue = Mathf.Clamp(m_LiquidValue.m_FloatValue, 0f, m_Parameters.m_MaxValue);
            if (finishAction != null)
                finishAction();
        }
    }

    /// <summary>
    /// Pre-blends the receiver's colour toward the giver, weighted by how empty the receiver is: at
    /// 25 % full the weight is 0.75, and an empty receiver takes the giver's colour outright.
    /// </summary>
    public void StartingColorLerp(LiquidActionType ac, LiquidContainer target)
    {
        switch (ac)
        {
            case LiquidActionType.Take:
                m_LiquidColor = Color.Lerp(m_LiquidColor, target.m_LiquidColor, 1 - m_LiquidValue.m_FloatValue / m_Parameters.m_MaxValue);
                break;
            case LiquidActionType.Give:
                target.m_LiquidColor = Color.Lerp(target.m_LiquidColor, m_LiquidColor, 1 - target.m_LiquidValue.m_FloatValue / target.m_Parameters.m_MaxValue); 
                break;
        }

    }

    public virtual void StartPour(LiquidActionType actionType)
    {
		// Only a pressed container drives a pour, so the call forwarded to the target returns at
		// once unless the target is pressed too.
		if (!m_Pressed)
			return;
        
        if (m_CurrentTarget == null)
        {
            return;
        }

        if (m_CurrentTarget == this)
        {
            Debug.Log("Magic happened!");
            m_CurrentTarget = null;
            return;
        }

        m_CurrentTarget.m_PressedContainer = this;
        StartingColorLerp(actionType, m_CurrentTarget);
        
        m_CurrentTarget.StartPour(actionType);
        PlayWaterSound(true);

        if (m_Parameters.m_RotateToTarget)
            RotateToTarget();
    }

    public virtual void EndPour(bool actionUp = false)
    {
        // The sound stops before any early return, so every call silences this container's loop.
        PlayWaterSound(false);

        if (!m_Pressed)
            return;
        
        if (m_CurrentTarget == null)
        {
            return;
        }

        if (m_CurrentTarget == this)
        {
            Debug.Log(gameObject.name + "Magic happened!");
            m_CurrentTarget = null;
            return;
        }

        if (m_ActionToDo == LiquidActionType.None || m_ActionToDo == LiquidActionType.DoNothing)
            return;

        m_CurrentTarget.m_PressedContainer = null;
        m_ActionToDo = LiquidActionType.Done;


        if (m_Parameters.m_RotateToTarget)
        {
            if (actionUp)
            {
                Debug.Log("rotate to idle");
                RotateToIdle();
            }
            else
            {
                Debug.Log("rotate to clicked");
                RotateToClicked();
            }
                
        }

        // The target's own EndPour stops its sound and, unless that target is pressed, returns
        // there.
        m_CurrentTarget.EndPour();
    }

    private LiquidActionType GetActionToDo()
    {

        if (m_CurrentTarget == null)
            return LiquidActionType.None;

        // A target whose DrinkerMouth type is listed gets DoNothing, before any transfer rule is
        // tried.
        foreach (var type in m_Parameters.m_DontDrinkThisTypes)
        {
            if (m_CurrentTarget.GetComponent<DrinkerMouth>() != null)
            {
                if (type == m_CurrentTarget.GetComponent<DrinkerMouth>().m_DrinkerType)
                {
                    return LiquidActionType.DoNothing;
                }
            }
        }

        // Take is tested before Give, so when both are possible the held container fills from the
        // target.
        if (m_Parameters.m_CanTakeWater && m_CurrentTarget.m_Parameters.m_CanGiveWater &&
            m_LiquidValue.m_FloatValue < m_Parameters.m_MaxValue && m_CurrentTarget.m_LiquidValue.m_FloatValue > 0)
        {
            return LiquidActionType.Take;
        }

        if (m_Parameters.m_CanSpillWater && m_CurrentTarget.m_Parameters.m_CanRecieveWater &&
            m_LiquidValue.m_FloatValue > 0 && m_CurrentTarget.m_LiquidValue.m_FloatValue < m_CurrentTarget.m_Parameters.m_MaxValue)
        {
            return LiquidActionType.Give;
        }

        



        return LiquidActionType.DoNothing;
    }

    private void PlayWaterSound(bool value)
    {
        // Each start creates a new looping audio under this transform; a stop destroys the one
        // last stored.
        if (value)
            m_Audio = SoundManager.CreateAudio(CastleSounds.WaterLoop, 0f, true, transform);
        else
            Destroy(m_Audio);
    }

    private bool IsCloseEnough()
    {
        if (m_CurrentTarget == null)
            return false;
        
        // Distance uses x and y only, from a point 0.1 above this container; the debug line is
        // green within reach and red outside it.
        Color c = Vector2.Distance(m_CurrentTarget.transform.position, transform.position + Vector3.up * 0.1f) < 0.6f? Color.green : Color.red;
        Debug.DrawLine(m_CurrentTarget.transform.position, transform.position + Vector3.up * 0.1f, c);
        return Vector2.Distance(m_CurrentTarget.transform.position, transform.position + Vector3.up * 0.1f) < 0.6f;
    }

    private void RotateToClicked()
    {
       
        m_Tween = TweenRotation.Begin(gameObject, 0.2f, new Vector3(0f,0f,0f));
    }

    protected virtual void RotateToTarget()
    {
        
        // Tilts 30 degrees about z toward the target, negative when it is to the right and
        // positive when to the left, over 0.2 s.
        Vector3 targetVector = (m_CurrentTarget.transform.position.x > transform.position.x) ? 
            new Vector3(0f, 0f, -30f) : new Vector3(0f, 0f, 30f);
        
        m_Tween = TweenRotation.Begin(gameObject, 0.2f, targetVector);
    }

    protected virtual void RotateToIdle()
    {
        // Skipped when HasEvent(ActionType.Up) is true, leaving the rotation as it is.
        if (HasEvent(ActionType.Up))
            return;

        m_Tween = TweenRotation.Begin(gameObject, 0.2f, new Vector3(0f, 0f, m_Parameters.m_GroundRotation));
    }

    private LiquidContainer GetClosestTarget()
    {
        // Returns null for an empty list; on equal distances the earlier entry wins.
        float dist = float.MaxValue;
        LiquidContainer target = null;
        for (int i = 0; i < m_Targets.Count; i++)
        {
            float d = Vector2.Distance(transform.position, m_Targets[i].transform.position);
            if (d < dist)
            {
                dist = d;
                target = m_Targets[i];
            }
        }
        return target;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
		// Only a pressed container collects targets, only of its own m_Type, and each one once.
		if (!m_Pressed)
			return;
        LiquidContainer lc = c.GetComponent<LiquidContainer>(); 
        if (lc != null)
        {
            if (lc.m_Parameters == null)
            {
                Debug.Log("no parameters on target!");
                return;
            }
            if (m_Parameters.m_Type != lc.m_Parameters.m_Type)
                return;

            if (m_Targets.Contains(lc))
                return;

            m_Targets.Add(lc);
        }
    }

	void OnTriggerStay2D(Collider2D c)
	{
		// Enter does not fire again for containers already overlapping when the press begins, so
		// overlaps are re-checked every half second. The timer is shared by all overlapping
		// colliders, so each interval re-checks only the collider whose callback crosses it first.
		if (m_ColliderTimer > 0.5f)
		{
			OnTriggerEnter2D(c);
			m_ColliderTimer = 0f;
		}
		else
			m_ColliderTimer += Time.deltaTime;
	}

    void OnTriggerExit2D(Collider2D c)
    {
		if (!m_Pressed)
			return;
        

        if (m_CurrentTarget == null)
        {
            return;
        }

        LiquidContainer lc = c.GetComponent<LiquidContainer>(); 
        if (m_Targets.Contains(lc))
        {
            // Any registered container leaving restarts the hover wait, even one that is not the
            // current target.
            m_Timer = 0f;
            m_Targets.Remove(lc);

            // Only the last one leaving ends the pour and clears the decision.
            if (m_Targets.Count == 0)
            {
                
                EndPour();
                m_ActionToDo = LiquidActionType.None;
                m_CurrentTarget = null;
            }
        }
    }

    public override string GetState()
    {
        return JsonUtility.ToJson(m_LiquidValue);
    }

    public override void ApplyState(string json)
    {
        // Only the level is replaced; redrawing is left to LiquidContainerVisual.
        m_LiquidValue = JsonUtility.FromJson<FloatVariable>(json);
    }
}
