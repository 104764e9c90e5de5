/*
 * Character asset data that customizes a character rig. InitializeCharacter first tints the body
 * and every limb sprite with one colour, then rebuilds the face from a head template prefab. Face
 * parts take the template's local positions and sprites. Parts missing from the template are
 * deleted from the character, and the children under "Parts" are replaced with copies of the
 * template's. SoundList is a serializable clip list that hands out clips in round-robin order.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "Character Data", menuName = "GamePlay/Character", order = 1)]
public class DataCharacter : DataCharacterBase
{
    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public int m_InitialClothesID;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public GameObject m_HeadObject;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public AnimationCurve m_ScaleCurve;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public Color m_BodyColor = Color.white;

    public void InitializeCharacter(Character character)
    {
        ApplyCharacterColor(character);
        ApplyCharacterHead(character);
    }

    public void ApplyCharacterColor(Character character)
    {
        // Body0 is tinted through its material, while the limbs use SpriteRenderer.color. Each
        // path is a fixed rig path, and a missing child makes Find return null, so GetComponent
        // throws.
        character.transform.Find("Body0").GetComponent<Renderer>().material.color = m_BodyColor;
        character.transform.Find("Body1/RightLeg1 1/Leg1").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/RightLeg1 1/RightLeg2 1/Leg2").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/RightLeg1 1/RightLeg2 1/RightLeg3 1/Leg3").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/LeftLeg1 1/Leg1").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/Leg2").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1/Leg3").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/Arm1").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/Arm2").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1/Hand").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/Arm1").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/Arm2").GetComponent<SpriteRenderer>().color = m_BodyColor;
        character.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1/Hand").GetComponent<SpriteRenderer>().color = m_BodyColor;
    }

    public void ApplyCharacterHead(Character character)
    {
        // Head bone under which the face parts are looked up by the same relative paths as in the
        // template.
        Transform head = character.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1");

        CopyPosition(head, "Mouth");
        CopyPosition(head, "Head");
        CopyPosition(head, "Eyes/EyesOpen");
        CopyPosition(head, "Eyes/EyesOpen2");
        CopyPosition(head, "Eyes/EyesClosed");
        CopyPosition(head, "Eyes/EyesClosed2");

        CopySprite(head, "Mouth");
        CopySprite(head, "Head");
        CopySprite(head, "Eyes/EyesOpen");
        CopySprite(head, "Eyes/EyesOpen2");
        CopySprite(head, "Eyes/EyesClosed");
        CopySprite(head, "Eyes/EyesClosed2");

        CreateOtherParts(head, "Parts");
    }

    private void CopyPosition(Transform head, string objectPath)
    {
        // A part missing from the template leaves the character's part where it was. A part
        // present in the template but missing on the character throws at the assignment below.
        if(m_HeadObject.transform.Find(objectPath) == null)
        {
            return;
        }

        Vector3 pos = m_HeadObject.transform.Find(objectPath).localPosition;
        head.transform.Find(objectPath).localPosition = pos;
    }

    private void CopySprite(Transform head, string objectPath)
    {
        if(m_HeadObject.transform.Find(objectPath) == null)
        {
            // The template lacks this part, so the character's copy is removed as well, for
            // example a face with no second pair of eyes.
            if (head.transform.Find(objectPath) != null)
            {
                GameObject.Destroy(head.transform.Find(objectPath).gameObject);
            } 
            return;
        }

        head.transform.Find(objectPath).GetComponent<SpriteRenderer>().sprite =
            m_HeadObject.transform.Find(objectPath).GetComponent<SpriteRenderer>().sprite;
    }

    private void CreateOtherParts(Transform head, string objectPath)
    {
        Transform partsHead = head.transform.Find(objectPath);

        int childCount = partsHead.childCount;

        // Counts down so indices stay valid as each child is removed immediately. The old parts
        // are gone before the new ones are added.
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(partsHead.GetChild(i).gameObject, false);
        }

        // Iterating a Transform visits its direct children. Each copy is parented under the
        // character's Parts, then given the template's local offset.
        foreach (Transform t in m_HeadObject.transform.Find(objectPath))
        {
            GameObject part = GameObject.Instantiate(t.gameObject, head.transform.Find(objectPath));

            part.transform.localPosition = t.localPosition;
        }
    }
}
[System.Serializable]
public class SoundList
{
    public List<AudioClip> m_Sounds = new List<AudioClip>();

    private int index;

    public AudioClip GetSound()
    {
        // An empty list yields null and leaves the index alone.
        if (m_Sounds.Count == 0)
        {
            return null;
        }

        AudioClip ac = null;
        // Wraps to the first clip once the index passes the end. With 3 clips the order is 0, 1,
        // 2, 0, 1, and so on. It also restarts at 0 if the list has shrunk.
        if (index >= m_Sounds.Count)
        {
            ac = m_Sounds[0];
            index = 0;
        }
        else
        {
            ac = m_Sounds[index];
        }
        index++;

        return ac;
    }
}
