/*
 * Drives a character's hand animation layer by easing its weight toward a target. Layer index is 4
 * when the object's name contains "Right", otherwise 5. The target is the manual value when
 * enabled, 1 while anything is mounted, 0.5 when the arms-up mount is held within 0.5 units, and 0
 * when that mount is over 1 unit away or released. Mounting an ArmsUpMount flips the hand sprite
 * vertically and records it as the hand target. Removing a mount from the hand also removes every
 * mount on the parent's body trigger.
 */
using System.Linq;
using UnityEngine;

public class CharacterTriggerHand : CharacterTrigger
{
    private int m_HandLayer { get { return name.Contains("Right") ? 4 : 5; } }
    public bool m_UseManualTarget;
    public float m_ManualTarget;
    private CharacterTrigger m_BodyTrigger
    {
        get { return m_Parent.m_BodyTrigger; }
    }

    public Mount m_HandTarget;

    private SpriteRenderer m_HandSprite { get { return Get<SpriteRenderer>(1); } }

    private float m_CurrentHandWeight;
    private float m_HandWeightTarget;

    private void OnEnable() 
    {
        // Restores the current blended weight when the hand is enabled again.
        if (m_Parent && m_Parent.m_Animator)
            m_Parent.m_Animator.SetLayerWeight(m_HandLayer, m_CurrentHandWeight);
    }

    private void FlipHand(Mount mount, bool value)
    {
        if (mount is ArmsUpMount)
            m_HandSprite.flipY = value;
    }

    public override void Mount(Mount mount, bool useEffects = true)
    {
        FlipHand(mount, true);
        base.Mount(mount, useEffects);
    }

    public override void UnMount(Mount mount, bool force = false)
    {
        base.UnMount(mount, force);
        FlipHand(mount, false);
    }

    protected override void AddMountDelegate(Mount mount)
    {
        if (mount is ArmsUpMount)
            m_HandTarget = mount;

        base.AddMountDelegate(mount);
    }


    public override void RemoveCurrentMount(Mount mount, bool callFromSelf = true)
    {
        // The base call always receives true, whatever callFromSelf is.
        base.RemoveCurrentMount(mount, true);

        // Removing any mount that is not arms-up clears the hand target and sends the weight
        // toward 0.
        if (mount != null && !(mount is ArmsUpMount))
        {
            m_HandTarget = null;
            m_HandWeightTarget = 0f;
        }

        if (callFromSelf)
        {
            // Walks from the last entry downward so the loop stays valid if each removal shrinks
            // the collection. It passes false so this cascade is not started again.
            for (var i = m_BodyTrigger.m_MountedObjects.Values.Count - 1; i >= 0; i--)
            {
                var mnt = m_BodyTrigger.m_MountedObjects.ElementAt(i).Value;
                m_BodyTrigger.RemoveCurrentMount(mnt, false);
            }
        }
    }

    private void Update()
    {
        if (m_UseManualTarget)
        {
            m_HandWeightTarget = m_ManualTarget;
        }
        else
        {
            if (m_MountedObjects.Count > 0)
            {
                m_HandWeightTarget = 1;
            }
            else if (m_HandTarget != null)
            {
                // Between 0.5 and 1 unit while held, neither branch fires and the previous target
                // stays. At a distance of 0.7 the weight therefore keeps whatever it had.
                if (Vector2.Distance(transform.position, m_HandTarget.transform.position) < 0.5f
                    && m_HandTarget.m_Pressed)
                {
                    m_HandWeightTarget = 0.5f;
                }
                if (Vector2.Distance(transform.position, m_HandTarget.transform.position) > 1f
                    || !m_HandTarget.m_Pressed)
                {
                    m_HandWeightTarget = 0.0f;
                }
            }
        }

        if (m_CurrentHandWeight != m_HandWeightTarget)
        {
            // Moves at 3 weight units per second, so going from 0 to 1 takes about 0.33 s.
            m_CurrentHandWeight = Mathf.MoveTowards(m_CurrentHandWeight, m_HandWeightTarget, Time.deltaTime * 3);
            SetLayerWeight(m_CurrentHandWeight);
        }
    }

    public void SetLayerWeight(float weight)
    {
        m_Parent.m_Animator.SetLayerWeight(m_HandLayer, weight);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, transform.Find("Hand").GetComponent<SpriteRenderer>());
    }
}
