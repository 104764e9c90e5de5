/*
 * Exercises dragging and snapping of room objects: a basket that spawns a registered apple, a bin
 * that destroys it, shelves and holders that take items into fixed places, a seat that makes a
 * character sit, and a holder that swaps its item for a new one. Each test loads room 0 through
 * Load, can add its own objects built by the helpers, and carries items with the touch helpers
 * from GameTest, then runs the engine so physics and animations settle. Drops aim below the target
 * by Lift because a carried item rides above the finger. Items that are refused or pulled out fall
 * back to the same resting height, read as a y of 1.25. Every test ends by checking that nothing
 * was logged as an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SnappingTests : GameTest
{
	[Fact]
	public void PressingTheBasketPutsANewRegisteredAppleInTheFingerAndTheBinDestroysIt()
	{
		Load();
		ObjectInstanceCreator basket = Find<ObjectInstanceCreator>("AppleBasket");
		Transform bin = Find<TrashCan>("TrashCan").transform;

		Touch(basket.transform.position, TouchPhase.Began);
		// The Began touch on the basket alone creates the apple; Single asserts that exactly one
		// pressed gravity object exists.
		GravityObject apple = Object.FindObjectsOfType<GravityObject>().Single(g => g.m_Pressed);
		Assert.Equal("Apple", apple.name);
		Assert.Equal((Vector2)basket.transform.position, (Vector2)apple.transform.position);
		int id = RegisterManager.GetRegisteredObjectID(apple.gameObject);
		// The apple takes the ID of the registered instance whose m_Parent is the basket, and
		// lookups by GameObject, by ID and by IDataLoader must all agree on it.
		Assert.Equal(RegisterManager.GetRegisteredInstances().Single(c => c.m_Parent == basket).m_ID, id);
		Assert.Same(apple.gameObject, RegisterManager.GetRegisteredObject(id));
		Assert.Equal(id, RegisterManager.GetRegisteredObjectID((IDataLoader)apple));

		Move(basket.transform.position, bin.position - Lift);
		// Carried to the bin minus Lift, the apple sits within 0.1 of the bin, which shows the
		// Lift offset has fully eased in.
		Assert.True(Vector2.Distance(bin.position, apple.transform.position) < 0.1f);
		Touch(bin.position - Lift, TouchPhase.Ended);
		Engine.Run(0.6f);
		// The trash sound is checked at 0.6 s while it still plays; the apple is gone by the 1 s
		// mark.
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip != null && s.clip.name == CastleSounds.Trash);
		Engine.Run(0.4f);

		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(apple == null);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void CupDroppedNearTheShelfSnapsIntoTheFreePlaceAndAPressPullsItOut()
	{
		Load();
		SnapperHolder shelf = Find<SnapperHolder>("Shelf");
		Snapper cup = Find<Snapper>("Cup");
		Transform floor = cup.transform.parent;

		// Dropped 0.3 right of the shelf's centre, the cup takes the second place and the first
		// stays null.
		Drop(cup, shelf.transform.position + new Vector3(0.3f, 0f, 0f));
		Engine.Run(0.5f);

		Assert.Same(shelf.transform, cup.transform.parent);
		Assert.Same(shelf, cup.m_Parent);
		Assert.Equal(new[] { null, cup }, shelf.m_SnappedObjects);
		Assert.Equal(new Vector3(0.5f, 0.25f, -1f), cup.transform.localPosition);
		Assert.False(cup.m_GravityObject.m_UseGravity);
		Assert.Contains(shelf.GetComponentsInChildren<AudioSource>(), s => s.clip != null && s.clip.name == CastleSounds.Snap);
		// GetState writes one int per place, -1 for an empty place and the snapped item's
		// registered ID otherwise, e.g. [-1, id] here.
		Assert.Equal("{\"m_IntListValue\":[-1," + RegisterManager.GetRegisteredObjectID(cup.gameObject) + "]}", shelf.GetState());

		Vector2 at = cup.transform.position;
		// The Began touch alone unsnaps the cup: its parent goes back to the floor, and with every
		// place empty GetState returns null rather than [-1,-1].
		Touch(at, TouchPhase.Began);
		Assert.Null(cup.m_Parent);
		Assert.Same(floor, cup.transform.parent);
		Assert.Null(shelf.GetState());
		Move(at, new Vector2(0f, 3f));
		Touch(new Vector2(0f, 3f), TouchPhase.Ended);
		Engine.Run(1f);

		Assert.Equal(new[] { null, (Snapper)null }, shelf.m_SnappedObjects);
		Assert.Equal(1.25f, cup.transform.position.y, 3);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void CharacterDroppedOnASeatSitsThereUntilDraggedOff()
	{
		CharacterStanding squire = null;
		SnapperHolderAnimation seat = null;
		Load(room =>
		{
			squire = Squire(room, new Vector3(2.4f, 3f, 0f));
			seat = Seat(room, new Vector3(1.5f, 6f, 0f));
		});
		// Saved so the test can check that the standing collider comes back after the character
		// leaves the seat.
		Vector2 standingSize = squire.m_Collider.size, standingOffset = squire.m_Collider.offset;

		// The grip 0.6 above the pivot hits the middle of the body collider that Squire builds.
		Drop(squire, seat.transform.position, new Vector3(0f, 0.6f, 0f));
		Engine.Run(1f);

		Assert.Same(seat.transform, squire.transform.parent);
		Assert.True(squire.m_Animator.GetBool("Sit"));
		// The seat's m_SnappedColliderSize (0, 0.4, 0.6, 0.8) shows up as offset (0, 0.4) and size
		// (0.6, 0.8).
		Assert.Equal(new Vector2(0.6f, 0.8f), squire.m_Collider.size);
		Assert.Equal(new Vector2(0f, 0.4f), squire.m_Collider.offset);
		// The smile comes from the seat's m_Emotion.
		Assert.Equal(ExpressionType.Smile, squire.m_Emotions.m_CurrentEmotion);

		// Pressed 0.4 above the pivot, the middle of the sitting collider.
		Vector2 at = squire.transform.position + new Vector3(0f, 0.4f, 0f);
		Touch(at, TouchPhase.Began);
		Move(at, new Vector2(0f, 2f));
		Touch(new Vector2(0f, 2f), TouchPhase.Ended);
		Engine.Run(1f);

		Assert.False(squire.m_Animator.GetBool("Sit"));
		Assert.Equal(standingSize, squire.m_Collider.size);
		Assert.Equal(standingOffset, squire.m_Collider.offset);
		Assert.Equal(new Snapper[] { null }, seat.m_SnappedObjects);
		Assert.Equal(1f, squire.transform.position.y, 3);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void HoldersRefuseAFullPlaceAForeignNameAndADropBeyondTheSnapDistance()
	{
		Snapper stone = null;
		SnapperHolder plate = null;
		Load(room =>
		{
			stone = Item("Stone", room, new Vector3(2.4f, 3.25f, 0f));
			plate = Holder<SnapperHolder>("Plate", room, new Vector3(0.5f, 6.5f, 0f), Item("Apple", room, new Vector3(0.5f, 6.5f, 0f)));
		});
		SnapperHolder shelf = Find<SnapperHolder>("Shelf");
		Snapper cup = Find<Snapper>("Cup");

		// The stone is not among the shelf's snap names, and the cup lands 1.15 from the centre,
		// too far to snap; both fall, and GetState stays null.
		Drop(stone, shelf.transform.position);
		Drop(cup, shelf.transform.position + new Vector3(1.15f, 0f, 0f));
		Engine.Run(1f);
		Assert.Null(shelf.GetState());
		Assert.Equal(1.25f, stone.transform.position.y, 3);
		Assert.Equal(1.25f, cup.transform.position.y, 3);

		Snapper apple = plate.GetFirstSnapped();
		// The plate's only place already holds the apple, and a plain SnapperHolder does not give
		// it up, so the cup falls.
		Drop(cup, plate.transform.position);
		Engine.Run(2f);
		Assert.Equal(new[] { apple }, plate.m_SnappedObjects);
		Assert.Null(cup.m_Parent);
		Assert.Equal(1.25f, cup.transform.position.y, 3);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	[Fact]
	public void ExchangeableHolderEjectsItsItemToTakeTheNewOne()
	{
		ExchangableSnepperHolder bag = null;
		// Like the plate test, but an ExchangableSnepperHolder lets go of the apple, which falls
		// with gravity back on.
		Load(room => bag = Holder<ExchangableSnepperHolder>("Bag", room, new Vector3(0.5f, 6.5f, 0f), Item("Apple", room, new Vector3(0.5f, 6.5f, 0f))));
		Snapper apple = bag.GetFirstSnapped();
		Snapper cup = Find<Snapper>("Cup");

		Drop(cup, bag.transform.position);
		Engine.Run(2f);

		Assert.Equal(new[] { cup }, bag.m_SnappedObjects);
		Assert.Same(bag.transform, cup.transform.parent);
		Assert.Null(apple.m_Parent);
		Assert.True(apple.m_GravityObject.m_UseGravity);
		Assert.Equal(1.25f, apple.transform.position.y, 3);
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	// The item rides this far above the finger once the pick offset has eased in.
	static readonly Vector3 Lift = new Vector3(0f, 0.6f, 0f);

	// The main scene's room and GUI, entered as the room list hands over to the game; what the jobs log is
	// checked from here on.
	void Load(Action<Transform> extra = null)
	{
		LoadRoom(0, extra);
		m_Errors.Clear();
	}

	// Presses the item at grip (from its pivot), carries it to `to` and lets go.
	static void Drop(Component item, Vector3 to, Vector3 grip = default)
	{
		// Aims Lift below to so that the item, riding Lift above the finger, ends at to; grip is
		// added to the pivot so the press lands on the item's collider.
		Drag(item.transform.position + grip, to - Lift);
	}

	static Snapper Item(string name, Transform room, Vector3 position)
	{
		// RoomSnapping.Item takes a position local to the room, so the world position is converted
		// first.
		return RoomSnapping.Item(name, room, room.InverseTransformPoint(position)).GetComponent<Snapper>();
	}

	// A one-place holder for cups and apples, filled at start with `content`.
	static T Holder<T>(string name, Transform room, Vector3 position, Snapper content) where T : SnapperHolder
	{
		GameObject go = Make(name, room, position);
		// The 1.5 by 1 trigger is the area a drop must land in; the single offset makes a single
		// place.
		BoxCollider2D area = go.AddComponent<BoxCollider2D>();
		area.size = new Vector2(1.5f, 1f);
		area.isTrigger = true;
		DataSnapperHolder data = ScriptableObject.CreateInstance<DataSnapperHolder>();
		data.m_CanOrder = false;
		data.m_Offsets = new List<Vector3> { new Vector3(0f, 0f, -1f) };
		data.m_SnapNames = new List<string> { "Cup", "Apple" };
		T holder = go.AddComponent<T>();
		holder.m_ParameterObject = data;
		// Filled directly, without a drop, so GetFirstSnapped returns content from the start.
		holder.m_SnappedObjects.Add(content);
		return holder;
	}

	static SnapperHolderAnimation Seat(Transform room, Vector3 position)
	{
		GameObject go = Make("Chair", room, position);
		BoxCollider2D area = go.AddComponent<BoxCollider2D>();
		area.size = new Vector2(1f, 1.5f);
		area.isTrigger = true;
		DataSnapperHolderAnimation data = ScriptableObject.CreateInstance<DataSnapperHolderAnimation>();
		data.m_CanOrder = false;
		data.m_Offsets = new List<Vector3> { new Vector3(0f, 0.2f, -1f) };
		data.m_SnapNames = new List<string> { "Squire" };
		data.m_StateName = new[] { "Sit" };
		// Packs the snapped collider's offset in the first two components and its size in the last
		// two, as the sitting test checks.
		data.m_SnappedColliderSize = new Vector4(0f, 0.4f, 0.6f, 0.8f);
		SnapperHolderAnimation seat = go.AddComponent<SnapperHolderAnimation>();
		seat.m_ParameterObject = data;
		// The expression the character shows while seated.
		seat.m_Emotion = ExpressionType.Smile;
		return seat;
	}

	// A standing character with the rig paths its classes look up (hands, leg and body triggers, eyes and
	// mouth animators) and a snapper, so seats take it.
	static CharacterStanding Squire(Transform room, Vector3 position)
	{
		GameObject squire = Make("Squire", room, position);
		const string spine = "Body1/Spine1/Spine2/Spine3/";
		foreach (string trigger in new[] { spine + "RightArm1 1/RightArm2 1/RightArm3 1", spine + "LeftArm1 1/LeftArm2 1/LeftArm3 1", "Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1", "Body1/BodyTrigger" })
			Path(squire.transform, trigger).gameObject.AddComponent<CharacterTrigger>();
		Path(squire.transform, spine + "Head 1/Eyes").gameObject.AddComponent<Animator>();
		Path(squire.transform, spine + "Head 1/Mouth").gameObject.AddComponent<Animator>();

		DataCharacter data = ScriptableObject.CreateInstance<DataCharacter>();
		// One bit per layer: Ground and GroundTable are set and all other layers are clear.
		data.m_Mask = (1 << (int)LayerManager.Layers.Ground) | (1 << (int)LayerManager.Layers.GroundTable);
		// One empty SoundList for each ExpressionType value, in enum order.
		data.m_EmotionSound = Enum.GetValues(typeof(ExpressionType)).Cast<ExpressionType>().Select(e => new SoundList()).ToArray();
		CharacterStanding character = squire.AddComponent<CharacterStanding>();
		character.m_ParameterObject = data;
		squire.AddComponent<Snapper>().m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
		squire.AddComponent<Animator>();
		BoxCollider2D body = squire.AddComponent<BoxCollider2D>();
		// A 0.6 by 1.2 body raised by 0.6, so its middle is 0.6 above the pivot, where the sitting
		// test grips.
		body.offset = new Vector2(0f, 0.6f);
		body.size = new Vector2(0.6f, 1.2f);
		squire.AddComponent<Rigidbody2D>();
		squire.AddComponent<ObjectBottom>();
		return character;
	}

	static Transform Path(Transform root, string path)
	{
		foreach (string name in path.Split('/'))
			root = root.Find(name) ?? Make(name, root, Vector3.zero).transform;
		return root;
	}

	// At a world position, unlike GameTest.Make.
	static new GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		// Parented without keeping the world position, then placed, so the object ends at the
		// given world position whatever the parent's transform.
		go.transform.SetParent(parent, false);
		go.transform.position = position;
		return go;
	}
}
