/*
 * Dresses characters from a list of clothing entries. ApplyClothes places limb and body sprites
 * with stored local transforms, points the body-skin material's upper or lower texture at a cell
 * of the shared atlas, turns the skirt on or off and picks a wide or narrow body texture. Entries
 * are addressed by their index in m_Clothes.m_Clothes or found by name, and the static Call
 * methods forward to the scene instance. ResetClothes clears the sprites, the upper and lower
 * textures and the skirt, but not the body texture or the layering flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClothesManager : MainComponent
{
	public static ClothesManager m_Instance {
		get {
			if(m_PInstance)
				return m_PInstance;
			m_PInstance = FindObjectOfType<ClothesManager>();

			return m_PInstance;
		}
		set {
			m_PInstance = value;
		}
	}

	public DataClothesManager m_Clothes;

	public Texture2D m_ClothesAtlass;
	public Texture2D m_WideBodyTexture;
	public Texture2D m_NarrowBodyTexture;

	public List<GameObject> m_ClothesList = new List<GameObject>();
	private static ClothesManager m_PInstance;

	public static DataClothes CallGetParameters(string clothesName)
	{
		// Returns the first entry with a matching name, or the default (null for a class) when
		// none matches.
		return m_Instance.m_Clothes.m_Clothes.FirstOrDefault(x => x.m_ClothesName == clothesName);
	}

	public static int CallGetID(DataClothes clothes)
	{
		// An ID is the entry's list index; the result is -1 when the entry is not in the list.
		return m_Instance.m_Clothes.m_Clothes.IndexOf(clothes);
	}

	public static bool CallIsFullBodyClothes(int id)
	{
		return m_Instance.IsFullBodyClothes(id);
	}

	public static string CallGetNameByID(int id)
	{
		// An ID outside the list makes the list indexer throw ArgumentOutOfRangeException.
		return m_Instance.m_Clothes.m_Clothes[id].m_ClothesName;
	}

	public static void CallApplyClothes(Character c, int id)
	{
		m_Instance.ApplyClothes(c, id);
	}

	public static void CallApplyClothes(Character c, DataClothes p)
	{
		m_Instance.ApplyClothes(c, p);
	}

	public static void CallResetClothes(Character c)
	{
		m_Instance.ResetClothes(c);
	}

	void Start()
	{
		m_Instance = this;
	}

	public void ApplyClothes(Character c, int id)
	{
		ApplyClothes(c, m_Clothes.m_Clothes[id]);
	}

	public bool IsFullBodyClothes(int id)
	{
		return (m_Clothes.m_Clothes[id].m_BodyPart == ClothesType.Full);
	}

	public void ApplyClothes(Character c, DataClothes p)
	{
		// Lower clothes change only the legs and lower body and leave the skirt alone. Upper
		// clothes set the arms, upper body and skirt. Full clothes do both.
		switch (p.m_BodyPart)
		{
			case ClothesType.Lower:
				SetLowerTransforms(c, p);
				SetupBodyTexture ("_LowerTexture", p.m_LowerBodyTextureID, c, p);
				break;
			
			case ClothesType.Upper:
				SetUpperTransforms(c, p);
				SetupBodyTexture ("_UpperTexture", p.m_UpperBodyTextureID, c, p);
				SetupSkirt(c, p);
				break;

			case ClothesType.Full:
				SetUpperTransforms(c, p);
				SetLowerTransforms(c, p);
				SetupBodyTexture ("_LowerTexture", p.m_LowerBodyTextureID, c, p);
				SetupBodyTexture ("_UpperTexture", p.m_UpperBodyTextureID, c, p);
				SetTransform(c.m_BodySprite2, p.m_BodyLower, p.m_LowerBodySprite);
				SetTransform(c.m_BodySprite, p.m_BodyUpper, p.m_UpperBodySprite);
				SetupSkirt(c, p);
				break;
		}
		// Set on every call, whatever the body part. Renderer.material gives this character its
		// own material instance, so changes do not spread to other characters.
		c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_BodyTexture", p.m_UseNarrowBody ? m_NarrowBodyTexture : m_WideBodyTexture);
			
		// Layering uses the IDs already stored on the character, not p, so those IDs must be set
		// before this call. A negative ID on either side skips the layering.
		if (c.m_ClothesLowerID < 0 || c.m_ClothesUpperID < 0)
			return;

		var lowerInFront = m_Clothes.m_Clothes[c.m_ClothesLowerID].m_TexturePriority > m_Clothes.m_Clothes[c.m_ClothesUpperID].m_TexturePriority;
		// Example: a lower priority of 3 and an upper priority of 2 give 1, which draws the lower
		// texture in front.
		c.m_BodySkin.GetComponent<Renderer>().material.SetFloat("_LowerInFront", lowerInFront ? 1 : 0);
	}

	public void ResetClothes(Character c)
	{
		// Sprites are cleared, but the sprite objects are left active.
		c.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmRightSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmRightSprite3.GetComponent<SpriteRenderer>().sprite = null;
		
		c.m_ArmLeftSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmLeftSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmLeftSprite3.GetComponent<SpriteRenderer>().sprite = null;
		
		c.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegRightSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegRightSprite3.GetComponent<SpriteRenderer>().sprite = null;
		
		c.m_LegLeftSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegLeftSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegLeftSprite3.GetComponent<SpriteRenderer>().sprite = null;

		c.m_BodySprite.GetComponent<SpriteRenderer>().sprite = null;
		c.m_BodySprite2.GetComponent<SpriteRenderer>().sprite = null;

		c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_LowerTexture", null);
		c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_UpperTexture", null);
		c.m_Skirt.gameObject.SetActive(false);
	}

	private void SetupSkirt(Character c, DataClothes p)
	{
		if (p.m_SkirtTexture != null)
		{
			// The skirt is only activated when it is inactive, so repeated applies do not toggle
			// it.
			if(!c.m_Skirt.gameObject.activeSelf)
				c.m_Skirt.gameObject.SetActive(true);

			c.m_Skirt.GetComponent<Renderer>().material.mainTexture = p.m_SkirtTexture;
			c.m_SkirtBone.localPosition = p.m_SkirtPosition;
		}
		else if(c.m_Skirt.gameObject.activeSelf)
			c.m_Skirt.gameObject.SetActive(false);
	}

	private void SetupBodyTexture(string materialTextureName, Vector2 offsetID, Character c, DataClothes p)
	{
		var mat = c.m_BodySkin.GetComponent<Renderer>().material;
		mat.SetTexture(materialTextureName, m_ClothesAtlass);
		// The atlas is shared by all clothes; the entry converts the cell id into an offset and
		// supplies the tiling.
		mat.SetTextureOffset(materialTextureName, p.GetOffset(offsetID));
		mat.SetTextureScale(materialTextureName, p.GetTiling());
	}

	private void SetLowerTransforms(Character c, DataClothes p)
	{
		SetTransform(c.m_LegRightSprite1, p.m_LegRight1, p.m_Leg1Sprite);
		SetTransform(c.m_LegRightSprite2, p.m_LegRight2, p.m_Leg2Sprite);
		SetTransform(c.m_LegRightSprite3, p.m_LegRight3, p.m_Leg3Sprite);
		// Left limbs reuse the right-side sprites, flipped in x when m_MirrorSprites is set.
		SetTransform(c.m_LegLeftSprite1, p.m_LegLeft1, p.m_Leg1Sprite, p.m_MirrorSprites);
		SetTransform(c.m_LegLeftSprite2, p.m_LegLeft2, p.m_Leg2Sprite, p.m_MirrorSprites);
		SetTransform(c.m_LegLeftSprite3, p.m_LegLeft3, p.m_Leg3Sprite, p.m_MirrorSprites);
		SetTransform(c.m_BodySprite2, p.m_BodyLower, p.m_LowerBodySprite);
	}

	private void SetUpperTransforms(Character c, DataClothes p)
	{
		SetTransform(c.m_ArmRightSprite1, p.m_ArmRight1, p.m_Arm1Sprite);
		SetTransform(c.m_ArmRightSprite2, p.m_ArmRight2, p.m_Arm2Sprite);
		SetTransform(c.m_ArmRightSprite3, p.m_ArmRight3, p.m_Arm3Sprite);
		SetTransform(c.m_ArmLeftSprite1, p.m_ArmLeft1, p.m_Arm1Sprite, p.m_MirrorSprites);
		SetTransform(c.m_ArmLeftSprite2, p.m_ArmLeft2, p.m_Arm2Sprite, p.m_MirrorSprites);
		SetTransform(c.m_ArmLeftSprite3, p.m_ArmLeft3, p.m_Arm3Sprite, p.m_MirrorSprites);

		// A non-empty path first moves the body sprite under another child, so the local transform
		// set next is relative to that new parent.
		if (p.m_BodyParentPath != string.Empty)
			c.m_BodySprite.SetParent(c.transform.Find(p.m_BodyParentPath));
		
		SetTransform(c.m_BodySprite, p.m_BodyUpper, p.m_UpperBodySprite);
	}

	public GameObject GetObject(string clothesName)
	{
		return m_ClothesList.FirstOrDefault(x => x.name == clothesName);
	}

	private void SetTransform(Transform t, TransformStruct ts, Sprite s, bool mirrorSprite = false)
	{
		// A missing sprite hides that part rather than leaving an old sprite showing.
		if (s == null)
		{
			t.GetComponent<SpriteRenderer>().sprite = null;
			t.gameObject.SetActive(false);
			return;
		}

		t.gameObject.SetActive(true);
		t.GetComponent<SpriteRenderer>().sprite = s;
		t.GetComponent<SpriteRenderer>().flipX = mirrorSprite;

		t.localPosition = ts.m_Position;
		t.localEulerAngles = ts.m_Rotation;
		t.localScale = ts.m_Scale;
	}
}
