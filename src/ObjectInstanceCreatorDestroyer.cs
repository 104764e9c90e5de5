/*
 * Spawns objects like its base and remembers each one it made. When one of those objects, carrying
 * a GravityObject, is inside this object's trigger, releasing it shrinks it, tweens it toward this
 * object, plays a drop sound and destroys it. Leaving the trigger removes that release callback.
 * The empty layer hooks keep this creator's layer unchanged while pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectInstanceCreatorDestroyer : ObjectInstanceCreator
{
    public SoundType m_DropSound = new SoundType(DropSounds.Drop);

    public List<GameObject> m_ObjectsCreated = new List<GameObject>();

    protected override void SetPressedLayer()
    {
 
    }

    protected override void SetIdleLayer()
    {
 
    }

    public override GameObject CreateObject(GameObject g)
    {
        var obj = base.CreateObject(g);
        m_ObjectsCreated.Add(obj);
        return obj;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        var colliderObject = other.GetComponent<GravityObject>();
        if (colliderObject != null)
        {
            if (m_ObjectsCreated.Contains(other.gameObject))
            {
                // Registered as an Up callback keyed by this creator with a distance limit of 1,
                // so it fires only on release while within range.
                colliderObject.AddEvent(ActionType.Up, gameObject, () =>
                {
                    colliderObject.EnableGravity(false);
                    TweenScale.Begin(colliderObject.gameObject, 0.4f, Vector3.one * 0.75f);
                    // The list removal and Destroy happen in the tween's finish callback, after
                    // the 0.4 s animation.
                    TweenPosition.Begin(colliderObject.gameObject, 0.4f, transform.position, colliderObject.gameObject.transform.position, (() => {
                        SoundManager.PlayAudio(m_DropSound.m_SoundEnum);
                        m_ObjectsCreated.Remove(colliderObject.gameObject);
                        Destroy(colliderObject.gameObject);
                    }), UITweener.Method.Linear);
                }, 1);
            }
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        var colliderObject = other.GetComponent<GravityObject>();
        if (colliderObject != null)
        {
            // Removing is harmless when no callback was registered, because RemoveEvent checks
            // that the callback exists first.
            colliderObject.RemoveEvent(ActionType.Up, gameObject);
        }
    }
}
