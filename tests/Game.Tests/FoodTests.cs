/*
 * Drives room 1's food, drink and washing objects with simulated touches, then checks animator
 * states, liquid levels, particles, sounds and analytics events. Each test loads the room through
 * Load, which can add the test's own objects in the room callback, and then finds them by name.
 * The static helpers build those objects and turn gestures into touch sequences at sixty Touch
 * calls to a simulated second. Every drop aims at its target minus Lift, so the finger ends 0.6
 * units below the point. Each test ends by asserting that m_Errors stayed empty.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Eating, pouring and drinking, washing (jobs J17 to J19), in the room RoomFood builds on the empty floor 1.
public class FoodTests : GameTest
{
	/// <summary>
	/// Each gesture ends at its target minus this offset, so the finger rests 0.6 units below the
	/// point the held object should reach.
	/// </summary>
	static readonly Vector2 Lift = new Vector2(0f, 0.6f);

	[Fact]
	public void FoodReleasedAtAMouthIsEatenAndInedibleFoodMakesTheMouthMad()
	{
		// Set inside the room callback, so it holds a value only after Load has built the room.
		GravityObject stone = null;
		Character princess = Load(room => stone = Food("Stone", room, -4.5f, false));
		Transform mouth = Mouth(princess);
		Animator face = mouth.GetComponent<Animator>();
		GravityObject apple = Find<GravityObject>("Apple");
		// Read before eating, because the apple is destroyed and the eating particles must still
		// match this colour afterwards.
		Color red = apple.GetComponent<FoodColor>().m_Color;

		Touch(apple.transform.position, TouchPhase.Began);
		Move(apple.transform.position, (Vector2)mouth.position - Lift);
		// Checked while the apple is still held: the mouth opens as soon as food hovers near it.
		Assert.True(face.GetCurrentAnimatorStateInfo(0).IsName("Open"));
		Touch((Vector2)mouth.position - Lift, TouchPhase.Ended);
		Engine.Run(0.5f);
		// Unity's overloaded == treats a destroyed object as null, so this shows the apple was
		// consumed and not just moved.
		Assert.True(apple == null);
		Assert.True(face.GetCurrentAnimatorStateInfo(0).IsName("Eat"));
		Assert.Equal(ExpressionType.Eat, princess.m_Emotions.m_CurrentEmotion);
		Assert.Equal("Princess_Eat", princess.m_AudioSource.GetComponent<AudioSource>().clip.name);
		// Unity gives instantiated copies a (Clone) suffix, so this finds the eating effect
		// spawned under the mouth.
		ParticleSystem eating = mouth.Find("Eating(Clone)").GetComponent<ParticleSystem>();
		Assert.Equal(red, eating.main.startColor.color);
		Assert.True(eating.emission.enabled);

		// The effect emits for the clip (1 s), the mouth closes, and the effect goes half a second later.
		Engine.Run(1f);
		Assert.False(eating.emission.enabled);
		Assert.True(face.GetCurrentAnimatorStateInfo(0).IsName("Neutral"));
		Engine.Run(0.5f);
		Assert.True(eating == null);

		// The stone was built with edible set to false, so the same gesture now follows the
		// refusal path.
		Drag(stone.transform.position, (Vector2)mouth.position - Lift);
		Assert.True(face.GetCurrentAnimatorStateInfo(0).IsName("Mad"));
		Engine.Run(1f);
		// Inedible food survives the drop and spawns no eating effect.
		Assert.True(stone != null);
		Assert.Null(mouth.Find("Eating(Clone)"));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AFullJugHeldOverAnEmptyMugPoursIntoItAndAMouthDrinksInsteadOfFilling()
	{
		Character princess = Load();
		LiquidContainerVisual jug = Find<LiquidContainerVisual>("Jug");
		LiquidContainerVisual mug = Find<LiquidContainerVisual>("Mug");
		DrinkerMouth mouth = Mouth(princess).GetComponent<DrinkerMouth>();
		// A point a little left of and above the mug, where the jug is held to pour.
		Vector2 overMug = (Vector2)mug.transform.position + new Vector2(-0.2f, 0.4f) - Lift;

		Touch(jug.transform.position, TouchPhase.Began);
		Move(jug.transform.position, overMug);
		// Pouring may begin some frames after the jug arrives, so HoldUntil waits up to 90 frames
		// for Give.
		HoldUntil(overMug, () => jug.m_ActionToDo == LiquidActionType.Give);
		// Read only once pouring is under way, so the next step measures the rate alone.
		float start = mug.m_LiquidValue.m_FloatValue;
		Hold(overMug, 0.5f);
		// Half a second is 30 frames and adds 0.25, so liquid moves at 0.5 units a second.
		Assert.Equal(start + 0.25f, mug.m_LiquidValue.m_FloatValue, 3);
		// Liquid is moved, never created: jug and mug together keep the jug's starting total of 1.
		Assert.Equal(1f, jug.m_LiquidValue.m_FloatValue + mug.m_LiquidValue.m_FloatValue, 3);
		Assert.Equal(jug.m_LiquidColor, mug.m_LiquidColor);
		// 330 degrees about z means the jug is tipped 30 degrees while it pours.
		Assert.Equal(330f, jug.transform.eulerAngles.z, 1);
		Assert.True(Pouring(jug));

		// The mug stops at its 0.5 top; the jug stops with it.
		Hold(overMug, 1f);
		// At 0.5 a second, one more second would take the mug to 0.75. It stops exactly at 0.5.
		Assert.Equal(0.5f, mug.m_LiquidValue.m_FloatValue);
		Assert.Equal(0.5f, jug.m_LiquidValue.m_FloatValue, 1);
		float left = jug.m_LiquidValue.m_FloatValue;
		Hold(overMug, 0.5f);
		// Once the mug is full, holding longer leaves the jug's level unchanged.
		Assert.Equal(left, jug.m_LiquidValue.m_FloatValue);
		Assert.Equal(LiquidActionType.Done, jug.m_ActionToDo);
		Material level = mug.transform.Find("Liquid").GetComponent<Renderer>().material;
		// At half full, the liquid material's _YOffset shader value reads 0.2.
		Assert.Equal(0.2f, level.GetFloat("_YOffset"), 3);
		Assert.Equal(jug.m_LiquidColor, level.color);
		Assert.False(Pouring(jug));
		Assert.Equal(0f, jug.transform.eulerAngles.z, 1);

		// A point just right of and above the mouth, where the jug is held for drinking.
		Vector2 atMouth = (Vector2)mouth.transform.position + new Vector2(0.3f, 0.2f) - Lift;
		Move(overMug, atMouth);
		// At a mouth, Give makes the character drink instead of filling a container.
		HoldUntil(atMouth, () => jug.m_ActionToDo == LiquidActionType.Give);
		Assert.Equal(ExpressionType.Drink, princess.m_Emotions.m_CurrentEmotion);
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Drink"));
		Hold(atMouth, 1.2f);
		Assert.Equal(0f, jug.m_LiquidValue.m_FloatValue);
		// The mouth's own level stays at 0, so it does not keep what it drinks.
		Assert.Equal(0f, mouth.m_LiquidValue.m_FloatValue);
		Assert.True(mouth.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Neutral"));
		Touch(atMouth, TouchPhase.Ended);
		Engine.Run(1f);
		// The jug is still upright a second after release.
		Assert.Equal(0f, jug.transform.eulerAngles.z, 1);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void SoapFoamsAStandingCharacterTheSpongeClearsTheFoamLaterAndTheTowelDriesIt()
	{
		Soap soap = null;
		Kempine sponge = null;
		Towel towel = null;
		Character princess = Load(room =>
		{
			soap = Tool<Soap>("Soap", room, -4.2f);
			sponge = Sponge(room);
			towel = Towel(room);
		});
		// A point 1.2 units above the character's origin, on the body.
		Vector2 body = princess.transform.position + new Vector3(0f, 1.2f, 0f);
		// The four body bones that each receive a foam particle effect.
		string[] foamed = { "Body1", "Body1/Spine1", "Body1/Spine1/Spine2", "Body1/Spine1/Spine2/Spine3" };

		Drag(soap.transform.position, body - Lift);
		Assert.True(princess.m_IsFoamed);
		ParticleSystem[] foam = foamed.Select(p => princess.transform.Find(p + "/FoamParticles(Clone)").GetComponent<ParticleSystem>()).ToArray();
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Soap_used"));
		Engine.Run(3f);
		// Foam does not wear off by itself: after 3 s all four effects still exist.
		Assert.All(foam, f => Assert.True(f != null));

		Drag(sponge.transform.position, body - Lift);
		Assert.False(princess.m_IsFoamed);
		// The sponge stops the foam effects emitting but does not destroy them.
		Assert.All(foam, f => Assert.False(f.emission.enabled));
		Assert.NotNull(princess.transform.Find("Body1/MagicDust(Clone)"));
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Sponge_used"));

		// Wetness is set directly, so this step tests the towel's drying alone.
		princess.SetWet(true);
		Assert.True(princess.m_IsWet);
		Drag(towel.transform.position, body - Lift);
		Assert.False(princess.m_IsWet);
		// The towel's sparkle goes under Spine1, unlike the sponge's under Body1.
		Assert.NotNull(princess.transform.Find("Body1/Spine1/MagicDust(Clone)"));
		Engine.Run(1f);
		// Child 1 is the Folded object, so a second after use the towel shows folded again.
		Assert.True(towel.transform.GetChild(1).gameObject.activeSelf);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AMouthOfAnExcludedKindDoesNotDrinkAFullContainerThatCannotReceiveIsNotFilledAndOnlyACleanerCleansDirt()
	{
		Soap soap = null;
		Kempine sponge = null;
		Character princess = Load(room =>
		{
			soap = Tool<Soap>("Soap", room, -4.2f);
			sponge = Sponge(room);
			Dirt(room);
		});
		LiquidContainerVisual jug = Find<LiquidContainerVisual>("Jug");
		LiquidContainerVisual mug = Find<LiquidContainerVisual>("Mug");
		((DataLiquidContainer)jug.m_ParameterObject).m_DontDrinkThisTypes.Add(LiquidDrinkerType.Char);
		((DataLiquidContainer)mug.m_ParameterObject).m_CanRecieveWater = false;
		Vector2 atMouth = (Vector2)Mouth(princess).position + new Vector2(0.3f, 0.2f) - Lift;
		Vector2 overMug = (Vector2)mug.transform.position + new Vector2(-0.2f, 0.4f) - Lift;

		// With Char excluded on the jug and the mug unable to receive, neither holding spot may
		// start an action.
		Touch(jug.transform.position, TouchPhase.Began);
		Move(jug.transform.position, atMouth);
		Hold(atMouth, 1f);
		// DoNothing after a full second shows the excluded drinker never triggered Give.
		Assert.Equal(LiquidActionType.DoNothing, jug.m_ActionToDo);
		Assert.NotEqual(ExpressionType.Drink, princess.m_Emotions.m_CurrentEmotion);
		Move(atMouth, overMug);
		Hold(overMug, 1f);
		Assert.Equal(LiquidActionType.DoNothing, jug.m_ActionToDo);
		Touch(overMug, TouchPhase.Ended);
		// Both levels are unchanged: the jug still holds its full 1 and the mug holds 0.
		Assert.Equal(1f, jug.m_LiquidValue.m_FloatValue);
		Assert.Equal(0f, mug.m_LiquidValue.m_FloatValue);
		Assert.False(Pouring(jug));

		// FindObjectsOfType skips inactive objects, so it returns only spawned spots and never the
		// inactive template.
		Dirt dirt = Object.FindObjectsOfType<Dirt>().First();
		SpriteRenderer sprite = dirt.GetComponent<SpriteRenderer>();
		// The soap is not tagged Cleaner, so a second of rubbing leaves the dirt fully opaque.
		Rub(soap, dirt.transform.position, 1f);
		Assert.Equal(1f, sprite.color.a);
		Rub(sponge, dirt.transform.position, 1f);
		// One second with the sponge only fades the spot, leaving alpha between 0.5 and 0.8.
		Assert.InRange(sprite.color.a, 0.5f, 0.8f);
		Rub(sponge, dirt.transform.position, 2.5f);
		Assert.True(dirt == null);
		// Of the three spots, the other two remain.
		Assert.Equal(2, Object.FindObjectsOfType<Dirt>().Length);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Dirt_cleaned"));
		Assert.Empty(m_Errors);
	}

	/// <summary>
	/// Loads room 1, lets extra add objects first, then looks the princess up by name.
	/// </summary>
	static Character Load(Action<Transform> extra = null)
	{
		LoadRoom(1, extra);
		return Find<Character>("Princess");
	}

	static bool Pouring(LiquidContainer c)
	{
		// Pouring is detected by sound: a child AudioSource that loops WaterLoop. A one-shot of
		// the same clip does not count.
		return c.GetComponentsInChildren<AudioSource>().Any(s => s.clip.name == CastleSounds.WaterLoop && s.loop);
	}

	static Transform Mouth(Character c)
	{
		// Follows the character's bone hierarchy down to the mouth. Transform.Find returns null if
		// any step is missing.
		return c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth");
	}

	static GameObject Body(string name, Transform room, float x, Vector2 size)
	{
		// Every body starts 1.5 units up in the room and falls under the parameters returned by
		// RoomFood.Fall.
		GameObject go = RoomFood.Item(name, room, new Vector3(x, 1.5f, 0f), size);
		go.AddComponent<GravityObject>().m_ParameterObject = RoomFood.Fall(ScriptableObject.CreateInstance<DataGravityObject>());
		return go;
	}

	static GravityObject Food(string name, Transform room, float x, bool edible)
	{
		GameObject go = Body(name, room, x, new Vector2(0.4f, 0.4f));
		go.tag = "Food";
		// The edible flag decides whether a mouth eats this food or turns Mad.
		go.AddComponent<FoodColor>().m_CanBeEaten = edible;
		return go.GetComponent<GravityObject>();
	}

	static T Tool<T>(string name, Transform room, float x) where T : Component
	{
		// Tools are slightly wider than food, at 0.5 by 0.4.
		return Body(name, room, x, new Vector2(0.5f, 0.4f)).AddComponent<T>();
	}

	static Kempine Sponge(Transform room)
	{
		Kempine sponge = Tool<Kempine>("Sponge", room, -5f);
		// Only this tag lets a tool clean dirt. The soap lacks it, and the dirt test depends on
		// that.
		sponge.tag = "Cleaner";
		sponge.m_Sound = new SoundType(CastleSounds.Floor1.SpongeLoop);
		return sponge;
	}

	// Unfolded: the first collider and child; folded: the second ones.
	static Towel Towel(Transform room)
	{
		GameObject go = Body("Towel", room, -5.8f, new Vector2(0.9f, 0.7f));
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.3f);
		// Created in this order, so Unfolded is child 0 and Folded is child 1, the index the
		// washing test reads.
		new GameObject("Unfolded").transform.SetParent(go.transform, false);
		new GameObject("Folded").transform.SetParent(go.transform, false);
		go.AddComponent<Snapper>();
		Towel towel = go.AddComponent<Towel>();
		towel.m_Sound = new SoundType(CastleSounds.Floor1.SpongeLoop);
		// The towel starts folded.
		towel.m_FoldedOnStart = true;
		return towel;
	}

	// Three dirt spots on the floor in front of the character, spawned from an inactive template.
	static void Dirt(Transform room)
	{
		GameObject template = new GameObject("Dirt");
		// Kept inactive, so the spawned copies are the live spots and FindObjectsOfType never
		// counts the template.
		template.SetActive(false);
		template.AddComponent<SpriteRenderer>();
		template.AddComponent<BoxCollider2D>().isTrigger = true;
		template.AddComponent<Dirt>();
		DirtPositions spots = new GameObject("DirtPositions").AddComponent<DirtPositions>();
		spots.transform.SetParent(room, false);
		spots.m_DirtReference = template;
		// Three spots at local x of -2, -1.2 and 1.2, each 1.3 units up, under DirtPositions.
		spots.m_Positions = new[] { -2f, -1.2f, 1.2f }.Select(x =>
		{
			Transform t = new GameObject("Spot").transform;
			t.SetParent(spots.transform, false);
			t.localPosition = new Vector3(x, 1.3f, 0f);
			return t;
		}).ToArray();
	}

	static void Hold(Vector2 at, float seconds)
	{
		// Sends one stationary touch per frame at sixty a second, so 0.5 s gives 30 touches.
		for (int i = 0; i < seconds * 60f; i++)
			Touch(at, TouchPhase.Stationary);
	}

	static void HoldUntil(Vector2 at, Func<bool> done)
	{
		// Waits at most 90 frames, or 1.5 s. Done is checked before each touch, so no touch is
		// sent if it is already true, and the final assert fails the test on timeout.
		for (int i = 0; i < 90 && !done(); i++)
			Touch(at, TouchPhase.Stationary);
		Assert.True(done());
	}

	// Drags the held finger to `to` over 20 frames and keeps it there 0.7 s.
	static new void Move(Vector2 from, Vector2 to)
	{
		// Counting from 1 makes the first touch already 1/20 of the way and puts the last exactly
		// at to.
		for (int i = 1; i <= 20; i++)
			Touch(Vector2.Lerp(from, to, i / 20f), TouchPhase.Moved);
		Hold(to, 0.7f);
	}

	static void Drag(Vector2 from, Vector2 to)
	{
		Touch(from, TouchPhase.Began);
		// The Move helper's 0.7 s rest lets the drop target react before the finger lifts.
		Move(from, to);
		Touch(to, TouchPhase.Ended);
	}

	// Scrubs back and forth over a spot, 0.2 units a frame, and lets go.
	static void Rub(Component tool, Vector2 at, float seconds)
	{
		// The tool is picked up at its own position before it is carried to the spot.
		Touch(tool.transform.position, TouchPhase.Began);
		Move(tool.transform.position, at - Lift);
		for (int i = 0; i < seconds * 60f; i++)
			Touch(at - Lift + new Vector2(i % 2 == 0 ? 0.1f : -0.1f, 0f), TouchPhase.Moved);
		Touch(at - Lift, TouchPhase.Ended);
	}
}
