/*
 * Feeds an Animator's drag blend while a character is dragged. Each ProcessDragging call turns the
 * movement since the previous call into horizontal and vertical samples and keeps the last ten of
 * each. It eases DragPowerHorizontal and DragPowerVertical toward their averages while ramping
 * animator layer 3 up to full weight. MoveToLayerWeight is the coroutine for ending or changing
 * that blend, and it clears the history so the next drag starts from rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDragging
{
    /// <summary>
    /// Rolling sample windows that AddDragSpeed fills, holding at most ten entries each.
    /// </summary>
    List<float> m_HorizontalValues = new List<float>();
    List<float> m_VertivalValues = new List<float>();

    /// <summary>
    /// Vector2.zero marks that no position has been recorded yet, so the first call after a reset
    /// gives zero deltas.
    /// </summary>
    Vector2 m_LastPosition;
    float m_DragLayerWeight;
    Vector2 m_AnimationDragPower;

    public CharacterBase m_Character;
    public Animator m_Animator;

    public CharacterDragging(CharacterBase c)
    {
        m_Character = c;
        m_Animator = m_Character.m_Animator;
    }

    /// <summary>
    /// Once ten samples exist, it shifts them left by one and writes the newest at index 9,
    /// dropping the oldest. Before that, it appends.
    /// </summary>
    public void AddDragSpeed(float value, ref List<float> values)
    {

        if (values.Count >= 10)
        {
            for (int i = 0; i < values.Count - 1; i++)
            {
                values[i] = values[i + 1];
            }
            values[9] = value;
        }
        else
        {
            values.Add(value);
        }
    }

    /// <summary>
    /// Overwrites each existing sample without changing the count, so zeroing leaves the window
    /// full of zeros.
    /// </summary>
    public void FillDragSpeed (float value, ref List<float> values)
    {
        for (int i = 0; i < values.Count; i++)
        {
            values[i] = value;
        }
    }

    /// <summary>
    /// Returns the mean of the samples. An empty list divides by 1 and yields 0.
    /// </summary>
    public float GetAvarageDragPower(ref List<float> values)
    {
        float avarage = 0;
        for (int i = 0; i < values.Count; i++)
        {
            avarage += values[i];
        }
        avarage /= values.Count == 0 ? 1 : values.Count;
        return avarage;
    }

    public void ProcessDragging()
    {
        // Standing characters only sway while layer 1 is in its Idle state or in a transition.
        if(m_Character is CharacterStanding)
        {
            if (!m_Animator.GetCurrentAnimatorStateInfo(1).IsName("Idle") && !m_Animator.IsInTransition(1))
                return;
        }
        // Inside the GUI the sway is cut at once. Coroutines on the character stop, including any
        // MoveToLayerWeight, and layer 3 drops to 0.
        if(m_Character is CharacterInGUI && ((CharacterInGUI)m_Character).m_InGUI)
        {
            m_Character.StopAllCoroutines();
            SetLayerWeight(0);

            return;
        }


        // Fades layer 3 in at 5 per second, reaching full weight 0.2 seconds after starting from
        // 0.
        if (m_DragLayerWeight != 1)
        {
            m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, 1, Time.deltaTime * 5);
            m_Animator.SetLayerWeight(3, m_DragLayerWeight);
        }

        if (m_LastPosition == Vector2.zero)
        {
            m_LastPosition = m_Character.transform.position;
        }


        // Deltas are scaled by 4, and the horizontal one is inverted. Example: moving 0.05 right
        // in one call gives -0.2. Because its magnitude is under 0.3, the blend then moves toward
        // the average at 2 per second instead of 5.
        float horizontal = (m_LastPosition.x - m_Character.transform.position.x) * 4;
        float vertical = (m_Character.transform.position.y - m_LastPosition.y) * 4;
        m_LastPosition = m_Character.transform.position;
        AddDragSpeed(horizontal, ref m_HorizontalValues);
        AddDragSpeed(vertical, ref m_VertivalValues);

        m_AnimationDragPower.x = Mathf.MoveTowards(m_AnimationDragPower.x, GetAvarageDragPower(ref m_HorizontalValues), Time.deltaTime * (Mathf.Abs(horizontal) > 0.3f ? 5 : 2));
        m_AnimationDragPower.y = Mathf.MoveTowards(m_AnimationDragPower.y, GetAvarageDragPower(ref m_VertivalValues), Time.deltaTime * (Mathf.Abs(vertical) > 0.3f ? 5 : 2));

        m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
        m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);

    }

    /// <summary>
    /// Clears the sample history and the last position, then eases the sway to zero and layer 3
    /// toward the target weight, one step per frame.
    /// </summary>
    public IEnumerator MoveToLayerWeight(float weight)
    {
        m_LastPosition = Vector2.zero;
        FillDragSpeed(0, ref m_HorizontalValues);
        FillDragSpeed(0, ref m_VertivalValues);
        m_DragLayerWeight = m_Animator.GetLayerWeight(3);


        // Mathf.MoveTowards lands exactly on the target, so the exact comparison ends the loop.
        // The drag power may still be above zero when it does.
        while (m_DragLayerWeight != weight)
        {

            m_AnimationDragPower = Vector2.MoveTowards(m_AnimationDragPower, Vector2.zero, Time.deltaTime * 3);

            m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
            m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);

            m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, weight, Time.deltaTime * 5);
            m_Animator.SetLayerWeight(3, m_DragLayerWeight);
            yield return null;
        }
        yield return null;
    }

    public void SetLayerWeight(float weight)
    {
        m_Animator.SetLayerWeight(3, weight);
    }

}
