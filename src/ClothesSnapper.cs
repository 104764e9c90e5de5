/*
 * Draggable clothing item that switches between a packed form and its worn suit parts. Landing on
 * the ground shows the packed form, and pressing it shows the suit parts. While it is pressed,
 * overlapping a Character queues an Up action that applies the clothes when the item is dropped
 * over that character. The hooks OnClothesApplied and OnClothesRemoved let subclasses react, and
 * removal turns gravity back on.
 */
using UnityEngine;

public class ClothesSnapper : Snapper
{
    [HideInInspector] public DataClothes m_ClothesParameters;
    public ExpressionType m_Emotion = ExpressionType.Smile;
    public bool m_SwitchToPacked = true;

    public override void Start()
    {
        base.Start();
        // The ground-hit callback repacks the item, so an item dropped away from a character goes
        // back to its packed look.
        GetComponent<GravityObject>().m_HitGroundDelegate = delegate { EnablePackedObject(true); };
        // Parameters are looked up by the game object's name, so renaming the object changes which
        // clothes data it gets.
        m_ClothesParameters = ClothesManager.CallGetParameters (gameObject.name);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        EnablePackedObject(false);
        base.ActionDown(mousePosition);
    }

    public virtual void EnablePackedObject(bool value)
    {
        if (!m_SwitchToPacked)
            return;

        // The packed object and the suit parts are shown one at a time, and the collider is
        // enabled only while the item is unpacked.
        m_PackedObject.SetActive(value);
        m_SuitParts.SetActive(!value);
        GetComponent<Collider2D>().enabled = !value;
        // Both masks are switched off whether value is true or false.
        EnableMask("BodyUpper", false);
        EnableMask("Skirt", false);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!GetComponent<GravityObject>().m_Pressed)
            return;

        Character c = col.GetComponent<Character>();
        if (c == null)
            return;

        // The action is keyed by the character's game object, so the matching trigger exit can
        // remove exactly this entry.
        AddEvent(ActionType.Up,c.gameObject,delegate { ApplyClothes(c); },10);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!GetComponent<GravityObject>().m_Pressed)
            return;

        Character c = col.GetComponent<Character>();
        if (c == null)
            return;

        RemoveEvent(ActionType.Up, c.gameObject);
    }

    public void ApplyClothes(Character c)
    {
        if (c == null)
            return;

        if (c.m_InGUI)
            return;

        // Gravity stays off while the clothes are worn; OnClothesRemoved turns it back on.
        m_GravityObject.EnableGravity(false);
		c.m_Clothes.ApplyClothes(this.transform, m_ClothesParameters);
        c.m_Emotions.PlayFacialExpressionDelayed(m_Emotion);
        SoundManager.PlayAudio(CastleSounds.Snap);
        // The effect is placed 0.8 above the item and 0.2 lower in z.
        ParticleManager.CreateEffect(ParticleType.ClothesWear, transform.position + new Vector3(0, 0.8f, -0.2f), 2);
    }

    public virtual void OnClothesApplied(Character c)
    {
        
    }

    public virtual void OnClothesRemoved(Character c)
    {
        m_GravityObject.EnableGravity(true);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        // Keys 1 and 2 are the ones m_PackedObject and m_SuitParts read back. Children with these
        // names must exist, since transform.Find returns null otherwise.
        m_Components.Add(1, transform.Find("ClothesPacked").gameObject);
        m_Components.Add(2, transform.Find("SuitParts").gameObject);
    }

    private void EnableMask(string partName, bool value)
    {
        Transform t = m_PackedObject.transform.Find(partName);

        if (t != null)
            t.GetComponent<Renderer>().material.SetFloat("_UseMask", value ? 1 : 0);
    }

    GameObject m_PackedObject { get { return Get<GameObject>(1); } }
    GameObject m_SuitParts { get { return Get<GameObject>(2); } }
}
