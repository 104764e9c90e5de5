/*
 * Holds snappers in fixed slots, one for each configured offset. When an accepted snapper overlaps
 * the trigger, an Up action is registered on it, and dropping it there calls Snap. Snap picks a
 * slot, reparents and tweens the object, and registers a Down action that releases it on the next
 * press. m_SnappedObjects and m_SnappedPlaces are parallel per-slot arrays, and InitArrays must
 * size them before any snap. GetState and ApplyState save and restore which objects fill the
 * slots, using registered object IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class SnapperHolder : InteractableObject
{
    /// <summary>
    /// When false, the first free slot is used instead of the nearest one.
    /// </summary>
    public bool m_SnapToClosest = true;
    /// <summary>
    /// True for each occupied slot; it is indexed the same way as m_SnappedObjects and
    /// m_Parameters.m_Offsets.
    /// </summary>
    protected bool[] m_SnappedPlaces;
    private List<Snapper> m_ObjectsToSnapOnStart = new List<Snapper>();
    /// <summary>
    /// Filled in the inspector with objects to snap on start, then reused as the per-slot contents,
    /// with null marking an empty slot.
    /// </summary>
    public List<Snapper> m_SnappedObjects = new List<Snapper> ();
    /// <summary>
    /// Snappers this holder has offered a snap or given a slot. Trigger exit and
    /// RemoveSnapDelegatesWrapper use this list to find delegates to remove.
    /// </summary>
    protected List<Snapper> m_SnapTargets = new List<Snapper>();
    /// <summary>
    /// Countdown for the OnTriggerStay2D rechecks.
    /// </summary>
    float m_Timer = 0;
    /// <summary>
    /// The last sound object created by PlaySnapSound.
    /// </summary>
    GameObject m_SoundCheck;

    public override void Start()
    {
        base.Start();
        // The inspector contents are set aside and the list is cleared, so InitArrays can rebuild
        // it as empty slots before the objects are snapped for real.
        m_ObjectsToSnapOnStart.AddRange(m_SnappedObjects);
        m_SnappedObjects.Clear();
        InitArrays();

        for (int i = 0; i < m_ObjectsToSnapOnStart.Count; i++) 
        {
            // Objects beyond the free spots stay where they are.
            if (m_ObjectsToSnapOnStart[i] != null && HasFreeSpot())
            {
                // Snaps made on start skip both animation and effects.
                Snap(m_ObjectsToSnapOnStart[i], false,false);
                OnSnapped(m_ObjectsToSnapOnStart[i]);
            }
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
    }

    protected void InitArrays()
    {
        // Example: three offsets give three free slots, and an empty m_SnappedObjects is padded to
        // [null, null, null]. A list that is already longer than the offsets is not trimmed.
        m_SnappedPlaces = new bool[m_Parameters.m_Offsets.Count];

        for (int i = m_SnappedObjects.Count; i < m_Parameters.m_Offsets.Count; i++)
        {
            m_SnappedObjects.Add(null);
        }
    }

    protected virtual bool CanSnap(Snapper snapper)
    {
        if (snapper == null)
            return false;

        if (!snapper.m_Pressed)
            return false;

		if (IsSnapped (snapper))
			return false;

        // A match in either the tag list or the name list is enough.
        if(!m_Parameters.m_SnapTags.Contains(snapper.tag) && !m_Parameters.m_SnapNames.Contains(snapper.name))
            return false;

        if (!HasFreeSpot ())
            return false;

        if (HasChild (snapper.transform))
            return false;

        // Snapping the holder's own parent into it would create a parenting loop.
        if (transform.parent == snapper.transform)
            return false;

        // Prevents trigger enter and the stay rechecks from registering the same delegate twice.
        if (snapper.EventExists(ActionType.Up, gameObject))
            return false;

        return true;
    }

    /// <summary>
    /// Snaps at once with no tween or effects, and does not call OnSnapped.
    /// </summary>
    public void SnapWrapper (Snapper snapper)
    {
        Snap (snapper, false, false);
    }

    public virtual void OnSnapped(Snapper snapper)
    {
        snapper.OnSnapped (this);
    }

    public virtual void OnReleased (Snapper snapper)
    {
        snapper.OnReleased (this);
    }

    protected virtual void AddSnapDelegate (Snapper snapper)
    {
        if (!m_SnapTargets.Contains (snapper))
            m_SnapTargets.Add (snapper);

        // The Up action is keyed by this holder's game object, which is the key that
        // RemoveSnapDelegate and the EventExists check in CanSnap look up.
        snapper.AddEvent (ActionType.Up, gameObject, delegate
            {
                snapper.RemoveEvent (ActionType.Up, gameObject);

                Snap (snapper);
                OnSnapped (snapper);
            }, m_Parameters.m_MinimumDistanceToSnap);
    }

    protected virtual void RemoveSnapDelegate (Snapper snapper)
    {
        if (snapper == null) 
            return;

        snapper.RemoveEvent (ActionType.Up, gameObject);
    }

    public void ReleaseWrapper (Snapper snapper)
    {
        ReleaseDelegate (snapper);
    }

    /// <summary>
    /// Hands the snapper back to the current floor object and undoes Snap's EnableOrder(false),
    /// gravity change and m_Parent. The snapper must be in m_SnappedObjects, because its index is
    /// used directly.
    /// </summary>
    protected virtual void Release (Snapper snapper)
    {
        snapper.transform.SetParent (CameraControll.CallGetCurrentFloorObject().transform);
        snapper.EnableOrder(true);

        if (snapper.m_GravityObject != null)
            snapper.m_GravityObject.EnableGravity (true);

        snapper.m_Parent = null;

        int index = m_SnappedObjects.IndexOf (snapper);
        m_SnappedPlaces [index] = false;
        m_SnappedObjects [index] = null;
    }

    /// <summary>
    /// Start and ApplyState check HasFreeSpot before calling this, since GetFreeClosestSpot returns
    /// -1 when every slot is taken.
    /// </summary>
    protected virtual void Snap (Snapper snapper, bool animate = true, bool useEffects = true)
    {
        if (snapper.m_GravityObject != null)
            snapper.m_GravityObject.EnableGravity (false);

        if (!m_SnapTargets.Contains (snapper))
            m_SnapTargets.Add (snapper);

        snapper.EnableOrder(false);
        snapper.m_Parent = this;
        // The slot is chosen before the move because the target position depends on that slot's
        // offset.
        int freeSpot = GetFreeClosestSpot (snapper);
        MoveToHolder (snapper, GetSnapPosition (snapper, freeSpot),GetSnapRotation(snapper), animate, useEffects);
        m_SnappedObjects [freeSpot] = snapper;
        m_SnappedPlaces [freeSpot] = true;
        // Removes the pending Up snap action now that the object is placed.
        RemoveSnapDelegate (snapper);

        // The next press on the snapper releases it. This action is keyed by the snapper's own
        // object, which is the key ReleaseDelegate and PreApplyState remove.
        snapper.AddEvent (ActionType.Down, snapper.gameObject, delegate
            {	
                ReleaseDelegate (snapper);		
            }, 1);
    }

    protected virtual void ReleaseDelegate (Snapper snapper)
    {
        snapper.RemoveEvent (ActionType.Down, snapper.gameObject);
        Release (snapper);
        OnReleased (snapper);
        // Rechecks the released object against this trigger. If it is still pressed and
        // overlapping, a new Up action is registered, so dropping it again snaps it back.
        OnTriggerEnter2D (snapper.GetComponent<Collider2D> ());
    }

    protected virtual void MoveToHolder (Snapper snapper, Vector3 position = new Vector3 (), Vector3 rotation = new Vector3 (), bool animate = true, bool useEffects = true)
    {
        // Reparenting comes first so the tween's start and end local positions are both in this
        // holder's space.
        SetParent (snapper.transform);
        // When animate is false the duration is zero, which places the object immediately.
        TweenRotation.Begin(snapper.gameObject,animate?m_Parameters.m_TransitionSpeed :0,rotation);
        TweenLocalPosition.Begin (snapper.gameObject, animate?m_Parameters.m_TransitionSpeed:0, snapper.transform.localPosition, position, delegate {
            // Effects wait until the tween finishes.
            if(useEffects)PlayEffects (snapper);
        }, UITweener.Method.EaseInOut);
        
		// With a zero transition speed, effects are triggered directly here.
		if((m_Parameters.m_TransitionSpeed == 0)&& useEffects)
			PlayEffects(snapper);
    }

    protected virtual void PlayEffects(Snapper snapper)
    {
        snapper.OnEffectsPlayed (this);
        PlaySnapSound(snapper.transform);
        PlayParticle (snapper.transform);
    }

    public virtual void PlaySnapSound (Transform snapper)
    {
        // CastleSounds.Null turns the snap sound off.
        if (m_Parameters.m_SnapSound.m_SoundEnum == CastleSounds.Null)
            return;

        // A new sound is created only when none is held. Unity reports a destroyed object as null,
        // so once the earlier one has been destroyed, the next snap plays again.
        if (m_SoundCheck == null)
            m_SoundCheck = SoundManager.CreateAudio(m_Parameters.m_SnapSound.m_SoundEnum, 0f, false, transform, true);
    }

    protected virtual GameObject PlayParticle (Transform snapper)
    {
        if (m_Parameters.m_Effect == ParticleType.Null)
            return null;

        // Spawned one unit lower in z than the snapper.
        return ParticleManager.CreateEffect (m_Parameters.m_Effect, snapper.position - Vector3.forward, 2.0f);
    }

    protected virtual void SetParent(Transform snapper)
    {
        snapper.transform.SetParent (transform);
    }

    /// <summary>
    /// Only direct children are checked, not deeper descendants.
    /// </summary>
    protected bool HasChild(Transform t)
    {
        foreach (Transform tt in transform) 
        {
            if (tt == t)
                return true;
        }

        return false;
    }

    public bool IsSnapped (Snapper snapper)
    {
        return m_SnappedObjects.Contains (snapper);
    }

    /// <summary>
    /// Returns the lowest occupied slot, or null if every slot is empty.
    /// </summary>
    public Snapper GetFirstSnapped ()
    {
        for (int i = 0; i < m_SnappedObjects.Count; i++)
        {
            if(m_SnappedObjects[i] != null)
                return m_SnappedObjects[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the highest occupied slot, or null if every slot is empty.
    /// </summary>
    public Snapper GetLastSnapped ()
    {
        for (int i = m_SnappedObjects.Count-1; i >=0 ; i--)
        {
            if(m_SnappedObjects[i] != null)
                return m_SnappedObjects[i];
        }

        return null;
    }

    /// <summary>
    /// Returns false when every slot is taken, and also when there are no offsets at all.
    /// </summary>
    protected bool HasFreeSpot()
    {
        for (int i = 0; i < m_SnappedPlaces.Length; i++) 
        {
            if (!m_SnappedPlaces [i])
                return true;
        }

        return false;
    }

    public int GetSnappedCount()
    {
        int count = 0;
        for (int i = 0; i < m_SnappedPlaces.Length; i++) 
        {
            if (m_SnappedPlaces [i])
                count++;
        }

        return count;
    }

    /// <summary>
    /// Example with m_SnapToClosest: the holder is at the origin, free offsets are (-1,0) and
    /// (1,0), and the snapper is at (0.8,0.3). The distances are about 1.84 and 0.36, so slot 1
    /// wins. Distance is measured in 2D, ignoring z, and a tie keeps the lower index because the
    /// comparison is strict. Returns -1 when no slot is free.
    /// </summary>
    protected virtual int GetFreeClosestSpot(Snapper s)
    {
        if (m_SnapToClosest)
        {
            Vector2 position = s.transform.position;
            List<int> freeSpots = new List<int>();

            for (int i = 0; i < m_SnappedPlaces.Length; i++) 
            {
                if(!m_SnappedPlaces[i])
                    freeSpots.Add(i);
            }

            int freeSpotIndex = -1;
            float minRange = float.MaxValue;

            for (int i = 0; i < freeSpots.Count; i++) 
            {
                float distance = Vector2.Distance (position,transform.position + m_Parameters.m_Offsets [freeSpots[i]]);

                if (distance < minRange) 
                {
                    freeSpotIndex = freeSpots [i];
                    minRange = distance;
                }
            }

            return freeSpotIndex;

        } else {

            for (int i = 0; i < m_SnappedPlaces.Length; i++) 
            {
                if (!m_SnappedPlaces [i])
                    return i;
            }

            return -1;
        }
    }

    /// <summary>
    /// Gives the local position in holder space. Example: snapper offset (0,0.5,0), bottom center
    /// (0,0.2,0) and slot offset (1,0,0) give (1,0.3,0).
    /// </summary>
    protected virtual Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
    {
        return snapper.GetOffset ()-snapper.m_Bottom.m_Center + m_Parameters.m_Offsets [freeSpot];
    }

    protected virtual Vector3 GetSnapRotation(Snapper snapper)
    {
        return snapper.GetRotationOffset();
    }

    /// <summary>
    /// The shared parameter object must be a DataSnapperHolder or one of its subclasses.
    /// </summary>
    public DataSnapperHolder m_Parameters { get { return (DataSnapperHolder)m_ParameterObject; } }

    /// <summary>
    /// Returns null when every slot is empty. Otherwise it returns JSON with one registered ID per
    /// slot and -1 for each empty slot; for example, [null, A] becomes [-1, ID of A].
    /// </summary>
    public override string GetState ()
    {
        if (m_SnappedObjects.Where(x => x != null).Count() == 0)
            return null;

        IntListVariable list = new IntListVariable();
        list.m_IntListValue.AddRange (Enumerable.Repeat(0, m_SnappedObjects.Count));

        for (int i = 0; i < list.m_IntListValue.Count; i++)
        {
            if (m_SnappedObjects[i] != null)
            {
                list.m_IntListValue[i] = RegisterManager.GetRegisteredObjectID(m_SnappedObjects[i].gameObject);
            }
            else
            {
                list.m_IntListValue[i] = -1;
            }
        }

        return JsonUtility.ToJson (list);
    }

    /// <summary>
    /// Empties every slot before a state is applied, removing each object's Down release action.
    /// Unlike ReleaseDelegate, it does not recheck the trigger afterwards.
    /// </summary>
    public override void PreApplyState ()
    {
        // The arrays are built here if Start has not built them yet.
        if (m_SnappedPlaces == null)
            InitArrays ();

        for (int i = 0; i < m_SnappedObjects.Count; i++)
        {
            Snapper snapper = m_SnappedObjects [i];

            if (snapper != null)
            {
                snapper.RemoveEvent (ActionType.Down, snapper.gameObject);
                Release (snapper);
                OnReleased (snapper);
            }
        }
    }

    public override void ApplyState (string json)
    {
        if (m_SnappedPlaces == null)
            InitArrays ();

        IntListVariable list = JsonUtility.FromJson<IntListVariable>(json);

        if (list == null)
            return;

        for (int i = 0; i < list.m_IntListValue.Count; i++)
        {
            // Negative IDs mark empty slots and are skipped. Saved slot positions are not kept:
            // each object takes whichever slot GetFreeClosestSpot picks.
            if (HasFreeSpot() && list.m_IntListValue[i] >= 0)
            {
                Snapper snapper = RegisterManager.GetRegisteredObject (list.m_IntListValue[i]).GetComponent<Snapper>();
                Snap (snapper, false, false);
                OnSnapped (snapper);
            }
        }
    }

    /// <summary>
    /// Also called directly after a release, to offer the released object a snap again.
    /// </summary>
    protected virtual void OnTriggerEnter2D (Collider2D c)
    {
        Snapper snapper = c.GetComponent<Snapper> ();

        if (CanSnap (snapper))
            AddSnapDelegate (snapper);
    }

    protected virtual void OnTriggerStay2D (Collider2D c)
    {
        // Example: the timer starts at 0, so the first stay call only counts it down below zero,
        // and the next call rechecks and then waits half a second of fixed steps. One timer is
        // shared by all overlapping colliders, so several colliders drain it faster, and only the
        // one whose call finds it negative is rechecked.
        if (m_Timer < 0)
        {
            OnTriggerEnter2D (c);
            m_Timer = 0.5f;
        } else {
            m_Timer -= Time.fixedDeltaTime;
        }
    }

    protected virtual void OnTriggerExit2D (Collider2D c)
    {
        Snapper snapper = c.GetComponent<Snapper> ();

        // Only snappers registered here are touched, so other objects leaving the trigger are
        // ignored.
        if (m_SnapTargets.Contains (snapper))
        {
            RemoveSnapDelegate (snapper);
            m_SnapTargets.Remove (snapper);
        }
    }

    public void RemoveSnapDelegatesWrapper ()
    {
        if (m_SnapTargets.Count>0)
        {
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = m_SnapTargets.Count-1; i>=0; i--)
            {
                RemoveSnapDelegate(m_SnapTargets[i]);
                m_SnapTargets.RemoveAt(i);
            }
        }
    }
}
