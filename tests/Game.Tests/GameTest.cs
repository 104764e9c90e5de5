using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// What the game's tests start from: a fresh engine and static game state, save files and PlayerPrefs in a folder of
// the test's own (settings changed with Set are put back at the end), and the errors the game logs in m_Errors.
public abstract class GameTest : IDisposable
{
	protected readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
	protected readonly List<string> m_Errors = new List<string>();
	readonly Dictionary<string, string> m_Saved = new Dictionary<string, string>();

	protected GameTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(m_Dir);
		Set("UNITY_PERSISTENT_DATA_PATH", m_Dir);
		GravityManager.m_FallingObjects.Clear();
		InputProcess.EnableInputs(true);
		FirebaseAnalytics.ClearRecorded();
		CollectErrors();
	}

	public virtual void Dispose()
	{
		foreach (KeyValuePair<string, string> setting in m_Saved)
			Environment.SetEnvironmentVariable(setting.Key, setting.Value);
		if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
	}

	protected void Set(string name, string value)
	{
		if (!m_Saved.ContainsKey(name)) m_Saved[name] = Environment.GetEnvironmentVariable(name);
		Environment.SetEnvironmentVariable(name, value);
	}

	// Engine.Reset drops the log's listeners, so a test that resets again collects again.
	protected void CollectErrors()
	{
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception) m_Errors.Add(message + "\n" + stack);
		};
	}

	protected void NoErrors()
	{
		Assert.True(m_Errors.Count == 0, string.Join("\n", m_Errors));
	}

	// The game as it starts: at the intro, not in a room.
	protected static void AtIntro()
	{
		GameHUD.m_IsInGame = false;
		Intro.m_Enabled = true;
		Intro.SetInIntro(true);
	}

	// The host's main scene with a test's objects (extra gets the floor's room), entered on that floor as the room
	// list hands over to the game.
	protected static void LoadRoom(int floor, Action<Transform> extra = null)
	{
		Engine.AddScene("Test", () =>
		{
			Scenes.BuildMain();
			extra?.Invoke(Object.FindObjectOfType<CameraControll>().m_FloorObjects[floor].transform);
		});
		Engine.LoadScene("Test");
		Engine.Step();
		CameraControll.CallSwitchFloorFast(floor, 0);
		GameHUD.CallReactivateButtons();
		InputProcess.EnableInputs(true);
		Engine.Run(1f);
	}

	// From the intro through the map and the room list into a room of island 0, as a player goes.
	protected static void EnterRoom(string room)
	{
		Assert.True(Program.Press("Intro/Background/PlayScale/PlayButton"));
		Engine.Run(1.5f);
		Assert.True(Program.Press("Map/MapParent/Island0"));
		Engine.Run(1.5f);
		Assert.True(Program.Press("LevelSelect/Background_Bounce/SelectionParent/" + room));
		Engine.Run(1.5f);
		Assert.True(GameHUD.m_IsInGame);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().Single(c => c.name == name);
	}

	protected static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	protected static void Touch(Vector3 world, TouchPhase phase, int finger = 0)
	{
		Engine.Touch(finger, Camera.main.WorldToScreenPoint(world), phase);
		Engine.Step();
	}

	protected static void Tap(Vector3 world)
	{
		Touch(world, TouchPhase.Began);
		Touch(world, TouchPhase.Ended);
	}

	// Drags the held finger to `to` over 20 frames and keeps it there a quarter of a second.
	protected static void Move(Vector2 from, Vector2 to)
	{
		for (int i = 1; i <= 20; i++)
			Touch(Vector2.Lerp(from, to, i / 20f), TouchPhase.Moved);
		for (int i = 0; i < 15; i++)
			Touch(to, TouchPhase.Stationary);
	}

	protected static void Drag(Vector2 from, Vector2 to, bool press = true)
	{
		if (press)
			Touch(from, TouchPhase.Began);
		Move(from, to);
		Touch(to, TouchPhase.Ended);
	}
}
