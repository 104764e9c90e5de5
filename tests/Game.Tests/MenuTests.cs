/*
 * Drives the game's menus through the GUI hierarchy: from the intro to the island map, the room
 * list and into a room, and back again with the back buttons and the Escape key. The constructor
 * clears store purchases, boots the game and runs it for half a second before each test. Dispose
 * clears purchases again so no unlock carries into the next test. The helpers find GUI nodes by
 * path, press a node and wait for the transition, and count analytics touch events, so each check
 * reads the state after the timed animations have finished.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// The settings and the cleared store are put in place before Scenes.Boot loads, so boot starts
	/// from them; the half-second run lets boot hand over to Scenes.Main, which the first test
	/// asserts is the active scene.
	/// </summary>
	public MenuTests()
	{
		// The banner server is a local empty folder, so nothing leaves the machine.
		Set("UNITY_HOST_MAP", "functions.example=" + m_Dir + ";functions.studio.example=" + m_Dir);
		Set("WIFI_DIRECT_DIR", Path.Combine(m_Dir, "wifi"));
		AppStore.ClearPurchasesForTest();
		AtIntro();
		Scenes.Register();
		Engine.LoadScene(Scenes.Boot);
		Engine.Run(0.5f);
	}

	public override void Dispose()
	{
		AppStore.ClearPurchasesForTest();
		base.Dispose();
	}

	/// <summary>
	/// Paths are relative to the GUI root from GameHUD.CallGetGUI; Transform.Find returns null for
	/// a path that does not exist, so a wrong path fails in the caller with a
	/// NullReferenceException.
	/// </summary>
	static Transform Gui(string path) { return GameHUD.CallGetGUI().transform.Find(path); }

	/// <summary>
	/// Fails with the path as the message when Program.Press reports that the press did not happen;
	/// the default 1.5 s wait lets the menu transition finish before the caller checks state.
	/// </summary>
	static void Press(string path, float wait = 1.5f)
	{
		Assert.True(Program.Press(path), path);
		Engine.Run(wait);
	}

	static void Escape()
	{
		// The Step after the key press lets one frame see the key before the longer timed run.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Engine.Run(1.5f);
	}

	static int GuiEvents(string name)
	{
		// Counts only "Gui_touch" events whose parameters contain the key "Gt_" plus name, so a
		// button pressed twice counts 2.
		return FirebaseAnalytics.Events.Count(e => e.Name == "Gui_touch" && e.Parameters.ContainsKey("Gt_" + name));
	}

	[Fact]
	public void PlayIslandAndRoomPutTheCameraOnThatFloorAndSideWithInputsOn()
	{
		Assert.Equal(Scenes.Main, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(Intro.m_Enabled);
		Assert.True(Gui("Intro").gameObject.activeSelf);

		// Pressed without the Press helper so the start of the transition (the IntroEnd state and
		// the MapStart animation) can be checked before any time runs.
		Assert.True(Program.Press("Intro/Background/PlayScale/PlayButton"));
		Assert.True(Gui("Intro/Background").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IntroEnd"));
		Assert.True(Gui("Map/MapParent").GetComponent<Animation>().IsPlaying("MapStart"));
		Engine.Run(1.5f);
		Assert.False(Intro.m_Enabled);
		Assert.False(Gui("Intro").gameObject.activeSelf);
		Assert.True(Gui("Map").gameObject.activeSelf);

		Press("Map/MapParent/Island0");
		Assert.False(Gui("Map").gameObject.activeSelf);
		Assert.True(Gui("LevelSelect").gameObject.activeSelf);

		// Floor2 Right is floor 1, side 2; a second room pressed during the fade is ignored.
		Assert.True(Program.Press("LevelSelect/Background_Bounce/SelectionParent/Floor2 Right"));
		// The game counts as entered right after the first room press, before the fade ends; the
		// Floor3 Left press below then finds it in game and is ignored, which the event counts
		// confirm.
		Assert.True(GameHUD.m_IsInGame);
		Assert.True(Program.Press("LevelSelect/Background_Bounce/SelectionParent/Floor3 Left"));
		Engine.Run(1.5f);
		CameraControll cam = CameraControll.m_Instance;
		Vector3 position = cam.m_Camera.transform.position;
		// Side 2 is index 1 of m_SideXPositions, whose z field holds the camera x; for floor 1 the
		// camera centre sits one orthographicSize above m_FloorRects[1].y.
		Assert.Equal(cam.m_SideXPositions[1].z, position.x, 3);
		Assert.Equal(cam.m_FloorRects[1].y + cam.m_Camera.orthographicSize, position.y, 3);
		// Only the entered floor's object stays active; the other two floors are hidden.
		Assert.Equal(new[] { false, true, false }, cam.m_FloorObjects.Select(f => f.activeSelf));
		Assert.False(Gui("LevelSelect").gameObject.activeSelf);
		Assert.False(Intro.CheckIfInIntro());
		// The audio listener moves from the GUI camera to the game camera once in a room.
		Assert.True(cam.GetComponent<AudioListener>().enabled);
		Assert.False(App._Instance.transform.Find("GUICamera").GetComponent<AudioListener>().enabled);
		Assert.Equal(1, GuiEvents("Island_part_select_Floor2 Right_1_2_button"));
		Assert.Equal(0, GuiEvents("Island_part_select_Floor3 Left_2_1_button"));

		// Inputs are on: a drag to the right on the background pans the camera to the left.
		Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Engine.Touch(0, from, TouchPhase.Began);
		Engine.Step();
		Engine.Touch(0, from + new Vector2(100f, 0f), TouchPhase.Moved);
		Engine.Step();
		Engine.Touch(0, from + new Vector2(100f, 0f), TouchPhase.Ended);
		Engine.Step();
		Engine.Run(0.5f);
		// position was copied before the drag, so this checks a move of more than 0.1 to the left.
		Assert.True(cam.m_Camera.transform.position.x < position.x - 0.1f);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void BackAndEscapeGoBackOneStep()
	{
		Press("Intro/Background/PlayScale/PlayButton");
		// The MoreApps button is hidden on the map and shows again once the intro returns.
		Assert.False(Gui("MoreApps/Button").gameObject.activeSelf);
		Press("Map/MapParent/Island0");
		// Escape from the room list returns to the map, the same as LevelSelect/Back below.
		Escape();
		Assert.True(Gui("Map").gameObject.activeSelf);
		Assert.False(Gui("LevelSelect").gameObject.activeSelf);

		Press("Map/MapParent/Island0");
		Press("LevelSelect/Back");
		Assert.True(Gui("Map").gameObject.activeSelf);
		Assert.False(Gui("LevelSelect").gameObject.activeSelf);

		// Back on the map plays MapEnd, whose end closes the map, and brings the intro back.
		Assert.True(Program.Press("Map/Back"));
		Assert.True(Gui("Map/MapParent").GetComponent<Animation>().IsPlaying("MapEnd"));
		Assert.True(Gui("Intro/Background").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FromIslandsToIntro"));
		Engine.Run(1.5f);
		Assert.False(Gui("Map").gameObject.activeSelf);
		Assert.True(Intro.m_Enabled);
		Assert.True(Gui("MoreApps/Button").gameObject.activeSelf);

		// Escape on the intro has no step to go back to.
		Escape();
		// The Escape on the intro logged nothing, so the count is still the 1 from the map's back
		// button.
		Assert.Equal(1, GuiEvents("Map_back_to_intro_button"));
		Assert.True(Intro.m_Enabled);

		Press("Intro/Background/PlayScale/PlayButton");
		Escape();
		// Escape on the map logs the same event as the map's back button and returns to the intro.
		Assert.Equal(2, GuiEvents("Map_back_to_intro_button"));
		Assert.False(Gui("Map").gameObject.activeSelf);
		Assert.True(Gui("Intro").gameObject.activeSelf);
		Assert.False(GameHUD.m_IsInGame);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void LockIconsFollowTheStoreAndChangeOnReload()
	{
		// Both read the lock icons of every room picture, in Gui.RoomPictures order, on each call,
		// so they always show the current state.
		bool[] Locked() => global::Gui.RoomPictures.Select(p => Gui("LevelSelect/Background_Bounce/" + p + "/Locks/Locked").gameObject.activeSelf).ToArray();
		bool[] Unlocked() => global::Gui.RoomPictures.Select(p => Gui("LevelSelect/Background_Bounce/" + p + "/Locks/Unlocked").gameObject.activeSelf).ToArray();
		Assert.All(Locked(), Assert.True);
		Assert.All(Unlocked(), Assert.False);

		// Icons are set at start, so a purchase shows after the map's Reload, which reopens the map.
		AppStore.SetPurchasedForTest(UnlockType.Unlock_floor2.ToString());
		Assert.All(Locked(), Assert.True);
		Press("Intro/Background/PlayScale/PlayButton");
		Press("Map/Reload");
		Assert.True(Gui("Map").gameObject.activeSelf);
		Assert.False(Intro.m_Enabled);
		// With Unlock_floor2 bought, only the fourth and fifth pictures switch to unlocked; the
		// other five stay locked.
		Assert.Equal(new[] { true, true, true, false, false, true, true }, Locked());
		Assert.Equal(new[] { false, false, false, true, true, false, false }, Unlocked());

		AppStore.SetPurchasedForTest(UnlockType.Unlock_all.ToString());
		Press("Map/Reload");
		Assert.All(Locked(), Assert.False);
		Assert.All(Unlocked(), Assert.True);
		AppStore.ClearPurchasesForTest();
		Press("Map/Back");
		Assert.Empty(m_Errors);
	}
}
