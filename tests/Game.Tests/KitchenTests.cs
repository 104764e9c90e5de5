/*
 * Plays the kitchen and workshop objects end to end. It covers a fire whose level rises with logs
 * and falls with time, an oven that swaps food for a baked item, a forge and anvil where a hammer
 * turns hot metal into a weapon, and a cannon that fires a loaded ball on a parabola. Each test
 * builds a small scene from code: first the camera, ground and managers the components call, then
 * its own objects. It then drives that scene with synthetic touches through Drag. Holders accept
 * items by the name or tag in their data, and hand-built animator controllers step the oven and
 * the cannon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SVGImporter;
using UnityEngine;
using Xunit;
using Mode = UnityEngine.AnimatorController.ConditionMode;

// Jobs J20 to J22: the fire and the oven, the forge with the anvil and hammer, the cannon.
public class KitchenTests : GameTest
{
    /// <summary>
    /// InputProcess keeps its registered components in a private static list, cleared by reflection
    /// so nothing from an earlier test stays registered.
    /// </summary>
    public KitchenTests()
    {
        ((List<InteractableObject[]>)typeof(InputProcess).GetField("m_Components", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    [Fact]
    public void WoodInTheFireRaisesItsLevelUntilTheBurnTimeRunsOut()
    {
        Krosnis fire = null;
        GameObject log = null;
        // The fire accepts items named or tagged Malka, which the log is.
        Load(() => { fire = Fire(new Vector3(0, 5, 0)); log = Item("Malka", new Vector3(3, 5, 0)); AddSnapper<Snapper>(log); });

        Drag(log.transform.position, fire.transform.position);
        Engine.Run(0.5f);

        // One log lifts the fire from level 1 to 2, with glow alpha 0.3 and a maximum volume of
        // 0.3 at that level.
        Assert.Equal(2, fire.m_State);
        Assert.True(log == null);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), fire.transform.Find("FlameParticle").localScale);
        Assert.Equal(0.3f, fire.transform.Find("Malka_Glow").GetComponent<SVGRenderer>().color.a, 3);
        Assert.Equal(0.3f, fire.GetComponentInChildren<AudioController>().m_MaxVolume);
        Assert.True(fire.m_Malkos[0].activeSelf);
        // Level 2 lasts about m_BurnTime: it is still 2 at m_BurnTime − 0.5 s after the drop and
        // back to 1 by m_BurnTime + 0.5 s.
        Engine.Run(fire.m_BurnTime - 1f);
        Assert.Equal(2, fire.m_State);
        Engine.Run(1f);
        Assert.Equal(1, fire.m_State);
        Assert.Equal(0f, fire.transform.Find("Malka_Glow").GetComponent<SVGRenderer>().color.a, 3);
        Assert.False(fire.transform.Find("GroundGlow").gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FoodInTheOvenIsSwappedForTheBakedOne()
    {
        Kepykla oven = null;
        GameObject bread = null;
        Load(() =>
        {
            GameObject baked = Item("BakedBread", Vector3.zero);
            AddSnapper<Snapper>(baked);
            baked.SetActive(false);
            oven = Oven(new Vector3(0, 5, 0), "Bread", baked);
            bread = Item("Bread", new Vector3(3, 5, 0));
            AddSnapper<Snapper>(bread);
        });

        Drag(bread.transform.position, oven.transform.position);
        Engine.Run(0.5f);
        // Half a second after the drop, the bread is taken in and the Bake state has begun, with
        // the bread's collider switched off.
        Assert.True(oven.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Bake"));
        Assert.False(bread.GetComponent<Collider2D>().enabled);
        // ObjectSwap fires at half of Bake and BakeEnded at nine tenths, so by now the swap is
        // done but the bake has not ended.
        Engine.Run(1.5f);

        Snapper result = oven.GetFirstSnapped();
        Assert.True(bread == null);
        Assert.Equal("BakedBread", result.name);
        // The baked item sits on the oven's snap spot, and its collider stays off until BakeEnded.
        Assert.Same(oven.m_SnapSpot, result.transform.parent);
        Assert.False(result.GetComponent<Collider2D>().enabled);
        Engine.Run(1.5f);
        Assert.True(result.GetComponent<Collider2D>().enabled);
        Assert.False(oven.m_Cooking);
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Stove_use"));
        NoErrors();
    }

    [Fact]
    public void FoodMatchingNoRecipeIsLeftInTheOvenAndCanBeTakenOut()
    {
        Kepykla oven = null;
        GameObject bread = null;
        Load(() =>
        {
            GameObject cake = Item("BakedCake", Vector3.zero);
            cake.SetActive(false);
            oven = Oven(new Vector3(0, 5, 0), "Bread", cake);
            // The oven takes bread but its only recipe is for cake.
            oven.m_Changables[0].m_Input = "Cake";
            bread = Item("Bread", new Vector3(3, 5, 0));
            AddSnapper<Snapper>(bread);
        });

        Drag(bread.transform.position, oven.transform.position);
        // 3.5 s covers a whole bake cycle, yet the bread stays where it is, pickable, and the oven
        // is not cooking.
        Engine.Run(3.5f);
        Assert.Same(bread.GetComponent<Snapper>(), oven.GetFirstSnapped());
        Assert.True(bread.GetComponent<Collider2D>().enabled);
        Assert.False(oven.m_Cooking);
        Drag(bread.transform.position, new Vector3(3, 5, 0));
        Assert.Null(oven.GetFirstSnapped());
        NoErrors();
    }

    [Fact]
    public void MetalHeatedInTheForgeIsHammeredIntoAWeaponOnTheAnvil()
    {
        KalveSH forge = null;
        SnapperHolder anvil = null;
        Metal metal = null;
        Hammer hammer = null;
        Load(() =>
        {
            forge = Holder<KalveSH>("Kalve", new Vector3(-4, 5, 0), "Metal");
            anvil = Holder<SnapperHolder>("Priekalas", new Vector3(0, 5, 0), "Metal");
            metal = MetalPiece(new Vector3(4, 5, 0));
            hammer = HammerAt(new Vector3(4, 7, 0), forge, Weapon("Sword"), Weapon("GoldSword"));
        });
        Material material = metal.GetComponentInChildren<SVGRenderer>().GetComponent<Renderer>().material;

        Drag(metal.transform.position, forge.transform.position);
        // 1.6 s in the forge turns the metal red and tints its body material.
        Engine.Run(1.6f);
        Assert.True(metal.m_IsRed);
        Assert.Equal((Color)new Color32(255, 141, 141, 255), material.GetColor("_Color"));

        Drag(metal.transform.position, anvil.transform.position);
        Assert.Same(metal, anvil.GetFirstSnapped());
        Engine.Run(0.5f);
        Vector3 spot = metal.transform.position;
        // The hammer is held 1.1 s just above the metal. The weapon that replaces the metal is
        // Sword, the first in the list, not the gold one.
        Drag(hammer.transform.position, spot + new Vector3(0, 0.3f, 0), 1.1f);

        Snapper weapon = anvil.GetFirstSnapped();
        Assert.True(metal == null);
        Assert.Equal("Sword", weapon.name);
        Assert.Equal((Vector2)spot, (Vector2)weapon.transform.position);
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Hammer_result_Sword"));
        NoErrors();
    }

    [Fact]
    public void BallLoadedIntoTheCannonIsFiredOnItsParabola()
    {
        CannonSnapperHolder cannon = null;
        GameObject ball = null;
        Load(() => { cannon = Cannon(new Vector3(0, 5, 0)); ball = Ball(new Vector3(3, 5, 0)); });
        Animator animator = cannon.GetComponent<Animator>();

        Drag(ball.transform.position, cannon.transform.position);
        // The barrel state changes during the drag itself, before any Engine.Run.
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("ReadyToFire"));
        Assert.Same(ball.GetComponent<Snapper>(), cannon.GetFirstSnapped());
        Engine.Run(2f);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Countdown"));
        // During Countdown the wick shader's _Size lies between 0.05 and 0.35.
        Assert.InRange(cannon.GetComponent<Cannon>().m_Wick.GetComponent<Renderer>().material.GetFloat("_Size"), 0.05f, 0.35f);
        // Stepping one frame at a time stops on the exact frame the ball is launched, when
        // BallisticMotion is added to it.
        while (ball.GetComponent<BallisticMotion>() == null)
            Engine.Step();

        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Fire"));
        Assert.Null(cannon.GetFirstSnapped());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == CastleSounds.Floor3.CannonFire);
        Vector3 start = ball.transform.position;
        Engine.Run(0.5f);
        float cos = Mathf.Cos(35 * Mathf.Deg2Rad), sin = Mathf.Sin(35 * Mathf.Deg2Rad);
        // The launch is 15 units/s at 35° to the left with gravity 9.8. After 0.5 s, x moves by
        // −15 × 0.5 × cos 35° ≈ −6.14, and y by 15 × 0.5 × sin 35° − 4.9 × 0.25 ≈ 4.30 − 1.23 =
        // 3.08.
        Assert.Equal(start.x - 15 * 0.5f * cos, ball.transform.position.x, 3);
        Assert.Equal(start.y + 15 * 0.5f * sin - 4.9f * 0.25f, ball.transform.position.y, 3);
        // The ball exists 3.9 s after launch and is gone by 4.1 s, when the cannon is back in
        // Idle.
        Engine.Run(3.4f);
        Assert.True(ball != null);
        Engine.Run(0.2f);
        Assert.True(ball == null);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Cannon_use"));
        NoErrors();
    }

    [Fact]
    public void FireStateStringRestoresTheLevel()
    {
        Krosnis fire = null;
        Load(() => fire = Fire(new Vector3(0, 5, 0)));
        fire.m_State = 3;
        string state = fire.GetState();

        // Two burn times take the fire down from level 3 through 2 to 1.
        Engine.Run(2 * fire.m_BurnTime + 0.5f);
        Assert.Equal(1, fire.m_State);
        // ApplyState puts back level 3 and restarts the burn, so one more burn time drops it only
        // to 2.
        fire.ApplyState(state);
        Assert.Equal(3, fire.m_State);
        // Glow alpha follows the level: 0 at level 1, 0.3 at 2 and 0.6 at 3.
        Assert.Equal(0.6f, fire.transform.Find("Malka_Glow").GetComponent<SVGRenderer>().color.a, 3);
        Engine.Run(fire.m_BurnTime + 0.1f);
        Assert.Equal(2, fire.m_State);
        // A stored level of 9 comes back as 3.
        fire.ApplyState("{\"m_StateValue\":9,\"m_BurnOutTime\":0}");
        Assert.Equal(3, fire.m_State);
        NoErrors();
    }

    [Fact]
    public void MetalCoolsTenSecondsAfterLeavingTheForge()
    {
        KalveSH forge = null;
        Metal metal = null;
        Load(() => { forge = Holder<KalveSH>("Kalve", new Vector3(-4, 5, 0), "Metal"); metal = MetalPiece(new Vector3(4, 5, 0)); });
        Material material = metal.GetComponentInChildren<SVGRenderer>().GetComponent<Renderer>().material;
        Drag(metal.transform.position, forge.transform.position);
        Assert.True(metal.m_IsRed);

        // Off the forge, the metal stays red for 10 s: still red at 9.5 s, cold at 10 s, and white
        // again after another 1.6 s of tint fade.
        Drag(metal.transform.position, new Vector3(2, 5, 0));
        Assert.Null(forge.GetFirstSnapped());
        Engine.Run(9.5f);
        Assert.True(metal.m_IsRed);
        Engine.Run(0.5f);
        Assert.False(metal.m_IsRed);
        Engine.Run(1.6f);
        Assert.Equal(Color.white, material.GetColor("_Color"));
        NoErrors();
    }

    [Fact]
    public void MetalSetRedInTheSceneStartsHotAndSteaming()
    {
        Metal metal = null;
        // m_IsRed is set and steam emission switched off before the first frame, so the asserts
        // show that starting hot turns both the tint and the steam on.
        Load(() => { metal = MetalPiece(new Vector3(4, 5, 0)); metal.m_IsRed = true; metal.transform.Find("HotMetalSteamParticle").GetComponent<ParticleSystem>().EnableEmission(false); });

        Engine.Run(1.6f);

        Assert.Equal((Color)new Color32(255, 141, 141, 255), metal.GetComponentInChildren<SVGRenderer>().GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.True(metal.transform.Find("HotMetalSteamParticle").GetComponent<ParticleSystem>().emission.enabled);
        NoErrors();
    }

    [Fact]
    public void TheFireBurnsWhatIsDroppedInEvenWithoutSparks()
    {
        Kalve fire = null;
        GameObject log = null;
        Load(() =>
        {
            // Kalve here is a fire named Lauzas that takes Malka, with burst particles but no
            // SparksParticle child.
            fire = Holder<Kalve>("Lauzas", new Vector3(0, 5, 0), "Malka");
            Child(fire.gameObject, "FlameBurst").AddComponent<ParticleSystem>();
            Child(fire.gameObject, "FlameTopBurst").AddComponent<ParticleSystem>();
            log = Item("Malka", new Vector3(3, 5, 0));
            AddSnapper<Snapper>(log);
        });

        Drag(log.transform.position, fire.transform.position);
        // One step after the drop, the log is gone and the burst is playing.
        Engine.Step();

        Assert.True(log == null);
        Assert.True(fire.transform.Find("FlameBurst").GetComponent<ParticleSystem>().isPlaying);
        NoErrors();
    }

    // A second metal the hammer touches during a forge run is left alone; a run cut short by letting go leaves the
    // metal open to stacking.
    [Fact]
    public void TheHammerForgesTheMetalItFirstTouchesAndLettingGoEarlyLeavesTheMetalAsItWas()
    {
        SnapperHolder anvil = null;
        Metal first = null, second = null, third = null, fourth = null;
        Hammer hammer = null;
        Load(() =>
        {
            // The forge sits far left at x −12, so none of the metals starts inside it.
            KalveSH forge = Holder<KalveSH>("Kalve", new Vector3(-12, 5, 0), "Metal");
            anvil = Holder<SnapperHolder>("Priekalas", new Vector3(0, 5, 0), "Metal");
            first = MetalPiece(new Vector3(4, 5, 0));
            second = MetalPiece(new Vector3(0.8f, 5, 0));
            third = MetalPiece(new Vector3(-6, 5, 0));
            // Its stack takes pieces dropped on this trigger.
            third.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            fourth = MetalPiece(new Vector3(-8, 5, 0));
            hammer = HammerAt(new Vector3(-4, 7, 0), forge, Weapon("Sword"), Weapon("GoldSword"));
        });
        Drag(first.transform.position, anvil.transform.position);
        Engine.Run(0.5f);

        // The hammer lands between the first metal on the anvil and the second at x 0.8. Only the
        // first becomes a Sword, and the second stays at (0.8, 5).
        Drag(hammer.transform.position, new Vector3(0.4f, 5.3f, 0), 1.1f);
        Assert.True(first == null);
        Assert.Equal("Sword", anvil.GetFirstSnapped().name);
        Assert.True(second != null);
        Assert.Equal(new Vector2(0.8f, 5), (Vector2)second.transform.position);

        Engine.Run(1f);
        // The hold here is 0.2 s against the 1.1 s above, so the third metal survives, and its
        // MetalStackSH then parents the fourth.
        Drag(hammer.transform.position, third.transform.position + new Vector3(0, 0.3f, 0), 0.2f);
        Engine.Run(1f);
        Assert.True(third != null);
        Drag(fourth.transform.position, third.transform.position);
        Assert.Same(third.GetComponent<MetalStackSH>(), fourth.m_Parent);
        NoErrors();
    }

    [Fact]
    public void CannonRefusesALoadWhileItIsNotIdle()
    {
        CannonSnapperHolder cannon = null;
        GameObject first = null, second = null;
        Load(() => { cannon = Cannon(new Vector3(0, 5, 0)); first = Ball(new Vector3(3, 5, 0)); second = Ball(new Vector3(-3, 5, 0)); });
        Drag(first.transform.position, cannon.transform.position);
        // The first ball is fired, so the cannon is out of Idle when the second ball is dropped.
        while (first.GetComponent<BallisticMotion>() == null)
            Engine.Step();

        Drag(second.transform.position, cannon.transform.position);

        Assert.False(cannon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.Null(cannon.GetFirstSnapped());
        // The refused ball is left with no parent holder.
        Assert.Null(second.GetComponent<Snapper>().m_Parent);
        NoErrors();
    }

    // ---- touches ----

    static void Drag(Vector3 from, Vector3 to, float hold = 0f)
    {
        // Sends Began at from, then ten Moved touches along the straight line, then Stationary
        // touches at to while t climbs by 1/60 up to hold, then Ended. A hold of 1.1 gives about
        // 66 stationary touches; a hold of 0 gives none.
        Touch(from, TouchPhase.Began);
        for (int i = 1; i <= 10; i++)
            Touch(Vector3.Lerp(from, to, i / 10f), TouchPhase.Moved);
        for (float t = 0; t < hold; t += 1f / 60f)
            Touch(to, TouchPhase.Stationary);
        Touch(to, TouchPhase.Ended);
    }

    // ---- the scene: the managers the classes call, then the objects of one test ----

    static void Load(Action build)
    {
        // The scene callback builds the managers before the test's objects. One Engine.Step after
        // loading runs the first frame before the test continues.
        Engine.AddScene("Kitchen", () => { Managers(); build(); });
        Engine.LoadScene("Kitchen");
        Engine.Step();
    }

    static void Managers()
    {
        GameObject floor = new GameObject("Floor0");
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        // The camera sits at z −100 over the single floor rect, which spans x −20 to 20 and y 0 to
        // 10.
        cam.transform.position = new Vector3(0, 5, -100);
        CameraControll control = cam.AddComponent<CameraControll>();
        control.m_Camera = cam.AddComponent<Camera>();
        control.m_MoveSpeed = ScriptableObject.CreateInstance<DataFloatField>();
        control.m_SoftOffset = ScriptableObject.CreateInstance<DataFloatField>();
        control.m_FloorRects = new List<Rect> { new Rect(-20, 0, 40, 10) };
        control.m_FloorObjects = new List<GameObject> { floor };

        GameObject ground = new GameObject("Ground") { layer = (int)LayerManager.Layers.Ground };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // The ground collider is 40 wide and 1 tall, centred at y −0.5, so its top is at y 0.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        GameObject managers = new GameObject("Managers");
        // Touches are processed on every layer except Ground.
        managers.AddComponent<InputProcess>().m_MaskToProcess = ~(1 << (int)LayerManager.Layers.Ground);
        SoundManager sound = managers.AddComponent<SoundManager>();
        sound.m_AudioShot = Child(managers, "AudioShot");
        sound.m_AudioShot.AddComponent<AudioSource>();
        sound.m_Parameters = ScriptableObject.CreateInstance<DataSoundManager>();
        // Every public static string under PickSounds, DropSounds, CastleSounds and its nested
        // types becomes a clip of that name. Each clip is 44100 mono samples at 44100 Hz, one
        // second long, so tests can match a playing clip by its name.
        foreach (Type keys in new[] { typeof(PickSounds), typeof(DropSounds), typeof(CastleSounds) }.Concat(typeof(CastleSounds).GetNestedTypes()))
            foreach (FieldInfo key in keys.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)))
                sound.m_Parameters.m_Castle.Add(new CustomSound2 { m_SoundEnum = (string)key.GetValue(null), m_AudioClip = AudioClip.Create((string)key.GetValue(null), 44100, 1, 44100, false) });
        ParticleManager particles = managers.AddComponent<ParticleManager>();
        particles.m_Parameters = ScriptableObject.CreateInstance<DataParticleManager>();
        GameObject effect = Child(managers, "Effect");
        effect.AddComponent<ParticleSystem>();
        // Every ParticleType maps to the same Effect object, which carries a ParticleSystem.
        foreach (ParticleType type in Enum.GetValues(typeof(ParticleType)))
            particles.m_Parameters.m_Particles.Add(new EffectData { m_EffectType = type, m_Prefab = effect });
        managers.AddComponent<RegisterManager>();
        Elevator elevator = managers.AddComponent<Elevator>();
        // The elevator gets a disabled tween and a single floor height of 1.
        elevator.m_ElevatorCollider = Child(managers, "Liftas").AddComponent<TweenLocalPosition>();
        elevator.m_ElevatorCollider.enabled = false;
        elevator.m_ElevatorFloorPosition.Add(1f);
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<WifiDirectBase>();
        GameObject selection = new GameObject("CharacterSelection");
        selection.SetActive(false);
        CharacterSelectionRefactor.m_Instance = selection.AddComponent<CharacterSelectionRefactor>();
    }

    static GameObject Child(GameObject parent, string name, Vector3 local = default)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps the local pose, and localPosition is then set from local,
        // which is zero unless passed.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = local;
        return go;
    }

    // A draggable item that falls to the ground when dropped.
    static GameObject Item(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        go.AddComponent<Rigidbody2D>();
        // The bottom marker at −0.25 is the lower edge of the 0.5-high collider.
        go.AddComponent<ObjectBottom>().m_Center = new Vector3(0, -0.25f, 0);
        DataGravityObject data = ScriptableObject.CreateInstance<DataGravityObject>();
        data.m_PickOffset = Vector3.zero;
        go.AddComponent<GravityObject>().m_ParameterObject = data;
        return go;
    }

    static T AddSnapper<T>(GameObject go) where T : Snapper
    {
        T snapper = go.AddComponent<T>();
        // Each snapper gets its own DataSnapper with default values.
        snapper.m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
        return snapper;
    }

    // A holder whose trigger takes items by name or tag into one spot just in front of it.
    static T Holder<T>(string name, Vector3 position, string takes) where T : SnapperHolder
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        // The trigger collider is what items are dropped onto.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        T holder = go.AddComponent<T>();
        holder.m_ParameterObject = HolderData(takes);
        return holder;
    }

    static DataSnapperHolder HolderData(string takes)
    {
        DataSnapperHolder data = ScriptableObject.CreateInstance<DataSnapperHolder>();
        // One offset gives one spot, 1 unit nearer the camera on z. The same string is added as a
        // tag and as a name, so an item matches by either.
        data.m_CanOrder = false;
        data.m_Offsets.Add(new Vector3(0, 0, -1));
        data.m_SnapTags.Add(takes);
        data.m_SnapNames.Add(takes);
        return data;
    }

    static Krosnis Fire(Vector3 position)
    {
        Krosnis fire = Holder<Krosnis>("Krosnis", position, "Malka");
        GameObject go = fire.gameObject;
        GameObject flames = Child(go, "FlameParticle");
        // Four particle systems sit under FlameParticle, whose local scale the first fire test
        // reads.
        foreach (string name in new[] { "Fire_Lauzas", "Fire_Flame1", "Fire_Flame2", "SparksHit" })
            Child(flames, name).AddComponent<ParticleSystem>();
        Child(go, "SparksParticle").AddComponent<ParticleSystem>();
        Child(go, "GroundGlow");
        Child(go, "Malka_Glow").AddComponent<SVGRenderer>();
        // Two log objects; the first is active once the fire reaches level 2.
        fire.m_Malkos = new[] { Child(go, "Malka1"), Child(go, "Malka2") };
        return fire;
    }

    // The oven's controller: the tongue comes out for food and bakes it; the Bake clip's events swap the food and end the bake.
    static Kepykla Oven(Vector3 position, string input, GameObject output)
    {
        AnimatorController c = new AnimatorController();
        c.AddState("Idle", 1f, true);
        c.AddState("TongueOut", 0.5f);
        c.AddState("Bake", 3f);
        c.AddState("Click", 1f);
        // Triggers move Idle to TongueOut and then on to Bake or back. Bake and Click return to
        // Idle on their own.
        c.AddTransition("Idle", "TongueOut").AddCondition(Mode.If, 0, "TongueOut");
        c.AddTransition("TongueOut", "Idle").AddCondition(Mode.If, 0, "TongueIn");
        c.AddTransition("TongueOut", "Bake").AddCondition(Mode.If, 0, "Bake");
        c.AddTransition("Bake", "Idle", 1f);
        c.AddTransition("Idle", "Click").AddCondition(Mode.If, 0, "Click");
        c.AddTransition("Click", "Idle", 1f);
        c.AddBehaviour("Bake", ClipEvent.At(0.5f, "ObjectSwap"));
        c.AddBehaviour("Bake", ClipEvent.At(0.9f, "BakeEnded"));

        Kepykla oven = Holder<Kepykla>("Kepykla", position, input);
        oven.gameObject.AddComponent<AudioSource>();
        oven.gameObject.AddComponent<Animator>().runtimeController = c;
        // The snap spot is a child 1 unit toward the camera, matching the holder's single offset.
        oven.m_SnapSpot = Child(oven.gameObject, "SnapSpot", new Vector3(0, 0, -1)).transform;
        // A single recipe maps the input name to one output object, which KepyklaIC also lists.
        oven.m_Changables = new[] { new ChangableObject { m_Input = input, m_Outputs = new List<GameObject> { output } } };
        oven.gameObject.AddComponent<KepyklaIC>().m_Instances.Add(output);
        return oven;
    }

    static Metal MetalPiece(Vector3 position)
    {
        GameObject go = Item("Metal", position, "Metal");
        Metal metal = AddSnapper<Metal>(go);
        metal.m_ObjectID = -1;
        // Each metal is also a holder that takes Metal, which is what lets pieces stack on it.
        go.AddComponent<MetalStackSH>().m_ParameterObject = HolderData("Metal");
        Child(go, "Anim").AddComponent<Animator>();
        Child(go, "HotMetalSteamParticle").AddComponent<ParticleSystem>();
        GameObject body = Child(go, "Body");
        body.AddComponent<SVGRenderer>();
        // The body gets its own material on the SVG shader, whose _Color the tests read for the
        // red tint.
        body.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("SVG"));
        return metal;
    }

    static GameObject Weapon(string name)
    {
        GameObject go = Item(name, Vector3.zero);
        AddSnapper<Snapper>(go);
        // Weapons start inactive.
        go.SetActive(false);
        return go;
    }

    // The hammer's trigger finds the metal; the last of its weapons is the gold one.
    static Hammer HammerAt(Vector3 position, KalveSH forge, params GameObject[] weapons)
    {
        GameObject go = Item("Hammer", position);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        Child(Child(go, "Offset"), "Anim").AddComponent<Animator>();
        Hammer hammer = go.AddComponent<Hammer>();
        hammer.m_Instances.AddRange(weapons);
        hammer.m_NumGoldWeap = 1;
        hammer.m_Kalve = forge;
        return hammer;
    }

    static GameObject Ball(Vector3 position)
    {
        GameObject ball = Item("CannonBall", position);
        AddSnapper<Snapper>(ball);
        return ball;
    }

    // The cannon's controller: the barrel rises for a ball, the countdown burns the wick, Fire launches, the carriage rolls back.
    static CannonSnapperHolder Cannon(Vector3 position)
    {
        AnimatorController c = new AnimatorController();
        c.AddState("Idle", 1f, true);
        c.AddState("ReadyToFire", 0.5f);
        c.AddState("Countdown", 1f, true);
        c.AddState("Fire", 0.5f);
        c.AddState("CarriageToIdle", 1f);
        // Only the ReadyToFire bool raises or lowers the barrel. Fire starts the countdown, and
        // the later states advance on their own after 3, 1 and 1.
        c.AddTransition("Idle", "ReadyToFire").AddCondition(Mode.If, 0, "ReadyToFire");
        c.AddTransition("ReadyToFire", "Idle").AddCondition(Mode.IfNot, 0, "ReadyToFire");
        c.AddTransition("ReadyToFire", "Countdown").AddCondition(Mode.If, 0, "Fire");
        c.AddTransition("Countdown", "Fire", 3f);
        c.AddTransition("Fire", "CarriageToIdle", 1f);
        c.AddTransition("CarriageToIdle", "Idle", 1f);
        // Each active state carries its own cannon behaviour.
        c.AddBehaviour("ReadyToFire", ScriptableObject.CreateInstance<CannonReadyToFireStateBehavior>());
        c.AddBehaviour("Countdown", ScriptableObject.CreateInstance<CannonCountdownSeqStateBehavior>());
        c.AddBehaviour("Fire", ScriptableObject.CreateInstance<CannonFireStateBehavior>());
        c.AddBehaviour("CarriageToIdle", ScriptableObject.CreateInstance<CannonCarriageToIdleStateBehavior>());

        CannonSnapperHolder holder = Holder<CannonSnapperHolder>("Cannon", position, "CannonBall");
        GameObject go = holder.gameObject;
        go.AddComponent<Animator>().runtimeController = c;
        Child(go, "MoveEnd", new Vector3(-0.3f, 0.1f, -1));
        Cannon cannon = go.AddComponent<Cannon>();
        cannon.m_Particles = Child(go, "WickSparks");
        cannon.m_Particles.SetActive(false);
        cannon.m_Smoke = Child(go, "Smoke");
        cannon.m_Smoke.AddComponent<ParticleSystem>();
        cannon.m_Wick = Child(go, "Wick");
        cannon.m_Wick.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Wick"));
        // Five spark points run from x 0.5 down to −0.3 in steps of 0.2.
        for (int i = 0; i < 5; i++)
            cannon.m_Positions.Add(Child(go, "Spark" + i, new Vector3(0.5f - 0.2f * i, 0.3f, -1)).transform);
        return holder;
    }

    // Scene content: an event of an animation clip, calling the named method on the animator's object once per visit.
    class ClipEvent : StateMachineBehaviour
    {
        /// <summary>
        /// The normalized time within the state at which the message is sent; 0.5 means halfway.
        /// </summary>
        float m_Time;
        string m_Function;
        /// <summary>
        /// Set once the message goes out and cleared on entering the state, so each visit sends at
        /// most once.
        /// </summary>
        bool m_Sent;

        public static ClipEvent At(float normalizedTime, string function)
        {
            ClipEvent e = CreateInstance<ClipEvent>();
            e.m_Time = normalizedTime;
            e.m_Function = function;
            return e;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { m_Sent = false; }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Before m_Time nothing is sent; the first update at or past it sends, and later
            // updates in the same visit are skipped.
            if (m_Sent || stateInfo.normalizedTime < m_Time)
                return;
            m_Sent = true;
            // SendMessage calls the named method on the animator's game object.
            animator.gameObject.SendMessage(m_Function);
        }
    }
}
