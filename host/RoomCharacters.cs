// The main scene's character: one dressable character with its rig (the objects its classes find by path, blank
// placeholder sprites), the clothes and mounts it can take, and the character selection panel at the view's bottom.
using UnityEngine;

/// <summary>
/// Build puts the prefabs root, the clothes manager and each head template at the scene root, and
/// the selection panel under the camera; everything else it makes goes under the given room. Every
/// sprite here is a fresh blank.
/// </summary>
public static class RoomCharacters
{
	static readonly string[] s_Clothes = { "Tunic", "Shirt", "Trousers", "Dress" };
	/// <summary>
	/// Paired by index with s_Clothes: Tunic is Lower, Shirt Upper, Trousers Lower, Dress Full.
	/// Build reads s_ClothesTypes[i] for every i of s_Clothes, so a shorter array would throw
	/// IndexOutOfRangeException.
	/// </summary>
	static readonly ClothesType[] s_ClothesTypes = { ClothesType.Lower, ClothesType.Upper, ClothesType.Lower, ClothesType.Full };

	public static void Build(Transform room)
	{
		GameObject prefabs = Make("CharacterPrefabs", null, Vector3.zero);
		// Deactivated before anything is parented to it, so the clothes templates below stay
		// inactive in the hierarchy and their components do not wake.
		prefabs.SetActive(false);
		ClothesManager clothes = Make("ClothesManager", null, Vector3.zero).AddComponent<ClothesManager>();
		clothes.m_Clothes = ScriptableObject.CreateInstance<DataClothesManager>();
		// Clothes gives item i the cells (i, 0) and (i, 1), so the four items use columns 0 to 3.
		clothes.m_ClothesAtlass = new Texture2D(2048, 2048) { name = "ClothesAtlas" };
		clothes.m_WideBodyTexture = new Texture2D(64, 64) { name = "WideBody" };
		clothes.m_NarrowBodyTexture = new Texture2D(64, 64) { name = "NarrowBody" };
		for (int i = 0; i < s_Clothes.Length; i++)
		{
			// Both lists gain an entry at the same index i: the data item and its inactive
			// template object.
			clothes.m_Clothes.m_Clothes.Add(Clothes(s_Clothes[i], s_ClothesTypes[i], i));
			clothes.m_ClothesList.Add(BuildClothes(s_Clothes[i], prefabs.transform, Vector3.zero));
		}

		// Every piece spawns at y 1.5, half a unit above the ground top at y 1, and falls onto it
		// because Gravity sets m_FallOnStart.
		BuildCharacter("Knight", room, new Vector3(-2f, 1.5f, 0f));
		BuildClothes("Shirt", room, new Vector3(-7f, 1.5f, 0f));
		BuildClothes("Dress", room, new Vector3(-8f, 1.5f, 0f));
		BuildMount<Mount>("Sword", MountType.RightHand, room, new Vector3(0f, 1.5f, 0f));
		BuildMount<Mount>("Hat", MountType.Hat, room, new Vector3(-5f, 1.5f, 0f));
		BuildBook(room, new Vector3(1f, 1.5f, 0f));

		// The panel hangs from the camera's bottom edge: open (y 2) its characters stand just above that edge. Opening
		// it lowers the camera with the camera's TweenPosition.
		Camera camera = UnityEngine.Object.FindObjectOfType<CameraControll>().m_Camera;
		camera.gameObject.AddComponent<TweenPosition>().enabled = false;
		// Local y -orthographicSize (-5) is the view's bottom edge; z 10 keeps the anchor in front
		// of the camera.
		GameObject anchor = Make("CharacterSelectionAnchor", camera.transform, new Vector3(0f, -camera.orthographicSize, 10f));
		// Placed at y -0.8 under the edge, which is below the open height of 2 given above.
		GameObject panel = Make("CharacterSelection", anchor.transform, new Vector3(-6f, -0.8f, 0f));
		BoxCollider2D scroll = panel.AddComponent<BoxCollider2D>();
		scroll.size = new Vector2(40f, 2.5f);
		// Centre x -6 + 6 = 0 and y -0.8 - 0.9 = -1.7 in anchor space, so the box spans x -20..20
		// and y -2.95..-0.45 under the camera's centre.
		scroll.offset = new Vector2(6f, -0.9f);
		TweenPositionY_NoOrder tween = panel.AddComponent<TweenPositionY_NoOrder>();
		tween.duration = 0.5f;
		// Left disabled so the panel does not move until the tween is enabled.
		tween.enabled = false;
		DataMovingObject data = ScriptableObject.CreateInstance<DataMovingObject>();
		data.m_CanOrder = false;
		data.m_SavePosition = false;
		panel.AddComponent<CharacterSelectionRefactor>().m_ParameterObject = data;
	}

	// The rig is built inactive so that the character's Awake and OnEnable see the finished rig and its data.
	public static Character BuildCharacter(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent, localPosition);
		go.SetActive(false);
		go.tag = "Character";
		go.AddComponent<Animator>().runtimeController = BodyController();
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(1f, 2.5f);
		// The 2.5-high box offset by 1.25 spans y 0..2.5 above the root, so the character's pivot
		// is at its feet.
		collider.offset = new Vector2(0f, 1.25f);
		collider.isTrigger = true;
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<ObjectBottom>();

		Renderer body = Make("Body0", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<MeshRenderer>();
		body.material = new Material(Shader.Find("Character/Body"));
		Renderer skirt = Make("Skirt", go.transform, new Vector3(0f, 0.6f, 0f)).AddComponent<MeshRenderer>();
		skirt.material = new Material(Shader.Find("Character/Skirt"));
		// Starts hidden; only Full clothes get a skirt texture, in Clothes.
		skirt.gameObject.SetActive(false);
		Transform body1 = Make("Body1", go.transform, new Vector3(0f, 0.9f, 0f)).transform;
		Part("BodySprite", body1, new Vector3(0f, 0.3f, -0.01f));
		Part("BodySprite2", body1, new Vector3(0f, -0.2f, -0.01f));
		Make("SkirtBody", body1, new Vector3(0f, -0.3f, 0f));
		Trigger<CharacterTriggerBody>("BodyTrigger", body1, new Vector3(0f, 0.3f, 0f), new Vector2(0.8f, 1f), MountType.Body);
		Limb(body1, "RightLeg", "Leg", new Vector3(0.2f, -0.1f, 0f), new Vector3(0f, -0.4f, 0f));
		Transform leftFoot = Limb(body1, "LeftLeg", "Leg", new Vector3(-0.2f, -0.1f, 0f), new Vector3(0f, -0.4f, 0f));
		// Only the left leg's third segment gets a trigger, accepting LeftLeg mounts.
		Trigger<CharacterTrigger>(leftFoot, new Vector2(0.4f, 0.3f), MountType.LeftLeg);
		// Spine1, Spine2 and Spine3 are nested at 0.3, 0.2 and 0.2, so Spine3 sits 0.7 above
		// Body1, or 1.6 above the root; Head then puts the head at 1.95 and its sprite at 2.15,
		// under the collider top of 2.5.
		Transform spine = Make("Spine3", Make("Spine2", Make("Spine1", body1, new Vector3(0f, 0.3f, 0f)).transform, new Vector3(0f, 0.2f, 0f)).transform, new Vector3(0f, 0.2f, 0f)).transform;
		Trigger<CharacterTriggerHand>(Limb(spine, "RightArm", "Arm", new Vector3(0.35f, 0f, -0.02f), new Vector3(0.12f, -0.3f, 0f)), new Vector2(0.5f, 0.5f), MountType.RightHand);
		// The arms mirror in x and in z: the right arm sits at z -0.02, the left at 0.02.
		Trigger<CharacterTriggerHand>(Limb(spine, "LeftArm", "Arm", new Vector3(-0.35f, 0f, 0.02f), new Vector3(-0.12f, -0.3f, 0f)), new Vector2(0.5f, 0.5f), MountType.LeftHand);
		// The head's sprites take the character's name, such as Knight_Head and Knight_EyesOpen.
		Transform head = Head("Head 1", spine, name);
		Trigger<HatTrigger>("HatTrigger", head, new Vector3(0f, 0.5f, 0f), new Vector2(0.6f, 0.4f), MountType.Hat);
		// The mouth eats food released on it; its trigger sits on the character-trigger layer, which touches pass through.
		GameObject mouth = head.Find("Mouth").gameObject;
		mouth.AddComponent<Animator>().runtimeController = MouthController();
		BoxCollider2D lips = mouth.AddComponent<BoxCollider2D>();
		lips.size = new Vector2(0.4f, 0.3f);
		lips.isTrigger = true;
		mouth.AddComponent<MouthEater>();
		LayerManager.SetLayer(mouth, LayerManager.Layers.CharacterTrigger);
		head.Find("Eyes").gameObject.AddComponent<Animator>().runtimeController = EyesController();

		DataCharacter data = Gravity(ScriptableObject.CreateInstance<DataCharacter>());
		data.name = name;
		// A second head, KnightHead, is built under its own KnightHeadTemplate root with sprites
		// such as KnightTemplate_Head; the next line hides that root.
		data.m_HeadObject = Head(name + "Head", Make(name + "HeadTemplate", null, Vector3.zero).transform, name + "Template").gameObject;
		data.m_HeadObject.transform.parent.gameObject.SetActive(false);
		// Linear from (0, 0) to (1, 1), so a scale input comes back unchanged.
		data.m_ScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		data.m_BodyColor = new Color(1f, 0.8f, 0.6f, 1f);
		data.m_HatOffset = new Vector2(0f, 0.1f);
		data.m_MouthSprites = new Sprite[0];
		// One entry per value below None; None itself gets none.
		data.m_EmotionSound = new SoundList[(int)ExpressionType.None];
		for (int i = 0; i < data.m_EmotionSound.Length; i++)
		{
			data.m_EmotionSound[i] = new SoundList();
			// Neutral is silent, as the mouth goes back to it after every expression.
			if (i != (int)ExpressionType.Neutral)
				data.m_EmotionSound[i].m_Sounds.Add(AudioClip.Create(name + "_" + (ExpressionType)i, 44100, 1, 44100, false));
		}
		go.AddComponent<Character>().m_ParameterObject = data;
		// Activation runs last, after m_ParameterObject is set.
		go.SetActive(true);
		return go.GetComponent<Character>();
	}

	// A packed clothes item, its pivot at its bottom as a worn item drops to the wearer's feet. The packed look holds
	// the collider a touch finds; the item's own collider is the drop probe.
	public static GameObject BuildClothes(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Item(name, parent, localPosition);
		// With the 0.3 offset the 0.6 box spans y 0..0.6 from the pivot, matching the bottom
		// centre of zero set below.
		go.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.3f);
		go.GetComponent<BoxCollider2D>().enabled = false;
		go.GetComponent<ObjectBottom>().m_Center = Vector3.zero;
		GravityObject gravity = go.AddComponent<GravityObject>();
		gravity.m_ParameterObject = Gravity(ScriptableObject.CreateInstance<DataGravityObject>());
		ClothesSnapper snapper = go.AddComponent<ClothesSnapper>();
		GameObject packed = Part("ClothesPacked", go.transform, new Vector3(0f, 0.3f, 0f)).gameObject;
		packed.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		// A touch on the packed look is passed to both the gravity and the snapper components.
		packed.AddComponent<ChildCollider>().m_Parent = new InteractableObject[] { gravity, snapper };
		// The worn-look parts start hidden, and the packed look shows.
		Part("SuitParts", go.transform, new Vector3(0f, 0.3f, 0f)).gameObject.SetActive(false);
		return go;
	}

	public static T BuildMount<T>(string name, MountType type, Transform parent, Vector3 localPosition) where T : Mount
	{
		GameObject go = Item(name, parent, localPosition);
		// Any T deriving from AnimatingMount gets DataAnimatingMount; BuildBook's cast relies on
		// this.
		DataMount data = typeof(AnimatingMount).IsAssignableFrom(typeof(T)) ? ScriptableObject.CreateInstance<DataAnimatingMount>() : ScriptableObject.CreateInstance<DataMount>();
		data.m_Type = type;
		data.m_Position = new Vector3(0.1f, 0f, -0.5f);
		// Hats stay upright; every other mount is tilted -30 degrees.
		data.m_Rotation = new Vector3(0f, 0f, type == MountType.Hat ? 0f : -30f);
		T mount = go.AddComponent<T>();
		mount.m_ParameterObject = Gravity(data);
		return mount;
	}

	// The magic book makes its holder big: closed while carried, open with its glow while held.
	static void BuildBook(Transform room, Vector3 localPosition)
	{
		KnygaMount book = BuildMount<KnygaMount>("Book", MountType.LeftHand, room, localPosition);
		DataAnimatingMount data = (DataAnimatingMount)book.m_ParameterObject;
		data.m_AnimationStateName = "Book";
		data.m_EffectType = ParticleType.MagicDust;
		book.m_ScaleTarget = CharacterSize.Big;
		Part("Knyga_Closed", book.transform, Vector3.zero);
		// Only the closed look and its glow start visible; the open look and GlowOpen start
		// hidden.
		Part("Knyga_Open", book.transform, Vector3.zero).gameObject.SetActive(false);
		book.m_GlowClosedP = Make("GlowClosed", book.transform, Vector3.zero).AddComponent<ParticleSystem>();
		book.m_GlowOpenP = Make("GlowOpen", book.transform, Vector3.zero).AddComponent<ParticleSystem>();
		book.m_GlowOpenP.gameObject.SetActive(false);
		book.m_DustP = Make("Dust", book.transform, Vector3.zero).AddComponent<ParticleSystem>();
	}

	// One clothes item per body part; its sprites are named after it, its atlas cells are (index, 0) and (index, 1), and
	// the earlier items draw in front (the tunic over a shirt).
	static DataClothes Clothes(string name, ClothesType type, int index)
	{
		DataClothes c = ScriptableObject.CreateInstance<DataClothes>();
		c.name = c.m_ClothesName = name;
		c.m_BodyPart = type;
		// Priority falls with index: Tunic 4, Shirt 3, Trousers 2, Dress 1.
		c.m_TexturePriority = s_Clothes.Length - index;
		// Only Full items, here the Dress, use the narrow body.
		c.m_UseNarrowBody = type == ClothesType.Full;
		c.m_BodyParentPath = string.Empty;
		c.m_UpperBodySprite = Blank(name + "_Body");
		c.m_Arm1Sprite = Blank(name + "_Arm1");
		c.m_Arm2Sprite = Blank(name + "_Arm2");
		c.m_Arm3Sprite = Blank(name + "_Arm3");
		c.m_UpperBodyTextureID = new Vector2(index, 0f);
		c.m_LowerBodySprite = Blank(name + "_Lower");
		c.m_Leg1Sprite = Blank(name + "_Leg1");
		c.m_Leg2Sprite = Blank(name + "_Leg2");
		c.m_Leg3Sprite = Blank(name + "_Leg3");
		// Upper parts use row 0 and lower parts row 1: Trousers, index 2, get (2, 0) and (2, 1).
		c.m_LowerBodyTextureID = new Vector2(index, 1f);
		if (type == ClothesType.Full)
			c.m_SkirtTexture = new Texture2D(64, 64) { name = name + "_Skirt" };
		return c;
	}

	static GameObject Item(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<SpriteRenderer>().sprite = Blank(name);
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.3f, 0f);
		return go;
	}

	static T Gravity<T>(T data) where T : DataGravityObject
	{
		data.m_FallOnStart = true;
		data.m_Mask = (1 << (int)LayerManager.Layers.Ground) | (1 << (int)LayerManager.Layers.GroundTable);
		return data;
	}

	// A limb of three segments, "<Side>1 1/<Side>2 1/<Side>3 1", each with its clothes sprite and skin sprite; the
	// third skin sprite is the hand (arms) or the foot (legs). Returns the third segment.
	static Transform Limb(Transform parent, string side, string skin, Vector3 first, Vector3 next)
	{
		string sprite = side.StartsWith("Right") ? "RightSprite" : "LeftSprite";
		Transform t = parent;
		for (int i = 1; i <= 3; i++)
		{
			// For RightArm the segments are RightArm1 1, RightArm2 1 and RightArm3 1; the first
			// takes the first offset, and the second and third take the next one.
			t = Make(side + i + " 1", t, i == 1 ? first : next).transform;
			Part(sprite + i, t, new Vector3(0f, 0f, -0.01f));
			// The skin parts are Leg1, Leg2 and Leg3 on legs, and Arm1, Arm2 and Hand on arms.
			Part(skin == "Arm" && i == 3 ? "Hand" : skin + i, t, Vector3.zero);
		}
		return t;
	}

	static Transform Head(string name, Transform parent, string sprites)
	{
		Transform head = Make(name, parent, new Vector3(0f, 0.35f, 0f)).transform;
		Part("Head", head, new Vector3(0f, 0.2f, 0f), sprites + "_Head");
		Part("Mouth", head, new Vector3(0f, -0.05f, -0.02f), sprites + "_Mouth");
		Transform eyes = Make("Eyes", head, new Vector3(0f, 0.25f, -0.02f)).transform;
		foreach (string e in new[] { "EyesOpen", "EyesOpen2", "EyesClosed", "EyesClosed2" })
			Part(e, eyes, Vector3.zero, sprites + "_" + e);
		// Hair hangs under an extra Parts object, not directly under the head.
		Part("Hair", Make("Parts", head, Vector3.zero).transform, new Vector3(0f, 0.4f, 0f), sprites + "_Hair");
		return head;
	}

	static void Trigger<T>(string name, Transform parent, Vector3 localPosition, Vector2 size, MountType type) where T : CharacterTrigger
	{
		// Makes the trigger's own child object, then hands it to the overload below.
		Trigger<T>(Make(name, parent, localPosition).transform, size, type);
	}

	static void Trigger<T>(Transform t, Vector2 size, MountType type) where T : CharacterTrigger
	{
		BoxCollider2D collider = t.gameObject.AddComponent<BoxCollider2D>();
		collider.size = size;
		collider.isTrigger = true;
		// Each trigger accepts exactly the one MountType given here.
		t.gameObject.AddComponent<T>().m_AvailableTypes.Add(type);
	}

	// Layer 1 holds the idle the drag sway waits for, layer 3 the drag sway, layers 4 and 5 the hands that hold.
	static AnimatorController BodyController()
	{
		AnimatorController c = new AnimatorController();
		c.AddState("Idle", 1f, true, 0);
		// Idle is added twice, on layers 0 and 1; layer 2 gets no state.
		c.AddState("Idle", 1f, true, 1);
		c.AddState("Drag", 1f, true, 3);
		c.AddState("HoldRight", 1f, true, 4);
		c.AddState("HoldLeft", 1f, true, 5);
		return c;
	}

	// One mouth state per expression, named as the emotions play them.
	static AnimatorController MouthController()
	{
		AnimatorController c = new AnimatorController();
		// Runs from Neutral up to but not including None, the same upper bound that sizes
		// m_EmotionSound.
		for (ExpressionType e = ExpressionType.Neutral; e < ExpressionType.None; e++)
			c.AddState(e.ToString(), 1f, true);
		return c;
	}

	static AnimatorController EyesController()
	{
		AnimatorController c = new AnimatorController();
		c.AddState("Open", 4f, true);
		c.AddState("Closed", 1f, true);
		// The eyes close while the bool parameter Close is true and reopen once it is false; Open
		// loops for 4 seconds, Closed for 1.
		c.AddTransition("Open", "Closed").AddCondition(AnimatorController.ConditionMode.If, 0f, "Close");
		c.AddTransition("Closed", "Open").AddCondition(AnimatorController.ConditionMode.IfNot, 0f, "Close");
		return c;
	}

	static Transform Part(string name, Transform parent, Vector3 localPosition, string sprite = "Blank")
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
		return go.transform;
	}

	static Sprite Blank(string name)
	{
		// A 4x4 texture at 100 pixels per unit gives a sprite 0.04 units wide, pivoted at its
		// centre.
		Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 100f);
		s.name = name;
		return s;
	}

	/// <summary>
	/// Sets the local position after parenting, so a null parent leaves the object at that position
	/// in world space.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}
}
