/*
 * A globe spun by dragging. Horizontal mouse movement sets the animator Speed within ±m_MaxSpeed,
 * and a looping sound's volume follows |speed|/m_MaxSpeed. On release a coroutine brings the speed
 * to zero at 4 units per second, then destroys the sound; a new press stops that coroutine.
 */
using UnityEngine;
using System.Collections;

public class GaublysSpinner : InteractableObject
{
    public float m_MaxSpeed = 12;

    float m_CurrentSpeed;
    float m_TargetSpeed;

    AudioController m_AudioController;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        StopAllCoroutines();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        // Example: Mouse X 5 gives 15, clamped to 12, for volume 1; Mouse X 2 gives 6, for volume
        // 0.5.
        m_CurrentSpeed = Input.GetAxis("Mouse X") * 3;
        m_CurrentSpeed = Mathf.Clamp(m_CurrentSpeed, m_MaxSpeed * -1, m_MaxSpeed);
        m_Animator.SetFloat("Speed", m_CurrentSpeed);
        if (m_AudioController == null)
        {
            m_AudioController =
                SoundManager.CreateAudio(CastleSounds.Floor3.GlobeSpin, 0, true, transform, true)
                    .GetComponent<AudioController>();
        }

        m_AudioController.m_MaxVolume = Mathf.Abs(m_CurrentSpeed / m_MaxSpeed);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_TargetSpeed = 0;
        StartCoroutine(SlowDown());
    }

    IEnumerator SlowDown()
    {
        while (m_CurrentSpeed != m_TargetSpeed)
        {
            // Moves toward the target by 4 per second, so a full speed of 12 takes about 3 seconds
            // to stop.
            m_CurrentSpeed = Mathf.MoveTowards(m_CurrentSpeed, m_TargetSpeed, Time.deltaTime*4);
            m_Animator.SetFloat("Speed", m_CurrentSpeed);
            m_AudioController.m_MaxVolume = Mathf.Abs(m_CurrentSpeed/m_MaxSpeed);
            yield return null;
        }
        // After Destroy, the Unity null check in ActionStay sees the controller as missing, so the
        // next drag creates a new sound.
        Destroy(m_AudioController.gameObject);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, GetComponent<Animator>());
    }

    Animator m_Animator
    {
        get { return Get<Animator>(1); }
    }
}
