/*
 * Puts the knight of room 0 through touch and drag input and checks the state each interaction
 * leaves: moving into the selection panel and back, swaying while dragged, eating, changing
 * clothes, holding items on hand and head triggers, growing from the magic book, and a save reload
 * over held items. Each test loads the room through Load, optionally passing a callback that
 * builds extra items in it. It then drives input, advances simulated time with Engine.Run and
 * asserts, always ending with m_Errors empty. Items are dropped at a trigger's position minus
 * Lift, so that, riding Lift above the finger, they arrive over the trigger.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CharacterTests : GameTest
{
	[Fact]
	public void HudButtonOpensThePanelAndACharacterDraggedOutOfItLandsInTheRoomAtItsSize()
	{
		Character knight = Load();
		// The knight is made Big before anything else, so the panel scale checked below is derived
		// from the Big room scale.
		knight.m_Size = CharacterSize.Big;
		CharacterSelectionRefactor panel = CharacterSelectionRefactor.m_Instance;
		Assert.False(panel.gameObject.activeSelf);

		Assert.True(Program.Press("Selection/Button"));
		Engine.Run(1f);
		Assert.True(CharacterSelectionRefactor.IsOpened());
		Assert.Equal(2f, panel.transform.localPosition.y);
		Assert.Equal(3f, Camera.main.transform.position.y, 3);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "Gui_touch" && e.Parameters.ContainsKey("Gt_Game_character_select_button"));

		// Grabs the knight one unit above its pivot and drops it at (-1, -0.5), over the panel
		// opened above.
		Drag(knight.transform.position + Vector3.up, new Vector2(-1f, -0.5f));
		Engine.Run(1f);
		Assert.True(knight.m_InGUI);
		Assert.Same(panel.transform, knight.transform.parent);
		Assert.Equal(new[] { knight }, panel.m_CharactersInGUI);
		// 0.75 times the Big room scale of 1.35 gives 1.0125: inside the panel the character keeps
		// its size class, shrunk by 0.75.
		Assert.Equal(0.75f * 1.35f, knight.transform.localScale.x, 3);
		Assert.True(knight.m_Animator.GetBool("IdleStatic"));

		// Dropped at (1, 4), away from the panel, the knight leaves it and goes back to the
		// current floor at its full Big scale.
		Drag(knight.transform.position + new Vector3(0f, 0.7f, 0f), new Vector2(1f, 4f));
		Engine.Run(1f);
		Assert.False(knight.m_InGUI);
		Assert.Empty(panel.m_CharactersInGUI);
		Assert.True(knight.transform.IsChildOf(CameraControll.CallGetCurrentFloorObject().transform));
		Assert.Equal(new Vector3(1.35f, 1.35f, 0.05f), knight.transform.localScale);
		// In this room, characters and dropped clothes come to rest at world y 1 and loose mounts
		// at 1.3; the later tests check the same heights.
		Assert.Equal(1f, knight.transform.position.y, 3);
		Assert.False(knight.m_Animator.GetBool("IdleStatic"));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void DraggingACharacterSwaysItAndReleasingItReturnsItToIdle()
	{
		Character knight = Load();
		Animator animator = knight.m_Animator;
		// The grab point is one unit above the knight's pivot; the Vector3 converts to a Vector2
		// by dropping z.
		Vector2 at = knight.transform.position + Vector3.up;

		Touch(at, TouchPhase.Began);
		// Twenty moves step the finger right and up by 0.15 and 0.1 per step, ending (3, 2) from
		// the grab point.
		for (int i = 1; i <= 20; i++)
			Touch(at + new Vector2(0.15f * i, 0.1f * i), TouchPhase.Moved);
		// While the knight is held, layer 3 is fully weighted; rightward motion drives
		// DragPowerHorizontal below -0.3 (the opposite sign) and upward motion drives
		// DragPowerVertical above 0.2.
		Assert.Equal(1f, animator.GetLayerWeight(3));
		Assert.True(animator.GetFloat("DragPowerHorizontal") < -0.3f);
		Assert.True(animator.GetFloat("DragPowerVertical") > 0.2f);

		// Releasing at the last finger position drops layer 3 back to 0, and the knight falls to
		// rest within the second that follows.
		Touch(at + new Vector2(3f, 2f), TouchPhase.Ended);
		Engine.Run(1f);
		Assert.Equal(0f, animator.GetLayerWeight(3));
		Assert.Equal(1f, knight.transform.position.y, 3);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void EatingPlaysTheEatMouthAndSoundThenNeutralAfterTheClip()
	{
		GravityObject apple = null;
		// The callback builds the apple at (-6, 1.5, 0) in the room, the spot the other tests also
		// use for their extra items.
		Character knight = Load(room => apple = Food(room, new Vector3(-6f, 1.5f, 0f)));
		// Find walks the path one child level at a time; if any name fails to match, mouth is null
		// and the drag below throws.
		Transform mouth = knight.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth");

		Drag(apple.transform.position, mouth.position - Lift);
		Engine.Run(0.5f);
		// The eaten apple is destroyed, which Unity's overloaded == reports as null.
		Assert.True(apple == null);
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Eat"));
		Assert.Equal(ExpressionType.Eat, knight.m_Emotions.m_CurrentEmotion);
		AudioSource sound = knight.m_AudioSource.GetComponent<AudioSource>();
		Assert.Same(knight.transform, sound.transform.parent);
		Assert.Equal("Knight_Eat", sound.clip.name);
		Assert.True(sound.isPlaying);

		// 1.1 more seconds (1.6 in all) outlasts the eating clip, after which the mouth, the
		// emotion and the sound are all back at rest.
		Engine.Run(1.1f);
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Neutral"));
		Assert.Equal(ExpressionType.Neutral, knight.m_Emotions.m_CurrentEmotion);
		Assert.False(knight.IsPlayingSound());
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void ClothesDroppedOnACharacterDressItAndTheOldItemDropsPacked()
	{
		Character knight = Load();
		GameObject tunic = knight.m_LowerPart;
		ClothesSnapper shirt = Clothes("Shirt");
		Material body = knight.m_BodySkin.GetComponent<Renderer>().material;
		Assert.Equal("Tunic", tunic.name);
		Assert.False(tunic.activeSelf);

		// The shirt is grabbed 0.3 above its pivot and dropped one unit above the knight's pivot,
		// onto its body.
		Drag(shirt.transform.position + Vector3.up * 0.3f, knight.transform.position + new Vector3(0f, 1f, 0f));
		Engine.Run(1f);
		Assert.False(shirt.gameObject.activeSelf);
		Assert.Same(knight.m_UpperPart, shirt.gameObject);
		Assert.Equal(1, knight.m_ClothesUpperID);
		Assert.Equal("Shirt_Arm1", knight.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Shirt_Arm3", knight.m_ArmLeftSprite3.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Shirt_Body", knight.m_BodySprite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Tunic_Leg1", knight.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Same(ClothesManager.m_Instance.m_ClothesAtlass, body.GetTexture("_UpperTexture"));
		// The upper texture samples one 85 by 119 pixel cell of the 2048-pixel atlas: the scale is
		// one cell (about 0.0415 by 0.0581), and the offset starts 85 pixels from the left, one
		// cell down from the top, because v runs upward.
		Assert.Equal(new Vector2(85f / 2048f, 1f - 119f / 2048f), body.GetTextureOffset("_UpperTexture"));
		Assert.Equal(new Vector2(85f / 2048f, 119f / 2048f), body.GetTextureScale("_UpperTexture"));
		Assert.Same(ClothesManager.m_Instance.m_WideBodyTexture, body.GetTexture("_BodyTexture"));
		Assert.Equal(1f, body.GetFloat("_LowerInFront"));
		Assert.True(knight.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Smile"));
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == CastleSounds.Snap);

		// The tunic, hidden while worn, is released into the room in its packed form, with its
		// collider off and gravity on, and falls to y 1.
		Assert.True(tunic.activeSelf);
		Assert.True(tunic.transform.IsChildOf(CameraControll.CallGetCurrentFloorObject().transform));
		Assert.Equal(1f, tunic.transform.position.y, 3);
		Assert.True(tunic.transform.Find("ClothesPacked").gameObject.activeSelf);
		Assert.False(tunic.transform.Find("SuitParts").gameObject.activeSelf);
		Assert.False(tunic.GetComponent<Collider2D>().enabled);
		Assert.True(tunic.GetComponent<GravityObject>().m_UseGravity);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void MountDroppedOnAHandIsHeldAtItsDataPositionListedInTheStateAndAPressTakesItOff()
	{
		Character knight = Load();
		Mount sword = Find<Mount>("Sword");
		CharacterTrigger hand = knight.m_RightTrigger;

		Drag(sword.transform.position, hand.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Same(hand.transform, sword.transform.parent);
		Assert.Same(sword, hand.m_MountedObjects[MountType.RightHand]);
		// The held pose comes from the sword's data: local offset (0.1, 0, -0.5), a z rotation of
		// 330 degrees (that is, -30), and unit scale.
		Assert.Equal(new Vector3(0.1f, 0f, -0.5f), sword.transform.localPosition);
		Assert.Equal(330f, sword.transform.localEulerAngles.z, 3);
		Assert.Equal(Vector3.one, sword.transform.localScale);
		Assert.False(sword.m_UseGravity);
		Assert.Equal(1f, knight.m_Animator.GetLayerWeight(4));
		// The hand's saved state is a JSON list of the registered ids of the items it holds.
		Assert.Equal("{\"m_IntListValue\":[" + RegisterManager.GetRegisteredObjectID(sword.gameObject) + "]}", hand.GetState());

		Vector2 at = sword.transform.position;
		// A press alone unmounts: before the touch ends, the hand is already empty and the sword
		// is under the current floor.
		Touch(at, TouchPhase.Began);
		Assert.Empty(hand.m_MountedObjects);
		Assert.Same(CameraControll.CallGetCurrentFloorObject().transform, sword.transform.parent);
		Touch(at, TouchPhase.Ended);
		Engine.Run(1f);
		Assert.Equal("{\"m_IntListValue\":[]}", hand.GetState());
		Assert.Equal(1.3f, sword.transform.position.y, 3);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void ABodyItemHeldCloseRaisesOnlyTheEmptyHandsLayer()
	{
		AnimatingMount cape = null;
		Character knight = Load(room => cape = RoomCharacters.BuildMount<AnimatingMount>("Cape", MountType.Body, room, new Vector3(-6f, 1.5f, 0f)));
		// With the sword already in the right hand, layer 4 starts at 1 before the cape comes
		// near.
		Drag(Find<Mount>("Sword").transform.position, knight.m_RightTrigger.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Equal(1f, knight.m_Animator.GetLayerWeight(4));

		Vector2 at = cape.transform.position;
		// The cape is only begun and moved, never released, so it is still held over the body
		// trigger when the layers are read.
		Touch(at, TouchPhase.Began);
		Move(at, knight.m_BodyTrigger.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Equal(1f, knight.m_Animator.GetLayerWeight(4));
		Assert.Equal(0.5f, knight.m_Animator.GetLayerWeight(5));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AnItemForTheLeftHandDroppedOnTheRightHandGoesToTheLeftHand()
	{
		MountToOtherHand shield = null;
		Character knight = Load(room => shield = RoomCharacters.BuildMount<MountToOtherHand>("Shield", MountType.RightHand, room, new Vector3(-6f, 1.5f, 0f)));
		// Set to the left hand, with the Book animation state given through its data; the cast
		// throws unless that data is a DataAnimatingMount.
		shield.m_HandType = MountToOtherHand.HandType.Left;
		((DataAnimatingMount)shield.m_ParameterObject).m_AnimationStateName = "Book";

		Drag(shield.transform.position, knight.m_RightTrigger.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Same(knight.m_LeftTrigger.transform, shield.transform.parent);
		// The message joins every logged error, so a failure shows them.
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void TriggersRefuseOtherMountTypesAndAHatSitsAtTheCharactersHatOffset()
	{
		Character knight = Load();
		Mount hat = Find<Mount>("Hat");
		HatTrigger head = knight.GetComponentInChildren<HatTrigger>();
		((DataCharacter)knight.m_ParameterObject).m_HatOffset = new Vector2(0.2f, 0.3f);

		// The hat is refused by the right hand: nothing mounts, and it falls to the loose-mount
		// height of 1.3.
		Drag(hat.transform.position, knight.m_RightTrigger.transform.position - Lift);
		Engine.Run(1f);
		Assert.Empty(knight.m_RightTrigger.m_MountedObjects);
		Assert.False(hat.m_IsMounted);
		Assert.Equal(1.3f, hat.transform.position.y, 3);

		Drag(hat.transform.position, head.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Same(hat, head.m_MountedObjects[MountType.Hat]);
		// With the hat offset (0.2, 0.3) set above, the hat sits at local y 0.3 and x 0.3, and at
		// z -0.5 like the sword on the hand.
		Assert.Equal(new Vector3(0.3f, 0.3f, -0.5f), hat.transform.localPosition);
		Assert.Equal(Vector3.one, hat.transform.localScale);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AWorldLoadedOverATriggerHoldingTwoItemsPutsBothBack()
	{
		Mount glasses = null;
		Character knight = Load(room => glasses = RoomCharacters.BuildMount<Mount>("Glasses", MountType.Glasses, room, new Vector3(-6f, 1.5f, 0f)));
		Mount hat = Find<Mount>("Hat");
		HatTrigger head = knight.GetComponentInChildren<HatTrigger>();
		// Adding Glasses to the accepted types lets the head trigger hold a second item next to
		// the hat.
		head.m_AvailableTypes.Add(MountType.Glasses);
		Drag(hat.transform.position, head.transform.position - Lift);
		Drag(glasses.transform.position, head.transform.position - Lift);
		Engine.Run(0.5f);
		Assert.Equal(2, head.m_MountedObjects.Count);

		// A paired device's world (level sync) is loaded over the live one.
		SaveManager.LoadData(JsonUtility.ToJson(SaveManager.GetData()));
		// The reload must leave the same instances, not new ones, mounted on the same trigger.
		Assert.Same(hat, head.GetMountByType(MountType.Hat));
		Assert.Same(glasses, head.GetMountByType(MountType.Glasses));
		Assert.Same(head.transform, glasses.transform.parent);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void MagicBookGrowsItsHolderOnceAndABigHolderGetsMad()
	{
		Character knight = Load();
		KnygaMount book = Find<KnygaMount>("Book");
		Transform mouth = knight.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth");

		// The book is dropped on the left hand; after 0.2 s it is open, the Book animator flag is
		// set and the mouth talks.
		Drag(book.transform.position, knight.m_LeftTrigger.transform.position - Lift);
		Engine.Run(0.2f);
		Assert.True(book.transform.Find("Knyga_Open").gameObject.activeSelf);
		Assert.True(knight.m_Animator.GetBool("Book"));
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Talk"));
		// 1.5 s more (1.7 in all) makes the knight Big, and after a further 3.1 s (4.8 in all) its
		// scale reads 1.35.
		Engine.Run(1.5f);
		Assert.Equal(CharacterSize.Big, knight.m_Size);
		Engine.Run(3.1f);
		Assert.Equal(new Vector3(1.35f, 1.35f, 0.05f), knight.transform.localScale);
		// The book's world x scale stays 1 while its holder is at 1.35, so the growth does not
		// enlarge the book.
		Assert.Equal(1f, book.transform.lossyScale.x, 3);

		// Lifting the book and dropping it back on the same hand of an already Big knight does not
		// grow it again: the mouth turns Mad, and size and scale hold through 4 more seconds.
		Vector2 at = book.transform.position;
		Touch(at, TouchPhase.Began);
		Move(at, at + new Vector2(1f, 0f));
		Drag(at + new Vector2(1f, 0f), knight.m_LeftTrigger.transform.position - Lift, false);
		Engine.Run(0.5f);
		Assert.Same(book, knight.m_LeftTrigger.GetMountByType(MountType.LeftHand));
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Mad"));
		Engine.Run(4f);
		Assert.Equal(CharacterSize.Big, knight.m_Size);
		Assert.Equal(new Vector3(1.35f, 1.35f, 0.05f), knight.transform.localScale);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void FullBodyClothesTakeBothSlotsAndLowerClothesReplaceThem()
	{
		ClothesSnapper trousers = null;
		// The trousers are built at (-6, 1.5, 0) in the room, and the test keeps their
		// ClothesSnapper for the second drop.
		Character knight = Load(room => trousers = RoomCharacters.BuildClothes("Trousers", room, new Vector3(-6f, 1.5f, 0f)).GetComponent<ClothesSnapper>());
		GameObject tunic = knight.m_LowerPart;
		ClothesSnapper dress = Clothes("Dress");
		Material body = knight.m_BodySkin.GetComponent<Renderer>().material;

		Drag(dress.transform.position + Vector3.up * 0.3f, knight.transform.position + new Vector3(0f, 1f, 0f));
		Engine.Run(1f);
		// A full-body item fills the upper slot and empties the lower one, so the worn tunic is
		// dropped into the room as when the shirt was put on.
		Assert.True(knight.m_Clothes.m_HasFullBody);
		Assert.Same(dress.gameObject, knight.m_UpperPart);
		Assert.Null(knight.m_LowerPart);
		Assert.True(tunic.activeSelf);
		Assert.Equal("Dress_Arm1", knight.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Dress_Leg1", knight.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite.name);
		// The lower cell is three 85-pixel columns from the left and two 119-pixel rows down from
		// the top: (255/2048, 1 - 238/2048), about (0.1245, 0.8838).
		Assert.Equal(new Vector2(3 * 85f / 2048f, 1f - 2 * 119f / 2048f), body.GetTextureOffset("_LowerTexture"));
		Assert.Same(ClothesManager.m_Instance.m_NarrowBodyTexture, body.GetTexture("_BodyTexture"));
		Assert.True(knight.m_Skirt.gameObject.activeSelf);
		Assert.Equal("Dress_Skirt", knight.m_Skirt.GetComponent<Renderer>().material.mainTexture.name);

		// Lower clothes put over a full-body item take it off entirely: the upper slot empties
		// too, the arm sprites and the upper texture are cleared, and the dress is dropped packed.
		Drag(trousers.transform.position + Vector3.up * 0.3f, knight.transform.position + new Vector3(0f, 1f, 0f));
		Engine.Run(1f);
		Assert.False(knight.m_Clothes.m_HasFullBody);
		Assert.Same(trousers.gameObject, knight.m_LowerPart);
		Assert.Null(knight.m_UpperPart);
		Assert.True(dress.gameObject.activeSelf);
		Assert.True(dress.transform.Find("ClothesPacked").gameObject.activeSelf);
		Assert.Equal(2, knight.m_ClothesLowerID);
		Assert.Null(knight.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite);
		Assert.Null(body.GetTexture("_UpperTexture"));
		Assert.Equal("Trousers_Leg1", knight.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(knight.m_Skirt.gameObject.activeSelf);
		Assert.Empty(m_Errors);
	}

	// An item rides this far above the finger once the pick offset has eased in.
	static readonly Vector3 Lift = new Vector3(0f, 0.6f, 0f);

	// The main scene (its room holds the character), entered as the room list hands over to the game.
	static Character Load(Action<Transform> extra = null)
	{
		// When extra is given, it receives the room's transform, so the tests build their items
		// under it.
		LoadRoom(0, extra);
		return Find<Character>("Knight");
	}

	static ClothesSnapper Clothes(string name)
	{
		// Single throws unless exactly one ClothesSnapper has the name and is not parented to a
		// Character, which picks the loose item over a worn one; every snapper with that name must
		// have a parent, or the lookup throws.
		return Object.FindObjectsOfType<ClothesSnapper>().Single(c => c.name == name && c.transform.parent.GetComponent<Character>() == null);
	}

	static GravityObject Food(Transform room, Vector3 position)
	{
		GameObject apple = new GameObject("Apple");
		apple.tag = "Food";
		// worldPositionStays is false, so the localPosition set next is taken relative to the room
		// as given.
		apple.transform.SetParent(room, false);
		apple.transform.localPosition = position;
		apple.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		apple.AddComponent<Rigidbody2D>();
		// A center of (0, -0.3) is the bottom edge of the 0.6-high box collider, half its height
		// below the pivot.
		apple.AddComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.3f, 0f);
		apple.AddComponent<FoodColor>().m_Color = Color.red;
		DataGravityObject data = ScriptableObject.CreateInstance<DataGravityObject>();
		data.m_FallOnStart = true;
		GravityObject food = apple.AddComponent<GravityObject>();
		food.m_ParameterObject = data;
		return food;
	}
}
