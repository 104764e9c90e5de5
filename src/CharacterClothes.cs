/*
 * Tracks and swaps a Character's garments. The ID-based ApplyClothes reapplies the stored upper
 * and lower IDs through ClothesManager. The object-based overload takes a garment, removes
 * whatever it displaces and attaches it. A full-body garment occupies the upper slot and sets
 * m_HasFullBody, so a later upper or lower garment also removes it and asks ClothesManager to
 * reset. Removed garments move to the character's floor, are shown and tweened down; applied
 * garments are parented to the character and hidden.
 */
using UnityEngine;
public class CharacterClothes
{
    /// <summary>
    /// Set while a full-body garment occupies the upper slot. Only a new upper or lower garment in
    /// the object-based overload clears it.
    /// </summary>
    public bool m_HasFullBody;
    public Character m_Character;

    public CharacterClothes(Character c)
    {
        m_Character = c;
    }

    public void ApplyClothes()
    {
        // -1 marks an empty slot. Only the upper ID can mark a full-body garment here, and this
        // path never clears the flag.
        if (m_Character.m_ClothesUpperID != -1)
        {
            if (ClothesManager.CallIsFullBodyClothes(m_Character.m_ClothesUpperID))
            {
                m_HasFullBody = true;
            }
            ClothesManager.CallApplyClothes(m_Character, m_Character.m_ClothesUpperID);
        }
        if (m_Character.m_ClothesLowerID != -1)
        {
            ClothesManager.CallApplyClothes(m_Character, m_Character.m_ClothesLowerID);
        }
    }

    /// <summary>
    /// c is the garment object and cp its data. Example: while a full-body suit is worn, applying
    /// trousers removes the suit from the upper slot, resets through ClothesManager and clears the
    /// flag. The trousers are then attached as the lower part.
    /// </summary>
    public void ApplyClothes(Transform c, DataClothes cp)
    {
        if (cp.m_BodyPart == ClothesType.Lower)
        {
            if (m_Character.m_LowerPart != null)
            {
                RemoveLower();
            }

            if (m_HasFullBody)
            {
                if (this.m_Character.m_UpperPart != null)
                {
                    RemoveUpper();
                }

                ClothesManager.CallResetClothes(m_Character);
                m_HasFullBody = false;
            }
            ApplyLower(c, cp);
        }
        else if (cp.m_BodyPart == ClothesType.Upper)
        {
            if (m_Character.m_UpperPart != null)
            {
                RemoveUpper();
            }

            // Any full-body garment sat in the upper slot and was removed just above, so only the
            // reset and the flag clearing remain.
            if (m_HasFullBody)
            {
                ClothesManager.CallResetClothes(m_Character);
                m_HasFullBody = false;
            }
            ApplyUpper(c, cp);
        }
        else if (cp.m_BodyPart == ClothesType.Full)
        {
            // A full-body garment displaces both slots and is stored as the upper part.
            if (m_Character.m_UpperPart != null)
            {
                RemoveUpper();
            }
            if (m_Character.m_LowerPart != null)
            {
                RemoveLower();
            }

            m_HasFullBody = true;
            ApplyUpper(c, cp);
        }

        // Runs for every body part, after the slot changes above.
        ClothesManager.CallApplyClothes(m_Character, cp);
    }

    /// <summary>
    /// Drops the worn lower garment. It detaches the garment's Up-action event for this character
    /// and moves it onto the character's floor. It then shows the garment, re-enables its packed
    /// form, notifies its snapper and tweens it down before clearing the slot.
    /// </summary>
    private void RemoveLower()
    {

        m_Character.m_LowerPart.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, m_Character.gameObject);
        m_Character.m_LowerPart.GetComponent<OrderedObject>().m_Floor = this.m_Character.m_Floor;

        m_Character.m_LowerPart.SetActive(true);
        m_Character.m_LowerPart.transform.SetParent(CameraControll.CallGetFloorObject(m_Character.m_Floor).transform);
        m_Character.m_LowerPart.GetComponent<ClothesSnapper>().EnablePackedObject(true);
        m_Character.m_LowerPart.GetComponent<ClothesSnapper>().OnClothesRemoved(m_Character);

        TweenClothesDown(m_Character.m_LowerPart, new Vector3(0, 0.3f, 0));

        m_Character.m_LowerPart = null;
    }

    /// <summary>
    /// Same steps as RemoveLower, applied to the upper slot.
    /// </summary>
    private void RemoveUpper()
    {
        m_Character.m_UpperPart.GetComponent<OrderedObject>().m_Floor = this.m_Character.m_Floor;
        m_Character.m_UpperPart.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, m_Character.gameObject);

        m_Character.m_UpperPart.SetActive(true);
        m_Character.m_UpperPart.transform.SetParent(CameraControll.CallGetFloorObject(m_Character.m_Floor).transform);
        m_Character.m_UpperPart.GetComponent<ClothesSnapper>().EnablePackedObject(true);
        m_Character.m_UpperPart.GetComponent<ClothesSnapper>().OnClothesRemoved(m_Character);

        TweenClothesDown(m_Character.m_UpperPart, new Vector3(0, 0.3f, 0));
        m_Character.m_UpperPart = null;
    }

    /// <summary>
    /// Parents the garment to the character slightly above its origin, hides it and notifies its
    /// snapper. It then records the garment's ID so the ID-based ApplyClothes can restore it.
    /// </summary>
    private void ApplyLower(Transform c, DataClothes cp)
    {
        m_Character.m_LowerPart = c.gameObject;
        m_Character.m_LowerPart.transform.SetParent(m_Character.transform);
        m_Character.m_LowerPart.transform.localPosition = new Vector3(0, 0.1f, 0);
        m_Character.m_LowerPart.SetActive(false);
        m_Character.m_LowerPart.GetComponent<ClothesSnapper>().OnClothesApplied(m_Character);

        m_Character.m_ClothesLowerID = ClothesManager.CallGetID(cp);
    }

    private void ApplyUpper(Transform c, DataClothes cp)
    {
        m_Character.m_UpperPart = c.gameObject;
        m_Character.m_UpperPart.transform.SetParent(m_Character.transform);
        m_Character.m_UpperPart.transform.localPosition = new Vector3(0, 0.1f, 0);
        m_Character.m_UpperPart.SetActive(false);
        m_Character.m_UpperPart.GetComponent<ClothesSnapper>().OnClothesApplied(m_Character);

        m_Character.m_ClothesUpperID = ClothesManager.CallGetID(cp);
    }

    /// <summary>
    /// The target is the character's position moved 0.1 along -z. If the character is below its
    /// floor rectangle's y, the target is lifted to 0.2 above it: a character at y -1 with the
    /// floor at -0.5 gives -0.3. The tween runs for 0.2 seconds and involves the garment's position
    /// raised by offset.
    /// </summary>
    void TweenClothesDown(GameObject g, Vector3 offset)
    {
        Vector3 p = m_Character.transform.position - Vector3.forward * 0.1f;
        if (m_Character.transform.position.y < CameraControll.CallGetFloorRect(m_Character.m_Floor).y)
        {
            p.y = CameraControll.CallGetFloorRect(m_Character.m_Floor).y + 0.2f;
        }
        TweenPosition.Begin(g, 0.2f, p, g.transform.position + offset);
    }

}
