// Issue 12: gates, doors, drawers and chests, tap gadgets and critters, and the ship (jobs J23 to J25).
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each gadget from components in code inside the main scene, drives it with touches, and
/// checks animator states, tween end points, sounds, saved state strings and analytics events.
/// Every test ends with NoErrors.
/// </summary>
public class GadgetTests : GameTest
{
	// J23

	[Fact]
	public void HoldingTheCastleGateRaisesItAndItsStateStringRestoresIt()
	{
		CastleGate gate = null, other = null;
		// The second gate exists only to receive the first gate's saved state.
		LoadGame(() => { gate = Gate("CastleGate", new Vector3(-3f, 7f, -30f)); other = Gate("CastleGate2", new Vector3(3f, 7f, -30f)); });

		Touch(gate.transform.position, TouchPhase.Began);
		// With m_AnimationSpeed at 0.5, a one-second hold raises the gate's offset to about 0.5.
		Stay(gate.transform.position, 1f);
		Assert.InRange(gate.m_Values.m_Offset, 0.45f, 0.55f);
		Assert.Contains(gate.GetComponentsInChildren<AudioSource>(), a => a.clip.name == CastleSounds.GateLoop && a.isPlaying);
		// Another 1.5 s would reach 1.25 without a limit. The gate stops at the top, where its
		// clip sits at 0.999.
		Stay(gate.transform.position, 1.5f);
		Touch(gate.transform.position, TouchPhase.Ended);

		AnimatorStateInfo raised = gate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		Assert.True(raised.IsName("GateUp"));
		Assert.Equal(0.999f, raised.normalizedTime, 3);
		// At the top the direction flips to -1, so the next hold lowers the gate.
		Assert.Equal(-1, gate.m_Values.m_Dir);
		Assert.Empty(gate.GetComponentsInChildren<AudioSource>());

		// The state string carries both the offset and the direction across to the other gate.
		other.ApplyState(gate.GetState());
		Assert.Equal(0.999f, other.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
		Touch(other.transform.position, TouchPhase.Began);
		Stay(other.transform.position, 0.75f);
		Touch(other.transform.position, TouchPhase.Ended);
		// Starting at 0.999 and falling at 0.5 a second for 0.75 s gives 0.999 - 0.375 ≈ 0.62,
		// inside the 0.6 to 0.65 range.
		Assert.InRange(other.m_Values.m_Offset, 0.6f, 0.65f);
		NoErrors();
	}

	[Fact]
	public void KeySnappedIntoTheLockOpensTheStoneDoors()
	{
		Spyna spyna = null;
		GameObject key = null;
		LoadGame(() => { spyna = Lock(new Vector3(3f, 7f, -30f)); key = Key(new Vector3(-2f, 7.5f, -30f)); });

		// Releases the key over the lock's trigger, whose holder accepts a snapper named Key.
		Drag(key.transform.position, spyna.transform.position);
		// 2.5 s leaves time for the doors to slide and for the right door's tween to finish
		// through DoorDone.
		Engine.Run(2.5f);

		Assert.Same(spyna.transform, key.transform.parent);
		Assert.True(key.GetComponent<Collider2D>().enabled);
		Assert.False(spyna.m_DoorClosed);
		// Each door slides from x of ±1 to twice that, so ±2 is the end of its tween.
		Near(new Vector3(-2f, 0f, 0f), spyna.m_DoorLeft.transform.localPosition);
		Near(new Vector3(2f, 0f, 0f), spyna.m_DoorRight.transform.localPosition);
		Assert.True(spyna.m_GroundCollider.enabled && spyna.m_TableCollider.enabled && spyna.m_TableCollider2.enabled && spyna.m_Candle1.enabled);
		// Scans every audio source in the scene. The null check skips sources that have no clip.
		Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == CastleSounds.GateLoop);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Locked_doors_open"));
		NoErrors();
	}

	[Fact]
	public void APressDuringTheClosetsTrailOffStillGetsTheWholeTrailOffOnRelease()
	{
		ScrollWepCloset arrow = null;
		LoadGame(() => arrow = ClosetArrow(new Vector3(0f, 7f, -30f)));
		FloatVariable factor = arrow.m_Closet.m_Factor;

		Touch(arrow.transform.position, TouchPhase.Began);
		Stay(arrow.transform.position, 0.5f);
		Touch(arrow.transform.position, TouchPhase.Ended);
		// The factor at the moment of release. The rise over the next 0.5 s is the full trail-off
		// after a clean press.
		float released = factor.m_FloatValue;
		Engine.Run(0.5f);
		float whole = factor.m_FloatValue - released;

		Touch(arrow.transform.position, TouchPhase.Began);
		Stay(arrow.transform.position, 0.3f);
		Touch(arrow.transform.position, TouchPhase.Ended);
		Engine.Run(0.1f);
		// This second press comes 0.1 s after release, while the first trail-off is still running.
		Touch(arrow.transform.position, TouchPhase.Began);
		Stay(arrow.transform.position, 0.3f);
		Touch(arrow.transform.position, TouchPhase.Ended);
		released = factor.m_FloatValue;
		Engine.Run(0.5f);

		// Guards against both trail-offs being zero, which would make the next comparison pass
		// trivially.
		Assert.True(whole > 0.04f);
		// The trail-off after the interrupted press matches the clean one to three decimals.
		Assert.Equal(whole, factor.m_FloatValue - released, 3);
		NoErrors();
	}

	// J24

	[Fact]
	public void TapOpensTheClockOnDeviceTimeAndADroppedEggHatchesOnTheHen()
	{
		ClockClick clock = null;
		HatchingHen hen = null;
		GameObject egg = null;
		LoadGame(() =>
		{
			clock = Clock(new Vector3(-5f, 7.5f, -30f));
			hen = Hen(new Vector3(-1f, 7.5f, -30f));
			egg = Egg(new Vector3(2.5f, 8f, -30f), Creature(new Vector3(7f, 9f, -30f)));
		});

		// Device time is read before and after, so Shows accepts either value if the hour or
		// minute changes meanwhile.
		DateTime before = DateTime.Now;
		// The tap hits the Face child, which sits 0.6 units above the clock's origin.
		Touch(clock.transform.position + new Vector3(0f, 0.6f, 0f), TouchPhase.Began);
		Assert.True(clock.m_Face.GetCurrentAnimatorStateInfo(0).IsName("Spin"));
		Assert.Contains(clock.GetComponentsInChildren<AudioSource>(), a => a.clip.name == CastleSounds.Floor3.ClockDingDong);
		Touch(clock.transform.position + new Vector3(0f, 0.6f, 0f), TouchPhase.Ended);
		Engine.Run(2f);
		DateTime after = DateTime.Now;
		// The hinge tweens end at 100 and -100 degrees about y.
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 100f, 0f), clock.m_RightDoorTween.transform.localRotation) < 0.1f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, -100f, 0f), clock.m_LeftDoorTween.transform.localRotation) < 0.1f);
		Assert.Equal("{\"m_BoolValue\":true}", clock.GetState());
		// The hour hand turns -30 degrees an hour and the minute hand -6 a minute, so 3:15 puts
		// both hands at -90. Hour 15 gives -450, which is the same rotation as -90 for
		// Quaternion.Angle.
		Assert.True(Shows(clock.m_Arrows.m_hours, -30f, before.Hour, after.Hour));
		Assert.True(Shows(clock.m_Arrows.m_minutes, -6f, before.Minute, after.Minute));

		Drag(egg.transform.position, hen.transform.position);
		// 3.5 s covers the hen's hatch state and the roll clip, whose end event calls HatchEgg.
		Engine.Run(3.5f);

		// Single proves exactly one creature exists; the inactive template is not found.
		EggCreature hatched = Object.FindObjectsOfType<EggCreature>().Single();
		Assert.Equal("Dragon", hatched.name);
		Assert.True(hatched.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Laugh"));
		Assert.True(egg == null);
		// The hint bubble now shows the cracked blue egg, which started hidden.
		Assert.True(hen.transform.Find("EggsHintBubble/Eggs/EggBluecracked").gameObject.activeSelf);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Egg_result_Dragon"));
		NoErrors();
	}

	// J25

	[Fact]
	public void ShipDraggedAwayOpensTheMapAndSailsInOnReturn()
	{
		ShipMoving ship = null;
		LoadGame(() =>
		{
			ship = Ship(new Vector3(4f, 7f, -30f));
			// Points the island map's ship animator at this ship, so pressing an island triggers
			// SailIn here.
			Object.FindObjectOfType<IslandSelection>().m_ShipAnimator = ship.GetComponent<Animator>();
		});
		Transform gui = GameHUD.CallGetGUI().transform;
		Vector3 start = ship.transform.position;

		// Drags the ship 1.5 units to the left.
		Drag(start, start - new Vector3(1.5f, 0f, 0f));
		// Dragging the ship away clears the state of both its anchor toggle and its sail toggle.
		Assert.False(ship.m_Anchior.m_State);
		Assert.False(ship.m_Sail.m_State);
		Engine.Run(4f);
		Assert.False(GameHUD.m_IsInGame);
		Assert.True(gui.Find("Map").gameObject.activeSelf);
		Assert.False(gui.Find("MapButton").gameObject.activeSelf);
		Engine.Run(1.5f);
		// After 5.5 s in total, the ship is back exactly where it started.
		Assert.Equal(start, ship.transform.position);

		// Asserted true, so a button that cannot be pressed fails the test here.
		Assert.True(Program.Press("Map/MapParent/Island0"));
		Engine.Run(1f);
		Assert.True(GameHUD.m_IsInGame);
		Assert.False(gui.Find("Map").gameObject.activeSelf);
		Assert.True(gui.Find("MapButton").gameObject.activeSelf);
		Assert.True(ship.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SailIn"));
		NoErrors();
	}

	// Rules

	[Fact]
	public void DrawerChestAndTorchRestoreTheirSavedState()
	{
		BedsideTable drawer = null, drawer2 = null;
		ChestState chest = null, chest2 = null;
		Torch torch = null, torch2 = null;
		LoadGame(() =>
		{
			drawer = Drawer("Drawer", new Vector3(-5f, 7f, -30f));
			drawer2 = Drawer("Drawer2", new Vector3(-5f, 9f, -30f));
			chest = Chest("Chest", new Vector3(-1f, 7f, -30f));
			chest2 = Chest("Chest2", new Vector3(-1f, 9f, -30f));
			torch = MakeTorch("Torch", new Vector3(3f, 7f, -30f));
			torch2 = MakeTorch("Torch2", new Vector3(3f, 9f, -30f));
		});
		Tap(drawer.transform.position);
		Tap(chest.transform.position);
		Tap(torch.transform.position);
		// Each gadget is tapped once, then given half a second to finish its tween or animation.
		Engine.Run(0.5f);

		// Drawer2's tween has its own end points, 9 units up, so the copied state moves it to its
		// own to position.
		drawer2.ApplyState(drawer.GetState());
		Near(drawer2.GetComponent<TweenLocalPosition>().to, drawer2.transform.localPosition);
		Assert.True(drawer2.m_ComponentsToToggle[0].activeSelf);
		Tap(drawer2.transform.position);
		Engine.Run(0.5f);
		Near(drawer2.GetComponent<TweenLocalPosition>().from, drawer2.transform.localPosition);
		Assert.False(drawer2.m_ComponentsToToggle[0].activeSelf);

		chest2.ApplyState(chest.GetState());
		// One frame lets the animator enter the state that was set.
		Engine.Step();
		Animator lid = chest2.transform.parent.GetComponent<Animator>();
		Assert.True(chest2.m_IsOpen);
		Assert.True(lid.GetBool("Open"));
		Assert.True(lid.GetCurrentAnimatorStateInfo(0).IsName("Open"));
		// normalizedTime of 1 or more means the lid jumps to the end of Open instead of playing it
		// again.
		Assert.True(lid.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
		Tap(chest2.transform.position);
		Assert.False(chest2.m_IsOpen);
		Assert.True(lid.GetCurrentAnimatorStateInfo(0).IsName("Close"));

		torch2.ApplyState(torch.GetState());
		Assert.True(torch2.m_Flaming);
		Assert.True(torch2.transform.Find("Flames").GetComponent<ParticleSystem>().emission.enabled);
		Assert.Contains(torch2.GetComponentsInChildren<AudioSource>(), a => a.clip.name == CastleSounds.TorchBurn && a.loop);
		NoErrors();
	}

	[Fact]
	public void BatTappedOutOfItsHoleHidesWhenDroppedOnAHole()
	{
		HidingBat bats = null;
		LoadGame(() => bats = Bats(new Vector3(0f, 7.5f, -30f)));
		// After 3.2 s one hole blinks, and only its collider is enabled, which Single checks.
		Engine.Run(3.2f);
		GameObject blinking = bats.m_Nisos.Single(h => h.GetComponent<Collider2D>().enabled);
		GameObject other = bats.m_Nisos.Single(h => h != blinking);
		Assert.True(blinking.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Blink"));

		Touch(blinking.transform.position, TouchPhase.Began);
		// Holding the blinking hole for 0.3 s brings the bat out at full scale.
		Stay(blinking.transform.position, 0.3f);
		Assert.False(bats.m_BatIsHome);
		Assert.Equal(Vector3.one, bats.m_Bat.transform.localScale);
		// Passing false continues the touch already down instead of starting a new press.
		Drag(blinking.transform.position, other.transform.position, false);
		Engine.Run(1f);

		Assert.True(bats.m_BatIsHome);
		Assert.False(bats.m_Bat.activeSelf);
		Near(other.transform.position, bats.m_Bat.transform.position);
		// Once the bat is home, every hole's collider is off.
		Assert.All(bats.m_Nisos, h => Assert.False(h.GetComponent<Collider2D>().enabled));
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Bat_revealed"));
		NoErrors();
	}

	[Fact]
	public void ToiletLidRefusesToCloseWhileACharacterSits()
	{
		Toilet toilet = null;
		Character knight = null;
		LoadGame(() =>
		{
			toilet = MakeToilet(new Vector3(3f, 6f, -30f));
			// The room's character can sit: it snaps into seats.
			knight = Object.FindObjectsOfType<Character>().Single(c => c.name == "Knight");
			knight.gameObject.AddComponent<Snapper>().m_ParameterObject = Data<DataSnapper>();
		});
		Animator animator = toilet.transform.parent.GetComponent<Animator>();
		Collider2D[] colliders = toilet.GetComponents<Collider2D>();
		// The tap point is 0.2 units below the lid's origin.
		Vector3 lid = toilet.transform.position - new Vector3(0f, 0.2f, 0f);
		Tap(lid);
		Assert.True(toilet.m_isOpen.m_BoolValue);
		Assert.True(animator.GetBool("Open"));
		// Opening swaps the colliders: the first, closed-size one goes off and the second,
		// open-size one comes on.
		Assert.True(!colliders[0].enabled && colliders[1].enabled);

		// Grabs the knight 1 unit above his origin and drops him on the lid. The seat accepts the
		// Character tag within 3 units.
		Drag(knight.transform.position + new Vector3(0f, 1f, 0f), lid);
		Engine.Run(0.5f);
		Assert.Same(knight.GetComponent<Snapper>(), toilet.GetComponent<SnapperHolderAnimation>().m_SnappedObjects[0]);
		// This tap is refused: the knight stays snapped, and the lid and colliders stay as they
		// were.
		Tap(lid);
		Assert.Same(knight.GetComponent<Snapper>(), toilet.GetComponent<SnapperHolderAnimation>().m_SnappedObjects[0]);
		Assert.True(toilet.m_isOpen.m_BoolValue);
		Assert.True(animator.GetBool("Open"));
		Assert.True(!colliders[0].enabled && colliders[1].enabled);
		NoErrors();
	}

	[Fact]
	public void DrawerAndClockReopenedAfterAClosingStayOpen()
	{
		Drawer drawer = null;
		ClockClick clock = null;
		LoadGame(() => { drawer = SlideDrawer(new Vector3(3f, 7f, -30f)); clock = Clock(new Vector3(-5f, 7.5f, -30f)); });
		// The drawer is opened, then tapped shut and open again before it has closed.
		Tap(drawer.transform.position);
		Engine.Run(0.5f);
		// The closing tap, made 0.1 s before the 0.3 s tween can finish.
		Tap(drawer.transform.position);
		Engine.Run(0.1f);
		Tap(drawer.transform.position);
		Engine.Run(0.5f);
		Assert.True(drawer.m_IsOpened);
		// An active HoldParent shows the drawer counts itself open.
		Assert.True(drawer.transform.Find("HoldParent").gameObject.activeSelf);

		// The fairy is put into the open clock, the doors are shut on her, and opening them again flies her out.
		GameObject fairy = clock.m_Fairy.gameObject;
		Vector3 face = clock.transform.position + new Vector3(0f, 0.6f, 0f);
		Tap(face);
		// Two seconds lets the doors swing fully open before the fairy is dropped in.
		Engine.Run(2f);
		// FairySH accepts the snapper named Fairy.
		Drag(fairy.transform.position, clock.m_FairySH.transform.position);
		Engine.Run(0.5f);
		Assert.Same(clock.m_Fairy, clock.m_FairySH.GetFirstSnapped());
		Tap(face);
		Engine.Run(2f);
		Tap(face);
		// Three seconds covers the doors opening and the fairy's position and scale tweens.
		Engine.Run(3f);
		Assert.Equal("{\"m_BoolValue\":true}", clock.GetState());
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 100f, 0f), clock.m_RightDoorTween.transform.localRotation) < 0.1f);
		// The fairy ends at FairyOut, 2 units below the clock.
		Near(clock.m_FairyOutPoint.position, fairy.transform.position);
		NoErrors();
	}

	// The host's whole scene with a test's objects, entered through the menus as a player does: Play, island, room.
	static void LoadGame(Action build)
	{
		// Registers the host's scenes. BuildMain runs before build, so the test's objects join the
		// finished main scene and can look up its objects, as the ship test does with
		// IslandSelection.
		Scenes.Register();
		Engine.AddScene("Gadgets", () =>
		{
			Scenes.BuildMain();
			build();
		});
		Engine.LoadScene("Gadgets");
		// Half a second lets the main scene start before the menus are walked.
		Engine.Run(0.5f);
		EnterRoom("Floor1 Outside");
	}

	static void Stay(Vector3 world, float seconds)
	{
		// Rounding keeps counts exact: 0.05 s gives 3 touches and 0.3 s gives 18.
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) Touch(world, TouchPhase.Stationary);
	}

	// Moves the finger from one point to another over half a second, rests there a moment and lifts.
	static void Drag(Vector3 from, Vector3 to, bool press = true)
	{
		if (press) Touch(from, TouchPhase.Began);
		// Thirty moved frames at sixty a second take half a second, ending exactly at to.
		for (int i = 1; i <= 30; i++) Touch(Vector3.Lerp(from, to, i / 30f), TouchPhase.Moved);
		Stay(to, 0.05f);
		Touch(to, TouchPhase.Ended);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Positions must agree within 0.001 units. The message shows both vectors on failure.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " expected, got " + actual);
	}

	static bool Shows(Transform hand, float degreesPerUnit, params int[] values)
	{
		// True if the hand's z rotation matches any value times degreesPerUnit to within half a
		// degree.
		return values.Any(v => Quaternion.Angle(Quaternion.Euler(0f, 0f, v * degreesPerUnit), hand.localRotation) < 0.5f);
	}

	// Objects

	static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector2 size, bool trigger = false)
	{
		GameObject go = Make(name, parent, localPosition);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		// Trigger colliders are used for drop zones such as locks, holes and snap holders.
		box.isTrigger = trigger;
		return go;
	}

	// A small draggable body: collider, rigidbody and bottom line.
	static GameObject Item(string name, Vector3 position)
	{
		GameObject go = Box(name, null, position, new Vector2(0.5f, 0.5f));
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<ObjectBottom>();
		return go;
	}

	// Parameters that keep the object's depth and, for dragged ones, hold it right under the finger.
	static T Data<T>() where T : DataObject
	{
		T data = ScriptableObject.CreateInstance<T>();
		data.m_CanOrder = false;
		// Only moving-object parameters have a pick offset; other types skip this step.
		if (data is DataMovingObject) (data as DataMovingObject).m_PickOffset = Vector3.zero;
		return data;
	}

	static DataSnapperHolder Holder(params string[] names)
	{
		DataSnapperHolder data = Data<DataSnapperHolder>();
		// A single zero offset places a snapped object at the holder's origin. Only the listed
		// names are accepted.
		data.m_Offsets.Add(Vector3.zero);
		data.m_SnapNames.AddRange(names);
		data.m_TransitionSpeed = 0.2f;
		return data;
	}

	// Each state lasts a second; the first is the default one.
	static AnimatorController Controller(GameObject go, params string[] states)
	{
		AnimatorController controller = new AnimatorController();
		foreach (string state in states) controller.AddState(state, 1f);
		go.AddComponent<Animator>().runtimeController = controller;
		return controller;
	}

	static void OnTrigger(AnimatorController controller, string from, string to, string parameter)
	{
		// Adds a transition that fires when the named parameter is set. The 0 threshold plays no
		// part here.
		controller.AddTransition(from, to).AddCondition(AnimatorController.ConditionMode.If, 0f, parameter);
	}

	// The wardrobe slides 0.2 of its width a second while its arrow is held, between factors 0 and 2.
	static ScrollWepCloset ClosetArrow(Vector3 position)
	{
		GameObject wardrobe = Make("Closet", null, position + new Vector3(0f, 2f, 0f));
		Closet closet = wardrobe.AddComponent<Closet>();
		closet.m_ParameterObject = Data<DataObject>();
		// Edges at x of -1 and 1 make the wardrobe 2 units wide.
		closet.m_LeftEdge = Make("LeftEdge", wardrobe.transform, new Vector3(-1f, 0f, 0f)).transform;
		closet.m_RightEdge = Make("RightEdge", wardrobe.transform, new Vector3(1f, 0f, 0f)).transform;
		Make("BG", wardrobe.transform, Vector3.zero);
		closet.m_MaxFactor = 2f;
		GameObject go = Box("Arrow", null, position, new Vector2(0.6f, 0.6f));
		go.AddComponent<SVGImporter.SVGRenderer>();
		ScrollWepCloset arrow = go.AddComponent<ScrollWepCloset>();
		arrow.m_ParameterObject = Data<DataObject>();
		arrow.m_Closet = closet;
		// The arrow's direction and rate: a positive 0.2.
		arrow.m_Dir = 0.2f;
		return arrow;
	}

	static CastleGate Gate(string name, Vector3 position)
	{
		GameObject go = Box(name, null, position, new Vector2(2f, 2f));
		Controller(go, "GateUp");
		// The hold scrubs the gate's clip; it does not play by itself.
		go.GetComponent<Animator>().speed = 0f;
		CastleGate gate = go.AddComponent<CastleGate>();
		gate.m_ParameterObject = Data<DataObject>();
		gate.m_AnimationSpeed = ScriptableObject.CreateInstance<DataFloatField>();
		// This 0.5 a second is the rate the gate test's expected offsets are based on.
		gate.m_AnimationSpeed.m_Float = 0.5f;
		gate.m_AnimationStateName = ScriptableObject.CreateInstance<DataStringField>();
		gate.m_AnimationStateName.m_String = "GateUp";
		gate.m_AnimationLoopSound = new SoundType(CastleSounds.GateLoop);
		gate.m_AnimationEndSound = new SoundType(CastleSounds.GateClose);
		return gate;
	}

	static Spyna Lock(Vector3 position)
	{
		GameObject go = Box("Spyna", null, position, new Vector2(1f, 1f), true);
		Spyna spyna = go.AddComponent<Spyna>();
		spyna.m_ParameterObject = Holder("Key");
		spyna.m_DoorLeft = SlidingDoor("DoorLeft", go.transform, -1f);
		spyna.m_DoorRight = SlidingDoor("DoorRight", go.transform, 1f);
		// The door tween's end event finishes the motion, as set on the scene's tween.
		spyna.m_DoorRight.GetComponent<TweenLocalPosition>().onFinished = spyna.DoorDone;
		spyna.m_GroundParticles = Make("GroundParticles", go.transform, Vector3.zero);
		Make("Smoke", spyna.m_GroundParticles.transform, Vector3.zero).AddComponent<ParticleSystem>();
		spyna.m_GroundParticles.AddComponent<TweenScale>().enabled = false;
		spyna.m_TopParticles = Make("TopParticles", go.transform, Vector3.zero);
		spyna.m_TopParticles.AddComponent<ParticleSystem>();
		// These four colliders are enabled by the lock once the doors open, as the key test
		// asserts.
		spyna.m_GroundCollider = Behind("Ground", go.transform);
		spyna.m_TableCollider = Behind("Table", go.transform);
		spyna.m_TableCollider2 = Behind("Table2", go.transform);
		spyna.m_Candle1 = Behind("Candle", go.transform);
		return spyna;
	}

	static GameObject SlidingDoor(string name, Transform parent, float x)
	{
		GameObject door = Make(name, parent, new Vector3(x, 0f, 0f));
		TweenLocalPosition slide = door.AddComponent<TweenLocalPosition>();
		slide.from = door.transform.localPosition;
		// to is twice from, so the door at -1 slides to -2 and the door at 1 slides to 2.
		slide.to = new Vector3(2f * x, 0f, 0f);
		slide.enabled = false;
		return door;
	}

	// A collider behind the doors, off while they are closed.
	static Collider2D Behind(string name, Transform parent)
	{
		// Placed at z 5, behind the doors.
		BoxCollider2D box = Make(name, parent, new Vector3(0f, 0f, 5f)).AddComponent<BoxCollider2D>();
		box.enabled = false;
		return box;
	}

	static GameObject Key(Vector3 position)
	{
		GameObject key = Item("Key", position);
		// Gravity and a snapper let the key be carried, dropped and snapped into the lock's
		// holder.
		key.AddComponent<GravityObject>().m_ParameterObject = Data<DataGravityObject>();
		key.AddComponent<Snapper>().m_ParameterObject = Data<DataSnapper>();
		return key;
	}

	static ClockClick Clock(Vector3 position)
	{
		GameObject go = Box("Clock", null, position, new Vector2(1.5f, 2.5f));
		ClockClick clock = go.AddComponent<ClockClick>();
		clock.m_ParameterObject = Data<DataObject>();
		// Face sits at the same 0.6 offset the clock taps use.
		GameObject face = Make("Face", go.transform, new Vector3(0f, 0.6f, 0f));
		AnimatorController spin = Controller(face, "Idle", "Spin");
		// Spin fires from Idle on the Spin parameter, and the next transition leads back to Idle.
		OnTrigger(spin, "Idle", "Spin", "Spin");
		spin.AddTransition("Spin", "Idle", 1f);
		clock.m_Face = face.GetComponent<Animator>();
		ClockTime arrows = Make("Arrows", face.transform, Vector3.zero).AddComponent<ClockTime>();
		arrows.m_hours = Make("Hours", arrows.transform, Vector3.zero).transform;
		arrows.m_minutes = Make("Minutes", arrows.transform, Vector3.zero).transform;
		arrows.m_Clock = clock;
		clock.m_Arrows = arrows;
		clock.m_LeftDoorTween = Hinge("LeftDoor", go.transform, -100f);
		clock.m_RightDoorTween = Hinge("RightDoor", go.transform, 100f);
		// The fairy holder is a trigger at z 1. RaktasSH is a non-trigger holder that accepts Key.
		clock.m_FairySH = Box("FairySH", go.transform, new Vector3(0f, -0.8f, 1f), new Vector2(0.5f, 0.5f), true).AddComponent<SnapperHolder>();
		clock.m_FairySH.m_ParameterObject = Holder("Fairy");
		clock.m_RaktasSH = Box("RaktasSH", go.transform, new Vector3(0.5f, -0.8f, 1f), new Vector2(0.3f, 0.3f)).AddComponent<SnapperHolder>();
		clock.m_RaktasSH.m_ParameterObject = Holder("Key");
		clock.m_FairyOutPoint = Make("FairyOut", go.transform, new Vector3(0f, -2f, 0f)).transform;
		// The fairy flies about the room, not in the clock.
		GameObject fairy = Item("Fairy", position + new Vector3(0f, 2f, 0f));
		fairy.AddComponent<FlyingObject>().m_ParameterObject = Data<DataMovingObject>();
		Controller(fairy, "Idle");
		clock.m_Fairy = fairy.AddComponent<FejaS>();
		clock.m_Fairy.m_ParameterObject = Data<DataSnapper>();
		clock.m_FairyScaleTween = fairy.AddComponent<TweenScale>();
		// Both fairy tweens stay off until the clock moves her.
		clock.m_FairyScaleTween.enabled = false;
		clock.m_FairyPosTween = fairy.AddComponent<TweenPosition>();
		clock.m_FairyPosTween.enabled = false;
		return clock;
	}

	static TweenRotation Hinge(string name, Transform parent, float angle)
	{
		TweenRotation swing = Make(name, parent, Vector3.zero).AddComponent<TweenRotation>();
		// Each door swings about y to its angle in 0.5 s: the left door to -100 and the right to
		// 100.
		swing.to = new Vector3(0f, angle, 0f);
		swing.duration = 0.5f;
		swing.enabled = false;
		return swing;
	}

	static HatchingHen Hen(Vector3 position)
	{
		GameObject go = Box("Hen", null, position, new Vector2(1.5f, 1.5f), true);
		AnimatorController states = Controller(go, "Idle", "Clicked", "Hatch");
		OnTrigger(states, "Idle", "Clicked", "Clicked");
		OnTrigger(states, "Idle", "Hatch", "Hatch");
		OnTrigger(states, "Clicked", "Hatch", "Hatch");
		states.AddTransition("Clicked", "Idle", 1f);
		states.AddTransition("Hatch", "Idle", 1f);
		// The hen's state behaviours run while Clicked or Hatch is active.
		states.AddBehaviour("Clicked", ScriptableObject.CreateInstance<HenClickedBehavior>());
		states.AddBehaviour("Hatch", ScriptableObject.CreateInstance<HenHatchBehavior>());
		HatchingHen hen = go.AddComponent<HatchingHen>();
		hen.m_ParameterObject = Data<DataObject>();
		hen.m_IdleSounds.Add(new SoundType(CastleSounds.Floor1.Hen1));
		Make("RollStart", go.transform, new Vector3(0.6f, -0.4f, 0f));
		Make("RollEnd", go.transform, new Vector3(2f, -0.6f, 0f));
		GameObject hatcher = Make("Hatcher", go.transform, new Vector3(0.6f, -0.4f, 0f));
		// One roll state per Move trigger, so any of four roll animations can carry the egg.
		AnimatorController roll = Controller(hatcher, "Idle", "Move1", "Move2", "Move3", "Move4");
		for (int i = 1; i <= 4; i++)
		{
			OnTrigger(roll, "Idle", "Move" + i, "Move" + i);
			// The roll clip's end event hatches the egg.
			AnimatorEvent hatch = ScriptableObject.CreateInstance<AnimatorEvent>();
			hatch.m_Function = "HatchEgg";
			hatch.m_Time = 1f;
			roll.AddBehaviour("Move" + i, hatch);
		}
		hatcher.AddComponent<HenHatcher>();
		GameObject bubble = Make("EggsHintBubble", go.transform, new Vector3(0f, 1.5f, 0f));
		Controller(bubble, "Hidden", "Show");
		bubble.AddComponent<EggHintsBubble>();
		hen.m_HintAnim = bubble.GetComponent<Animator>();
		Make("Eggs", bubble.transform, Vector3.zero);
		Make("EggBlue", bubble.transform.Find("Eggs"), Vector3.zero);
		// The cracked egg stays hidden until a hatch, which the clock and egg test checks.
		Make("EggBluecracked", bubble.transform.Find("Eggs"), Vector3.zero).SetActive(false);
		// The bubble starts inactive.
		bubble.SetActive(false);
		return hen;
	}

	static GameObject Egg(Vector3 position, GameObject creature)
	{
		GameObject egg = Item("EggBlue", position);
		// This tag marks the egg as one the hen can hatch.
		egg.tag = "HatchableEgg";
		egg.AddComponent<GravityObject>().m_ParameterObject = Data<DataGravityObject>();
		EggInstanceCreator creator = egg.AddComponent<EggInstanceCreator>();
		// The title matches the bubble's EggBlue child, whose cracked twin the test expects to
		// see.
		creator.m_EggTitle = "EggBlue";
		// The inactive creature template this egg hatches into.
		creator.m_Instances.Add(creature);
		Make("įskilimai", egg.transform, Vector3.zero).SetActive(false);
		return egg;
	}

	// The hatched creature's template: it laughs with a sound of its own and blinks on layer 1.
	static GameObject Creature(Vector3 position)
	{
		GameObject go = Item("Dragon", position);
		AnimatorController states = Controller(go, "Idle", "Laugh");
		// Adds a 0.2 s Blink state on layer 1.
		states.AddState("Blink", 0.2f, false, 1);
		DataCharacterBase data = Data<DataCharacterBase>();
		// One empty SoundList for each ExpressionType value, indexed by the value cast to int, as
		// the next line does for Laugh.
		data.m_EmotionSound = Enum.GetValues(typeof(ExpressionType)).Cast<ExpressionType>().Select(e => new SoundList()).ToArray();
		// 44100 samples on one channel at 44100 Hz make a one-second clip.
		data.m_EmotionSound[(int)ExpressionType.Laugh].m_Sounds.Add(AudioClip.Create("DragonLaugh", 44100, 1, 44100, false));
		go.AddComponent<EggCreature>().m_ParameterObject = data;
		go.AddComponent<Snapper>().m_ParameterObject = Data<DataSnapper>();
		// The template is inactive, so FindObjectsOfType sees only the hatched copy.
		go.SetActive(false);
		return go;
	}

	static ShipMoving Ship(Vector3 position)
	{
		GameObject go = Box("Ship", null, position, new Vector2(2f, 1.5f));
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<ObjectBottom>();
		AnimatorController sailing = Controller(go, "Idle", "SailIn");
		OnTrigger(sailing, "Idle", "SailIn", "SailIn");
		sailing.AddTransition("SailIn", "Idle", 1f);
		// The anchor toggle drives the Lowered parameter and starts in Raised; the sail drives
		// Folded and starts in Unfolded.
		ShipAnchorClick anchor = Toggle<ShipAnchorClick>("Anchor", go.transform, "Lowered", "Raised", "Lowered");
		ShipSailClick sail = Toggle<ShipSailClick>("Sail", go.transform, "Folded", "Unfolded", "Folded");
		Ship parts = go.AddComponent<Ship>();
		parts.m_Scripts = new SwitchStateOnClick[] { anchor, sail };
		ShipMoving moving = go.AddComponent<ShipMoving>();
		moving.m_ParameterObject = Data<DataMovingObject>();
		moving.m_Anchior = anchor;
		moving.m_Sail = sail;
		return moving;
	}

	static T Toggle<T>(string name, Transform parent, string parameter, params string[] states) where T : SwitchStateOnClick
	{
		// Each toggle sits 1 unit above the ship.
		GameObject go = Make(name, parent, new Vector3(0f, 1f, 0f));
		Controller(go, states);
		T toggle = go.AddComponent<T>();
		toggle.m_AnimatorParameter = parameter;
		return toggle;
	}

	static BedsideTable Drawer(string name, Vector3 position)
	{
		GameObject go = Box(name, null, position, new Vector2(1.5f, 0.6f));
		TweenLocalPosition slide = go.AddComponent<TweenLocalPosition>();
		// The drawer has no parent, so its world position also serves as its local tween start.
		slide.from = position;
		slide.to = position + new Vector3(0f, -0.4f, 0f);
		slide.duration = 0.3f;
		slide.enabled = false;
		BedsideTable drawer = go.AddComponent<BedsideTable>();
		drawer.m_ParameterObject = Data<DataObject>();
		drawer.m_OpenSoundType = new SoundType(CastleSounds.ChestOpen);
		drawer.m_CloseSoundType = new SoundType(CastleSounds.ChestClose);
		GameObject contents = Make("Contents", go.transform, Vector3.zero);
		contents.SetActive(false);
		// The contents are toggled with the drawer and start hidden.
		drawer.m_ComponentsToToggle.Add(contents);
		return drawer;
	}

	static Drawer SlideDrawer(Vector3 position)
	{
		GameObject go = Box("SlideDrawer", null, position, new Vector2(1.5f, 0.6f));
		go.AddComponent<TweenLocalPosition>().duration = 0.3f;
		go.GetComponent<TweenLocalPosition>().enabled = false;
		go.AddComponent<AudioSource>();
		Make("HoldParent", go.transform, Vector3.zero).SetActive(false);
		Drawer drawer = go.AddComponent<Drawer>();
		drawer.m_ParameterObject = Data<DataObject>();
		// Opening slides the drawer 0.4 units down.
		drawer.m_OpenPosition = position + new Vector3(0f, -0.4f, 0f);
		return drawer;
	}

	static ChestState Chest(string name, Vector3 position)
	{
		GameObject go = Make(name, null, position);
		AnimatorController states = Controller(go, "Close", "Open");
		OnTrigger(states, "Close", "Open", "Open");
		// The lid returns to Close when the Open parameter becomes false.
		states.AddTransition("Open", "Close").AddCondition(AnimatorController.ConditionMode.IfNot, 0f, "Open");
		// The music box sits at z 1, behind the lid.
		GameObject box = Make("MusicBox", go.transform, new Vector3(0f, 0f, 1f));
		MusicBoxSnapperHolder holder = box.AddComponent<MusicBoxSnapperHolder>();
		holder.m_ParameterObject = Holder("Flute");
		ChestState chest = Box("Lid", go.transform, Vector3.zero, new Vector2(1.5f, 1f)).AddComponent<ChestState>();
		chest.m_ParameterObject = Data<DataObject>();
		chest.m_ObjectsSH = box;
		chest.m_HideTimer = 0.5f;
		holder.m_ChestState = chest;
		return chest;
	}

	static Torch MakeTorch(string name, Vector3 position)
	{
		GameObject go = Box(name, null, position, new Vector2(0.5f, 1.5f));
		ParticleSystem flames = Make("Flames", go.transform, Vector3.zero).AddComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = flames.emission;
		// EmissionModule is a struct that writes through to its system, so setting enabled on this
		// copy turns the flames off.
		emission.enabled = false;
		Make("GoOutParticle", go.transform, Vector3.zero).AddComponent<ParticleSystem>();
		// The glow starts hidden while the torch is unlit.
		Make("GlowParent", go.transform, Vector3.zero).SetActive(false);
		Torch torch = go.AddComponent<Torch>();
		torch.m_ParameterObject = Data<DataObject>();
		torch.m_ScaleTween = flames.gameObject.AddComponent<TweenScale>();
		torch.m_ScaleTween.enabled = false;
		torch.m_FlamesSound = new SoundType(CastleSounds.TorchBurn);
		torch.m_OnSound = new SoundType(CastleSounds.TorchOn);
		torch.m_OffSound = new SoundType(CastleSounds.TorchOff);
		return torch;
	}

	static HidingBat Bats(Vector3 position)
	{
		GameObject go = Make("Bats", null, position);
		HidingBat bats = go.AddComponent<HidingBat>();
		bats.m_ParameterObject = Data<DataObject>();
		// Two holes, at x of -1.5 and 1.5.
		bats.m_Nisos = new[] { Hole("Hole1", go.transform, -1.5f), Hole("Hole2", go.transform, 1.5f) };
		// The bat starts at the group's origin and stays inactive until it is revealed.
		bats.m_Bat = Item("Bat", position);
		bats.m_Bat.AddComponent<FlyingObject>().m_ParameterObject = Data<DataMovingObject>();
		bats.m_Bat.AddComponent<Snapper>().m_ParameterObject = Data<DataSnapper>();
		bats.m_Bat.SetActive(false);
		return bats;
	}

	static GameObject Hole(string name, Transform parent, float x)
	{
		GameObject go = Box(name, parent, new Vector3(x, 0f, 0f), new Vector2(0.8f, 0.8f), true);
		// A hole's collider stays off until the bats enable it for blinking.
		go.GetComponent<Collider2D>().enabled = false;
		AnimatorController blink = Controller(go, "Idle", "Blink");
		// StartBlink and StopBlink switch the hole between Idle and Blink.
		OnTrigger(blink, "Idle", "Blink", "StartBlink");
		OnTrigger(blink, "Blink", "Idle", "StopBlink");
		// Each hole's holder accepts only a snapper named Bat.
		go.AddComponent<HidingBatHole>().m_ParameterObject = Holder("Bat");
		return go;
	}

	// The lid sits on the toilet, whose animator swings it; its two colliders fit the closed and the open lid.
	static Toilet MakeToilet(Vector3 position)
	{
		GameObject go = Make("Toilet", null, position);
		AnimatorController swing = Controller(go, "Closed", "Opened");
		swing.AddTransition("Closed", "Opened").AddCondition(AnimatorController.ConditionMode.If, 0f, "Open");
		// The lid closes whenever Open becomes false.
		swing.AddTransition("Opened", "Closed").AddCondition(AnimatorController.ConditionMode.IfNot, 0f, "Open");
		GameObject lid = Box("Lid", go.transform, Vector3.zero, new Vector2(1f, 0.5f));
		// The open-lid collider is 1 by 1 and starts disabled; the closed lid uses the first
		// collider, 1 by 0.5.
		BoxCollider2D open = lid.AddComponent<BoxCollider2D>();
		open.size = new Vector2(1f, 1f);
		open.enabled = false;
		Toilet toilet = lid.AddComponent<Toilet>();
		toilet.m_ParameterObject = Data<DataObject>();
		DataSnapperHolderAnimation seat = Data<DataSnapperHolderAnimation>();
		// A seated character sits 0.3 up and 0.5 toward the camera from the lid.
		seat.m_Offsets.Add(new Vector3(0f, 0.3f, -0.5f));
		seat.m_SnapTags.Add("Character");
		// Characters within 3 units of the lid snap onto the seat.
		seat.m_MinimumDistanceToSnap = 3f;
		lid.AddComponent<SnapperHolderAnimation>().m_ParameterObject = seat;
		return toilet;
	}
}
