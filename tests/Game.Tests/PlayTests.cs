using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

// Touch, dragging, camera, gravity, depth, elevator, sounds and effects (jobs J03 to J08, J27, J28), in the host's room.
public class PlayTests : GameTest
{
    GravityObject m_Box;

    [Fact]
    public void TapIsAClickAndALongPressIsNot()
    {
        Load(0, 0);
        int clicks = 0;
        GameObject target = new GameObject("Target");
        target.transform.position = m_Box.transform.position;
        m_Box.AddEvent(ActionType.Click, target, () => clicks++);

        Touch(m_Box.transform.position, TouchPhase.Began);
        Assert.True(m_Box.m_Pressed);
        Assert.Equal((int)LayerManager.Layers.Pressed, m_Box.gameObject.layer);
        Touch(m_Box.transform.position, TouchPhase.Ended);
        Assert.Equal(1, clicks);
        Assert.False(m_Box.m_Pressed);
        Assert.Equal((int)LayerManager.Layers.Default, m_Box.gameObject.layer);

        Engine.Run(0.5f);
        Touch(m_Box.transform.position, TouchPhase.Began);
        Engine.Run(0.5f);
        Touch(m_Box.transform.position, TouchPhase.Ended);
        Assert.Equal(1, clicks);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void DragMovesTheObjectWithTheFingerWithinItsLimits()
    {
        Load(0, 0);
        Drag(m_Box.transform.position, new Vector2(0f, 5f));
        // Once the pick offset has eased in, the object rides 0.6 above the finger.
        Assert.Equal(0f, m_Box.transform.position.x, 3);
        Assert.Equal(5.6f, m_Box.transform.position.y, 3);

        Move(new Vector2(0f, 5f), new Vector2(0f, 9f));
        Assert.Equal(8f, m_Box.transform.position.y, 3);
        Touch(new Vector2(0f, 9f), TouchPhase.Ended);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void DragOnEmptySpaceMovesTheCameraWithinTheFloorRect()
    {
        Load(0, 0);
        Transform camera = Camera.main.transform;
        float halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        float hardLimit = 12f - halfWidth;

        Drag(new Vector2(9f, 7f), new Vector2(2f, 7f));
        // While the finger is down the view may pass the floor's edge by the soft offset (1), no further.
        Assert.InRange(camera.position.x, hardLimit + 0.5f, hardLimit + 1f + 1e-3f);
        Touch(new Vector2(2f, 7f), TouchPhase.Ended);
        Engine.Run(2f);
        Assert.Equal(hardLimit, camera.position.x, 2);
        Assert.Equal(5f, camera.position.y);
        Assert.Equal(-50f, camera.position.z);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void HoldingAnObjectAtAScreenEdgeScrollsTheViewThatWayUpToTheFloorsSoftEdge()
    {
        Load(0, 0);
        Transform camera = Camera.main.transform;
        Transform sword = Object.FindObjectsOfType<Mount>().Single(m => m.name == "Sword").transform;
        float halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        float softLimit = 12f - halfWidth + 1f;

        // The finger stays at 97% of the screen's width while the view moves under it.
        Drag(sword.position, new Vector2(0.94f * halfWidth, 4f));
        Engine.Run(7f);
        Assert.Equal(softLimit, camera.position.x, 2);

        Move(new Vector2(softLimit + 0.94f * halfWidth, 4f), new Vector2(softLimit - 0.94f * halfWidth, 4f));
        Engine.Run(13f);
        Assert.Equal(-softLimit, camera.position.x, 2);
        Touch(new Vector2(-softLimit - 0.94f * halfWidth, 4f), TouchPhase.Ended);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ReleasedObjectFallsOntoTheTableBelowNotTheGround()
    {
        Load(0, 0);
        Drag(m_Box.transform.position, new Vector2(4f, 6.9f));
        Touch(new Vector2(4f, 6.9f), TouchPhase.Ended);
        Assert.Contains(m_Box.gameObject, GravityManager.m_FallingObjects);
        Assert.True(m_Box.m_IsFalling);

        Engine.Run(1f);
        Assert.DoesNotContain(m_Box.gameObject, GravityManager.m_FallingObjects);
        Assert.False(m_Box.m_IsFalling);
        Assert.Equal("Table", m_Box.transform.parent.name);
        Assert.Equal(4f, m_Box.transform.position.x, 3);
        // The bottom line rests on the table's top (y 3).
        Assert.Equal(3f, m_Box.m_Bottom.GetCenterPoint().y, 3);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void DepthFollowsThePlaceInTheFloorRect()
    {
        Load(0, 0);
        // At start the box fell onto the table (z -1), whose z is added.
        Assert.Equal(Depth(m_Box.transform.position, ZLayer.Idle) - 1f, m_Box.transform.position.z, 3);

        Drag(m_Box.transform.position, new Vector2(-3f, 5f));
        Assert.Equal(Depth(m_Box.transform.position, ZLayer.Selected), m_Box.transform.position.z, 3);
        Touch(new Vector2(-3f, 5f), TouchPhase.Ended);
        Engine.Run(1f);
        Assert.Equal("Ground", m_Box.transform.parent.name);
        Assert.Equal(Depth(m_Box.transform.position, ZLayer.Idle), m_Box.transform.position.z, 3);
        Assert.Equal(0, m_Box.m_Floor);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ACharacterDroppedAtAnothersDepthIsSpreadFromItByTheFullGap()
    {
        Character knight = null, squire = null;
        LoadRoom(0, room =>
        {
            knight = Object.FindObjectsOfType<Character>().Single(c => c.name == "Knight");
            squire = RoomCharacters.BuildCharacter("Squire", room, new Vector3(-4f, 1.5f, 0f));
            // Characters that can sit snap into seats; those on the floor are spread in depth.
            knight.gameObject.AddComponent<Snapper>().m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
            squire.gameObject.AddComponent<Snapper>().m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
        });
        // The squire lands a step beside the knight, almost at its depth.
        Vector2 grip = squire.transform.position + Vector3.up;
        Vector2 to = grip + new Vector2(knight.transform.position.x - squire.transform.position.x + 0.05f, 1f);
        Drag(grip, to);
        Touch(to, TouchPhase.Ended);
        Engine.Run(1f);
        Assert.True(Mathf.Abs(knight.transform.position.z - squire.transform.position.z) >= 0.12f);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ElevatorButtonTakesTheCarTheCameraAndTheCarriedObjectsToItsFloor()
    {
        Load(0, 1);
        Transform car = Elevator.CallGetElevator().transform;
        Drag(m_Box.transform.position, new Vector2(-10.5f, 4f));
        Touch(new Vector2(-10.5f, 4f), TouchPhase.Ended);
        Engine.Run(1f);
        Assert.Same(car, m_Box.transform.parent);

        Transform button = CameraControll.CallGetCurrentFloorObject().transform.Find("ElevatorButton2");
        Touch(button.position, TouchPhase.Began);
        Assert.False(button.Find("Idle").GetComponent<Renderer>().enabled);
        Touch(button.position, TouchPhase.Ended);
        Assert.True(button.Find("Idle").GetComponent<Renderer>().enabled);
        Assert.Equal(1, CameraControll.CallGetCurrentFloor());
        Assert.Equal(1, m_Box.m_Floor);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "Gui_touch" && e.Parameters.ContainsKey("Gt_Game_ElevatorButton2"));
        Assert.Contains(FirebaseAnalytics.Events, e => e.Parameters.ContainsKey("Stt_Elevator_objects_moved"));

        Engine.Run(3.5f);
        Assert.Equal(Room.FloorHeight + 1f, car.localPosition.y, 3);
        Assert.Equal(Room.FloorHeight + 1.5f, m_Box.transform.position.y, 3);
        Assert.Equal(Room.FloorHeight + 5f, Camera.main.transform.position.y, 3);
        List<GameObject> floors = Object.FindObjectOfType<CameraControll>().m_FloorObjects;
        Assert.Equal(new[] { false, true, false }, floors.Select(f => f.activeSelf));
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void DropPlaysItsSoundAndTheCarsLandingEffectComesAndGoes()
    {
        Load(0, 1);
        Drag(m_Box.transform.position, new Vector2(-3f, 5f));
        Touch(new Vector2(-3f, 5f), TouchPhase.Ended);
        Engine.Run(0.5f);
        AudioSource drop = Sound(DropSounds.Drop);
        Assert.True(drop.isPlaying);
        Assert.Same(m_Box.transform, drop.transform.parent);
        Engine.Run(1f);
        Assert.True(drop == null);

        Tap(CameraControll.CallGetCurrentFloorObject().transform.Find("ElevatorButton3").position);
        Engine.Run(1.5f);
        Assert.True(Sound(CastleSounds.ElevatorLoop).isPlaying);
        Engine.Run(1.6f);
        Assert.Null(Sound(CastleSounds.ElevatorLoop));
        Assert.True(Sound(CastleSounds.ElevatorStop).isPlaying);
        GameObject effect = Object.FindObjectsOfType<Transform>().Single(t => t.name == "RockShardsLine(Clone)").gameObject;
        Assert.Equal(new Vector3(6.2f, 2f * Room.FloorHeight + 10f, 15f), effect.transform.position);
        Engine.Run(3f);
        Assert.True(effect == null);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void TouchOverNothingSecondFingerAndReleaseOverEmptySpace()
    {
        Load(0, 0);
        Transform camera = Camera.main.transform;

        // The table is a collider, but not on a layer that input processes: nothing is pressed, the view stays.
        Tap(new Vector2(2.2f, 2f));
        Assert.DoesNotContain(Object.FindObjectsOfType<InteractableObject>(), o => o.m_Pressed);
        Assert.Equal(0f, camera.position.x);

        // Over the pit nothing is below: the box lands at the floor line, slid onto the nearest ledge (x 6.5).
        Drag(m_Box.transform.position, new Vector2(7.3f, 5f));
        Touch(new Vector2(7.3f, 5f), TouchPhase.Ended);
        Engine.Run(1f);
        Assert.Equal("Ground", m_Box.transform.parent.name);
        Assert.Equal(0f, m_Box.m_Bottom.GetCenterPoint().y, 3);
        Assert.True(m_Box.m_Bottom.GetRightSidePoint().x <= 6.5f + 1e-3f);
        Assert.Empty(GravityManager.m_FallingObjects);

        // A second finger on the held object pans the view; the object stays with the first finger.
        Vector2 right = (Vector2)m_Box.transform.position + new Vector2(3f, 0f);
        Vector3 grip = Camera.main.WorldToScreenPoint(m_Box.transform.position);
        Touch(m_Box.transform.position, TouchPhase.Began);
        Touch(m_Box.transform.position, TouchPhase.Began, 1);
        Move(m_Box.transform.position, right, 1);
        Assert.True(camera.position.x < -1f);
        Assert.Equal(Camera.main.ScreenToWorldPoint(grip).x, m_Box.transform.position.x, 1);
        Touch(right, TouchPhase.Ended, 1);
        Touch(Camera.main.ScreenToWorldPoint(grip), TouchPhase.Ended);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void AnEdgeOverThePitLandsOnTheGroundAndAFallWithNothingBelowEndsOnTheFloorLine()
    {
        Load(0, 0);
        // Only the left edge is over the ground: the box lands on it (top y 1), not in the pit.
        Drag(m_Box.transform.position, new Vector2(6.6f, 5f));
        Touch(new Vector2(6.6f, 5f), TouchPhase.Ended);
        Engine.Run(1f);
        Assert.Equal("Ground", m_Box.transform.parent.name);
        Assert.Equal(1f, m_Box.m_Bottom.GetCenterPoint().y, 3);

        // An object that lands only on tables, away from the table, finds no surface at all: it falls to the floor line.
        GravityObject ball = Body("Ball", new Vector3(-5f, 6f, 0f)).AddComponent<GravityObject>();
        DataGravityObject data = ScriptableObject.CreateInstance<DataGravityObject>();
        data.m_FallOnStart = true;
        data.m_Mask = 1 << (int)LayerManager.Layers.GroundTable;
        ball.m_ParameterObject = data;
        Engine.Run(1.5f);
        Assert.Empty(GravityManager.m_FallingObjects);
        Assert.False(ball.m_IsFalling);
        Assert.Equal(0f, ball.m_Bottom.GetCenterPoint().y, 3);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ASlidingObjectReleasedAfterAShortDragStartsItsRide()
    {
        Load(0, 0);
        InertableObject sled = Body("Sled", new Vector3(-7f, 6f, 0f)).AddComponent<InertableObject>();
        DataGravityObject data = ScriptableObject.CreateInstance<DataGravityObject>();
        data.m_Mask = 1 << (int)LayerManager.Layers.Ground;
        sled.m_ParameterObject = data;
        sled.m_CanSlide = true;
        int rides = 0;
        sled.m_StartRide = () => rides++;
        Engine.Step();

        // Two frames of drag, fewer than the four samples averaged.
        Touch(new Vector2(-7f, 6f), TouchPhase.Began);
        Touch(new Vector2(-6.9f, 6f), TouchPhase.Moved);
        Touch(new Vector2(-6.8f, 6f), TouchPhase.Moved);
        Touch(new Vector2(-6.8f, 6f), TouchPhase.Ended);
        Engine.Run(0.5f);
        Assert.Equal(1, rides);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void AFingerIsKnownByItsIdNotByItsPlaceInTheTouchList()
    {
        Load(0, 0);
        Transform camera = Camera.main.transform;

        // Finger 1 alone is the list's first touch: over the GUI its press grabs nothing below.
        EventSystem.pointersOverGameObject.Add(1);
        Touch(m_Box.transform.position, TouchPhase.Began, 1);
        Assert.False(m_Box.m_Pressed);
        Touch(m_Box.transform.position, TouchPhase.Ended, 1);
        EventSystem.pointersOverGameObject.Clear();

        // Over empty space it pans the view.
        Touch(new Vector2(9f, 7f), TouchPhase.Began, 1);
        Move(new Vector2(9f, 7f), new Vector2(2f, 7f), 1);
        Assert.True(camera.position.x > 2f);
        Touch(new Vector2(2f, 7f), TouchPhase.Ended, 1);
        Assert.Empty(m_Errors);
    }

    // A body on floor 0 as the host builds its box: collider, rigidbody and a bottom line 0.5 below, 0.8 wide.
    static GameObject Body(string name, Vector3 position)
    {
        GameObject go = Make(name, Object.FindObjectOfType<CameraControll>().m_FloorObjects[0].transform, position);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        ObjectBottom bottom = go.AddComponent<ObjectBottom>();
        bottom.m_Center = new Vector3(0f, -0.5f, 0f);
        bottom.m_Width = 0.8f;
        return go;
    }

    // The host's main scene, entered on a floor and side as the room list hands over to the game.
    void Load(int floor, int side)
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Main);
        Engine.Step();
        CameraControll.CallSwitchFloorFast(floor, side);
        InputProcess.EnableInputs(true);
        Engine.Run(1f);
        m_Box = Object.FindObjectsOfType<GravityObject>().Single(g => g.name == "Box");
    }

    // OrderedObject's rule: the bottom point normalised in floor 0's rect (-12, 0, 24, 10), 5 more per layer.
    static float Depth(Vector3 position, ZLayer layer)
    {
        return -10f * (position.x + 12f) / 24f - 10f * (1f - (position.y - 0.5f) / 10f) - 5f * (int)layer;
    }

    static AudioSource Sound(string key)
    {
        return Object.FindObjectsOfType<AudioSource>().SingleOrDefault(s => s.clip != null && s.clip.name == key);
    }

    // Moves the finger to `to` over 20 frames, then holds it there a quarter of a second.
    static void Move(Vector2 from, Vector2 to, int finger = 0)
    {
        for (int i = 1; i <= 20; i++)
            Touch(Vector2.Lerp(from, to, i / 20f), TouchPhase.Moved, finger);
        Engine.Run(0.25f);
    }

    static void Drag(Vector2 from, Vector2 to)
    {
        Touch(from, TouchPhase.Began);
        Move(from, to);
    }
}
