/*
 * Gives derived UI components press feedback on buttons, found by path under m_GUI or passed
 * directly. Each setup reuses or adds an EventTrigger on the transform. It appends a PointerDown
 * entry that plays the plastic pick sound and tweens the scale, and a PointerUp entry that tweens
 * the scale back to 1. The variants differ only in the press scale (1.2 or 0.85) and where the
 * sound is attached (m_GUI or the camera). Scaling goes through ScaleUp, and entries are added
 * through AddEventTrigger.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIComponent : MainComponent
{
    public GameObject m_GUI;

    protected void SetUpButton(LevelSelectPollygonButton b) => SetUpButton(b.transform);

    protected void SetUpButton(Button b) => SetUpButton(b.transform);

    /// <summary>
    /// Find is relative to m_GUI, so m_GUI must be assigned and the path must name a child under
    /// it.
    /// </summary>
    protected void SetUpButton(string path)
    {
        var t = m_GUI.transform.Find(path);
        SetUpButton(t);
    }

    protected void SetUpButtonShrinking(string path)
    {
        var t = m_GUI.transform.Find(path);
        SetUpButtonShrinking(t);
    }
    protected void SetUpStageButton(string path)
    {
        var t = m_GUI.transform.Find(path);
        SetUpStageButton(t);
    }

    protected void SetUpButton(Transform t)
    {
        var et = t.GetComponent<EventTrigger>();
        if (et == null)
        {
            et = t.gameObject.AddComponent<EventTrigger>();
        }
        // Entries are appended, not replaced, so running a setup twice on the same transform adds
        // a second sound and tween to each press.
        AddEventTrigger(et, delegate
        {
            SoundManager.CreateAudio(PickSounds.Plastic, 0f, false, m_GUI.transform, false);
            ScaleUp(et.gameObject, 1.2f);
        }, EventTriggerType.PointerDown);

        AddEventTrigger(et, delegate
        {
            ScaleUp(et.gameObject, 1f);
        }, EventTriggerType.PointerUp);
    }

    protected void SetUpButtonShrinking(Transform t)
    {
        var et = t.GetComponent<EventTrigger>();
        if (et == null)
        {
            et = t.gameObject.AddComponent<EventTrigger>();
        }
        AddEventTrigger(et, delegate
        {
            // Shrinks to 0.85 on press, the opposite of the two variants that grow to 1.2.
            SoundManager.CreateAudio(PickSounds.Plastic, 0f, false, CameraControll.CallGetCamera().transform, false);
            ScaleUp(et.gameObject, 0.85f);
        }, EventTriggerType.PointerDown);

        AddEventTrigger(et, delegate
        {
            ScaleUp(et.gameObject, 1f);
        }, EventTriggerType.PointerUp);
    }

    protected void SetUpStageButton(Transform t)
    {
        var et = t.GetComponent<EventTrigger>();
        if (et == null)
        {
            et = t.gameObject.AddComponent<EventTrigger>();
        }
        AddEventTrigger(et, delegate
        {
            // Same scales as SetUpButton, but the sound is created under the camera rather than
            // m_GUI.
            SoundManager.CreateAudio(PickSounds.Plastic, 0f, false, CameraControll.CallGetCamera().transform, false);
            ScaleUp(et.gameObject, 1.2f);
        }, EventTriggerType.PointerDown);

        AddEventTrigger(et, delegate
        {
            ScaleUp(et.gameObject, 1f);
        }, EventTriggerType.PointerUp);
    }

    /// <summary>
    /// Tweens from the current local scale to a uniform target over 0.3 s, so a release mid-press
    /// starts from wherever the press tween had reached; a target of 1.2 gives (1.2, 1.2, 1.2).
    /// </summary>
    protected void ScaleUp(GameObject g, float target)
    {
        var ts = g.GetComponent<TweenScale>();
        if (ts == null)
            ts = g.AddComponent<TweenScale>();

        ts.duration = 0.3f;
        ts.from = g.transform.localScale;
        ts.to = Vector3.one * target;
        ts.Reset();
        ts.Play(true);
    }

    protected void AddEventTrigger(EventTrigger et, UnityAction action, EventTriggerType triggerType)
    {
        // Each call wraps the argument-free action in a new TriggerEvent whose listener ignores
        // the event data.
        var onPress = new EventTrigger.TriggerEvent();
        onPress.AddListener(eventData => action());
        var entryPress = new EventTrigger.Entry
        {
            callback = onPress,
            eventID = triggerType
        };
        et.triggers.Add(entryPress);
    }
}
