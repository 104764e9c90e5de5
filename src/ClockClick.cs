/*
 * Runs a clock that can be clicked. A tap, or the hourly chime, spins the hands and the face,
 * plays a chime and opens or closes two door tweens. m_CanClick acts as a lock. Each open or close
 * takes it, and a tween's onFinished callback gives it back, so taps during an animation are
 * ignored. When the fairy holder has an object in slot 0, opening releases the fairy. After the
 * doors open, the fairy moves to m_FairyOutPoint and scales up. Closing with a fairy shrinks it
 * first and closes the doors in the shrink's finish callback.
 */
using UnityEngine;

public class ClockClick : InteractableObject
{
    public ClockTime m_Arrows;
    public Animator m_Face;

    public FejaS m_Fairy;
    public TweenRotation m_LeftDoorTween;
    public TweenRotation m_RightDoorTween;
    public TweenScale m_FairyScaleTween;
    public TweenPosition m_FairyPosTween;

    /// <summary>
    /// Flipped at the start of OpenDoor and CloseDoor, so it holds the target state while tweens
    /// still run; it is the only value GetState saves.
    /// </summary>
    bool m_DoorOpen;
    /// <summary>
    /// Cleared by DisableClick before each open or close and set again only through ResetClick in a
    /// tween finish callback; while false, ActionDown does nothing beyond the base call.
    /// </summary>
    bool m_CanClick = true;
    BoolVariable m_StateData = new BoolVariable();

    public SnapperHolder m_RaktasSH;
    public SnapperHolder m_FairySH;
    public Transform m_FairyOutPoint;

    GameObject m_TickSound;
    /// <summary>
    /// The chime, the hand spin and the face spin run only while this reads null, so a chime still
    /// referenced blocks another one from both a tap and HourDong.
    /// </summary>
    GameObject m_DingDongAudio;

    public override void Start()
    {
        base.Start();
        m_TickSound = SoundManager.CreateAudio(CastleSounds.Floor3.ClockTick, 0, true, transform, true);
        // 0.2 is the normal tick level that ReturnSoundToNormal restores after each chime.
        m_TickSound.GetComponent<AudioController>().m_MaxVolume = 0.2f;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // The return comes after base.ActionDown, so the base class still registers the press even
        // when the lock is held.
        if (!m_CanClick)
        {
            return;
        }

        DisableClick();
        if (m_DingDongAudio == null)
        {
            // Ducks the tick to 0.1 for 1.5 s while the chime starts, then the invoked
            // ReturnSoundToNormal puts it back to 0.2.
            m_TickSound.GetComponent<AudioController>().m_MaxVolume = 0.1f;
            Invoke("ReturnSoundToNormal", 1.5f);
            m_DingDongAudio = SoundManager.CreateAudio(CastleSounds.Floor3.ClockDingDong, 0, false, transform, true);
            m_Arrows.RotateArrows();
            m_Face.SetTrigger("Spin");
        }

        if (!m_DoorOpen)
        {
            OpenDoor();
        }
        else
        {
            if (m_DoorOpen)
            {
                CloseDoor();
            }
        }
    }

    /// <summary>
    /// Called by ClockTime when the minute is zero; plays the chime as a tap does but can only open
    /// the doors, never close them.
    /// </summary>
    public void HourDong()
    {
        if (m_DingDongAudio == null)
        {
            // ClockTime's coroutine can run its first pass from OnEnable, before Start has created
            // the tick sound, so this guard skips that case.
            if (m_TickSound == null)
            {
                return;
            }

            m_TickSound.GetComponent<AudioController>().m_MaxVolume = 0.1f;
            Invoke("ReturnSoundToNormal", 1.5f);
            m_DingDongAudio = SoundManager.CreateAudio(CastleSounds.Floor3.ClockDingDong);
            m_Arrows.RotateArrows();
            m_Face.SetTrigger("Spin");
        }

        // Not while a tap's open or close is still running; the chime's own opening takes the
        // click lock like a tap.
        if (!m_DoorOpen && m_CanClick)
        {
            DisableClick();
            OpenDoor();
        }
    }

    void ReturnSoundToNormal()
    {
        m_TickSound.GetComponent<AudioController>().m_MaxVolume = 0.2f;
    }

    /// <summary>
    /// The caller must already hold the click lock, because every branch here ends by releasing it
    /// from a tween callback.
    /// </summary>
    public void OpenDoor()
    {
        m_DoorOpen = !m_DoorOpen;
        bool fairyExists = m_FairySH.m_SnappedObjects[0] != null;
        if (fairyExists)
        {
            // Runs while the fairy is still snapped, since AnimateFairy returns early when the
            // holder's first snapped object is null; m_DoorOpen is already true, so it sets the
            // fairy flying.
            AnimateFairy();
            ReleaseFairy();
            // Only the right door's tween carries the next step; both doors start together below
            // and the left tween has no callback.
            m_RightDoorTween.onFinished = () =>
            {
                ScaleFairy(true);
            };
        }
        else
        {
            // With no fairy, colliders come back and the lock is released once the doors have
            // opened.
            m_RightDoorTween.onFinished = () =>
            {
                CollidersEnable();
                ResetClick();
            };
        }

        m_LeftDoorTween.Play(forward: true);
        m_RightDoorTween.Play(forward: true);
        SoundManager.PlayAudio(CastleSounds.DoorsOpen);
    }

    public void CloseDoor()
    {
        // Colliders go off before anything moves, so nothing can be grabbed or snapped while the
        // doors close.
        CollidersDisable();
        m_DoorOpen = !m_DoorOpen;
        bool fairyExists = m_FairySH.m_SnappedObjects[0] != null;
        if (fairyExists)
        {
            // With a fairy, the doors are not played here; the shrink's finish callback in
            // ScaleFairy closes them.
            ScaleFairy(false);
        }
        else
        {
            m_RightDoorTween.onFinished = () =>
            {
                ResetClick();
            };
            m_LeftDoorTween.Play(forward: false);
            m_RightDoorTween.Play(forward: false);
            SoundManager.PlayAudio(CastleSounds.DoorsClose);
        }
    }

    void ScaleFairy(bool up)
    {
        if (up)
        {
            // The fairy flies from its position shifted by -1 in z to the out point over 1.8 s;
            // when it arrives, the holder comes forward, colliders return and the lock is
            // released.
            m_FairyPosTween.to = m_FairyOutPoint.position;
            m_FairyPosTween.from = m_Fairy.transform.position - new Vector3(0, 0, 1);
            m_FairyPosTween.duration = 1.8f;
            m_FairyPosTween.method = UITweener.Method.EaseInOut;
            m_FairyPosTween.onFinished = () =>
            {
                RepositionSH(bringToFront: true);
                CollidersEnable();
                ResetClick();
            };
            // Reset before Play so every flight restarts from the from value set just above.
            m_FairyPosTween.Reset();
            m_FairyPosTween.Play(forward: true);
            // The shrink's door-closing handler must not fire again when the scale-up ends.
            m_FairyScaleTween.onFinished = null;
        }
        else
        {
            // Shrink path: the holder is pushed back, then the doors close, and when the right
            // door finishes the fairy's animation is updated with m_DoorOpen now false before the
            // lock is released.
            m_FairyScaleTween.onFinished = () =>
            {
                RepositionSH(bringToFront: false);
                m_RightDoorTween.onFinished = () =>
                {
                    AnimateFairy();
                    ResetClick();
                };
                m_LeftDoorTween.Play(forward: false);
                m_RightDoorTween.Play(forward: false);
                SoundManager.PlayAudio(CastleSounds.DoorsClose);
            };
        }
        // Plays forward to grow and backward to shrink, so one tween serves both directions.
        m_FairyScaleTween.Play(forward: up);
    }

    void RepositionSH(bool bringToFront)
    {
        Vector3 pos = m_FairySH.transform.position;
        // Shifts z by -1 when the fairy comes out and by +1 when it shrinks, so a matched pair
        // leaves the holder where it started.
        pos.z += bringToFront ? -1 : 1;
        m_FairySH.transform.position = pos;
    }

    void ReleaseFairy()
    {
        if (m_FairySH.m_SnappedObjects[0] != null)
        {
            AnalyticsManager.Instance.SingleTimeObject("Fairy_release");
            m_FairySH.ReleaseWrapper(m_FairySH.m_SnappedObjects[0]);
        }
    }

    public void JumpToEnd()
    {
        m_FairyScaleTween.enabled = false;
    }

    public void AnimateFairy()
    {
        if (m_FairySH.GetFirstSnapped() == null)
        {
            return;
        }
        m_Fairy.SetFlying(m_DoorOpen);
    }

    public void CollidersEnable()
    {
        // The fairy holder's collider always comes back; the fairy, the other holder and its item
        // do so only when the fairy's collider is off, as FejaSH.Snap leaves it.
        m_FairySH.GetComponent<Collider2D>().enabled = true;
        if (!m_Fairy.GetComponent<Collider2D>().enabled)
        {
            m_Fairy.GetComponent<Collider2D>().enabled = true;
            m_RaktasSH.GetComponent<Collider2D>().enabled = true;
            if (m_RaktasSH.m_SnappedObjects[0] != null)
            {
                m_RaktasSH.m_SnappedObjects[0].GetComponent<Collider2D>().enabled = true;
            }
        }
    }

    public void CollidersDisable()
    {
        m_FairySH.GetComponent<Collider2D>().enabled = false;
        // Past the holder's own collider, the others are switched off only when the fairy holder
        // has an object in slot 0.
        if (m_FairySH.m_SnappedObjects[0] != null)
        {
            m_FairySH.m_SnappedObjects[0].GetComponent<Collider2D>().enabled = false;
            m_RaktasSH.GetComponent<Collider2D>().enabled = false;
            if (m_RaktasSH.m_SnappedObjects[0] != null)
            {
                m_RaktasSH.m_SnappedObjects[0].GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public void ResetClick()
    {
        m_CanClick = true;
    }

    public void DisableClick()
    {
        m_CanClick = false;
    }

    public override string GetState()
    {
        // Only the door flag is saved; ApplyState sets it back without playing tweens or touching
        // colliders.
        m_StateData.m_BoolValue = m_DoorOpen;
        return JsonUtility.ToJson(m_StateData);
    }

    public override void ApplyState(string json)
    {
        m_StateData = JsonUtility.FromJson<BoolVariable>(json);
        m_DoorOpen = m_StateData.m_BoolValue;
    }
}
