/*
 * Turns metal into finished items by hammering. While the hammer is held, entering a "Metal" or
 * "Priekalas" collider that passes CheckMetalAvailability makes it the target and starts the Hit
 * animation. For Metal, ChangeItem waits 0.8 s, checks the metal again, shows an effect and waits
 * 0.2 s more. It then creates an item from m_Instances, places it where the metal was, destroys
 * the metal and asks m_Kalve to CheckMetals. Releasing the hammer or leaving the target stops the
 * coroutine and lets the metal stack again, while ActionStay slides the Offset child toward the
 * target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class Hammer : ObjectInstanceCreator
{
    private Transform m_OffsetTransform
    {
        get { return Get<Transform>(1); }
    }
    
    private Animator m_Animator
    {
        get { return Get<Animator>(2); }
    }
  
    /// <summary>
    /// Added to the target's position when computing where the Offset child slides to.
    /// </summary>
    public Vector3 m_Offset;
    /// <summary>
    /// Set only when a Metal target is entered. CanSnap widens its reach from this time, including
    /// for a Priekalas target.
    /// </summary>
    private float m_EnteredTime;
    
    private Transform m_Target;

    /// <summary>
    /// Non-null while a forge run is pending. It blocks new targets and is cleared when the run
    /// ends or is stopped.
    /// </summary>
    private Coroutine m_ForgeProcess;

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        // Moves at up to 20 units per second toward the snap point, or back to rest when the
        // target is out of reach.
        m_OffsetTransform.localPosition = Vector3.MoveTowards(m_OffsetTransform.localPosition, CanSnap() ? GetPosition() : Vector3.zero, Time.deltaTime * 20);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // As on leaving the target, a metal whose forge run is cut short can take stacked items
        // again.
        if (m_Target != null && m_Target.GetComponent<MetalStackSH>() != null)
        {
            m_Target.GetComponent<MetalStackSH>().m_CanBeSH = true;
        }
        m_Target = null;
        EnableAnimation(false);
        if (m_ForgeProcess != null)
        {
            StopCoroutine(m_ForgeProcess);
            m_ForgeProcess = null;
        }
        // Puts the head back at rest at once instead of sliding it back.
        m_OffsetTransform.localPosition = Vector3.zero;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!m_Pressed)
            return;

        // The hammer keeps its target while a forge run is going.
        if (m_ForgeProcess != null)
            return;

        // Priekalas must carry a SnapperHolder, and when its first slot holds something the hammer
        // does not target it.
        if (collision.transform.name == "Priekalas" && collision.GetComponent<SnapperHolder>().m_SnappedObjects[0] != null)
        {
            return;
        }

        if (collision.transform.CompareTag("Metal")
            || collision.transform.name == "Priekalas")
        {
            if (!CheckMetalAvailability(collision.transform))
				return;

            m_Target = collision.transform;
            EnableAnimation(true);
            // Forging only starts for Metal itself (no forge run is going, see above); the anvil
            // alone just plays the hit animation.
            if (collision.transform.CompareTag("Metal"))
            {
                m_EnteredTime = Time.time;
                // Stacking is turned off for the run, and the metal's SnapperHolder has its snap
                // delegates removed, so nothing attaches while it is forged.
                m_Target.GetComponent<MetalStackSH>().m_CanBeSH = false;

                m_Target.GetComponent<SnapperHolder>().RemoveSnapDelegatesWrapper();
                
                m_ForgeProcess = StartCoroutine(ChangeItem());
            }
        }
    }

    private bool CanSnap()
    {
        if (m_Target != null)
        {
            // The reach grows with the time since m_EnteredTime, capped at half a second. At 0.3 s
            // after entry the head snaps within 0.5 units, and from 0.5 s on within 0.7.
            var distance = Vector2.Distance(m_Target.transform.position, transform.position);
            var time = Mathf.Clamp(Time.time - m_EnteredTime, 0f, 0.5f);
            if (distance < 0.2f + time)
                return true;
        }

        return false;
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!m_Pressed)
            return;
        
        // Only leaving the current target matters. Once the hammer is released, ActionUp has
        // already done this cleanup.
        if (collision.transform == m_Target)
        {
            if (m_Target.GetComponent<MetalStackSH>() != null)
            {
                m_Target.GetComponent<MetalStackSH>().m_CanBeSH = true;
            }
            
            m_Target = null;
            EnableAnimation(false);
            if (m_ForgeProcess != null)
            {
                StopCoroutine(m_ForgeProcess);
                m_ForgeProcess = null;
            }
        }
    }

    private Vector3 GetPosition()
    {
        // The world-space gap from the hammer to the target plus m_Offset is used as the Offset
        // child's local position. Zeroing z makes only x and y move.
        Vector3 position = m_Target.transform.position + m_Offset - transform.position;
        position.z = 0;
        return position;
    }

    private void EnableAnimation(bool value)
    {
        m_Animator.SetBool("Hit", value);
    }

    public void AnimateMetal()
    {
        // Plays the hit animation only when the target has a Metal component, so a Priekalas
        // target or no target does nothing.
        if (m_Target != null && m_Target.GetComponent<Metal>() != null)
        {
            m_Target.GetComponent<Metal>().PlayHitAnimation();
        }
    }

    /// <summary>
    /// Cycling counters for items with no fixed ID. They keep counting across runs for the hammer's
    /// lifetime.
    /// </summary>
    private int m_CurrentNr;
    private int m_CurrentGoldNr = 0;

    /// <summary>
    /// The last m_NumGoldWeap entries of m_Instances are the gold items, and the rest are ordinary.
    /// </summary>
    public int m_NumGoldWeap = 4;

    public KalveSH m_Kalve;

    private IEnumerator ChangeItem()
    {
        yield return new WaitForSeconds(0.8f);
        // During the wait the metal may have been mounted, put on other metal or stacked on, so
        // its availability is checked again.
        if (!CheckMetalAvailability(m_Target))
        {
            // The run ends: a later trigger may start a new one, and the metal stacks again unless
            // it now sits on another metal.
            m_Target.GetComponent<MetalStackSH>().m_CanBeSH = m_Target.parent == null || !m_Target.parent.CompareTag("Metal");
            m_ForgeProcess = null;
            yield break;
        }
        
        ParticleManager.CreateEffect(ParticleType.KalveCreation, m_Target.transform.position - Vector3.forward, 2f);
        SoundManager.CreateAudio(CastleSounds.MagicDust, 0, false, transform);

        yield return new WaitForSeconds(0.2f);

        int id = m_Target.GetComponent<Metal>().GetObjectID();

        // -1 means the metal has no fixed result. With 10 instances and 4 gold ones, offset is 6:
        // gold metal yields 6, 7, 8, 9, 6 and so on, and other metal yields 0 to 5 in turn. The
        // ordinary branch needs more instances than m_NumGoldWeap.
        if (id == -1)
        {
            int offset = m_Instances.Count - m_NumGoldWeap;
            if (m_Target.GetComponent<Metal>().IsGold())
            {
                id = offset + m_CurrentGoldNr++ % m_NumGoldWeap;
            }
            else
            {
                id = m_CurrentNr++ % (offset);
            }
        }

        GameObject go = CreateObject(id);
        
        go.transform.position = m_Target.transform.position;
        
        // The metal is destroyed only after the new item takes its position, and m_Kalve then
        // rechecks its metals.
        Destroy(m_Target.gameObject);
        m_Kalve.CheckMetals();
        m_Target = null;
        m_ForgeProcess = null;
    }

    protected override void CreateInstance(Vector3 mousePosition)
    {
        
    }

    protected override IEnumerator CreateInstance(Vector3 position, int index = 0)
    {
        yield return null;
    }

    /// <summary>
    /// Prepares a created item. It turns off the mask shader flag and pre-rotates ground rotators.
    /// It then either moves the old target's holder slot over to the new item or lets the item fall
    /// under gravity.
    /// </summary>
    public override GameObject CreateObject(GameObject g)
    {
        GameObject go = base.CreateObject(g);
        
        if (go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material.SetFloat("_UseMask", 0f);
        }

        if (go.GetComponent<RotateOnGround>())
        {
            go.GetComponent<RotateOnGround>().PreRotate();
        }
        
        // The target must carry a Snapper. When the metal sat in a holder, that holder releases it
        // and snaps the new item into the same holder.
        if (m_Target != null && m_Target.GetComponent<Snapper>().m_Parent != null)
        {
            go.GetComponent<Snapper>().InitComponents();
            Snapper snap = m_Target.GetComponent<Snapper>();
            SnapperHolder parentHolder = snap.m_Parent.GetComponent<SnapperHolder>();
            
            parentHolder.ReleaseWrapper(snap);
            parentHolder.SnapWrapper(go.GetComponent<Snapper>());
            if (go.GetComponent<RotateOnGround>() != null)
            {
                go.GetComponent<RotateOnGround>().PreRotate();
            }
        }
        else
        {
            // A loose metal gives a loose item that falls.
            go.GetComponent<GravityObject>().ApplyGravity();
        }
        
        // The analytics key includes the new object's name, so each kind of result is reported
        // separately.
        AnalyticsManager.Instance.SingleTimeObject("Hammer_result_" + go.name);

        return go;
    }

    /// <summary>
    /// Metal is unavailable while mounted on an ArmsUpMount, while its parent is tagged Metal, or
    /// while its MetalStackSH holds snapped items.
    /// </summary>
    private bool CheckMetalAvailability(Transform target)
    {
        if (target.GetComponent<ArmsUpMount>() && target.GetComponent<ArmsUpMount>().m_IsMounted)
            return false;
        
        if (target.transform.parent != null && target.transform.parent.CompareTag("Metal"))
            return false;
        
        if (target.GetComponent<MetalStackSH>() != null && target.GetComponent<MetalStackSH>().GetSnappedCount() > 0)
            return false;
			
        return true;
    }

    public override void InitComponents() {
        base.InitComponents();
        
        // Keys 1 and 2 back m_OffsetTransform and m_Animator, and the Animator lives on
        // Offset/Anim.
        m_Components.Add(1, transform.Find("Offset"));
        m_Components.Add(2, transform.Find("Offset/Anim").GetComponent<Animator>());
    }
}
