using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Paired play (job J31), in the host's scene: its WifiDirectReceiver advertises; a peer device in the same process connects.
public class WifiTests : GameTest
{
	GameObject m_Box;

	// The other device: it keeps every message the scene's device sends it.
	class Peer : WifiDirectBase
	{
		public List<string> m_Messages = new List<string>();
		public override void onMessage(string message) { m_Messages.Add(message); }
	}

	public WifiTests()
	{
		Set("UNITY_HOST_MAP", "functions.example=" + m_Dir + ";functions.studio.example=" + m_Dir);
		Set("WIFI_DIRECT_DIR", Path.Combine(m_Dir, "wifi"));
		AtIntro();
		Scenes.Register();
		Engine.LoadScene(Scenes.Main);
		Engine.Run(0.5f);
		m_Box = RegisterManager.GetAllElements().Single(e => e.m_Object.name == "Box").m_Object;
	}

	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void DragSentToThePeerMovesTheSameObjectAndLevelSyncLoadsTheWorld()
	{
		// The advertiser loads its world, leaves the intro and sends the world as the first message.
		Peer peer = ConnectedPeer();
		Assert.False(Intro.m_Enabled);
		string levelSync = peer.m_Messages[0];
		Assert.Equal(ActionType.LevelSync, Events(levelSync).Single().eventType);
		Engine.Run(2f);
		Vector3 before = m_Box.transform.position;

		Touch(before, TouchPhase.Began);
		Touch(new Vector2(0f, 5f), TouchPhase.Moved);
		Touch(new Vector2(-4f, 6f), TouchPhase.Moved);
		Touch(new Vector2(-4f, 6f), TouchPhase.Ended);
		RunUntil(() => Events(peer.m_Messages.Last()).Any(e => e.eventType == ActionType.Up));
		Engine.Run(2f);
		Vector3 after = m_Box.transform.position;
		Assert.Equal(-4f, after.x, 2);

		// The peer's events replayed here move the box from where it was to where the drag left it.
		m_Box.transform.position = before;
		foreach (string message in peer.m_Messages.Skip(1))
		{
			Assert.All(Events(message), e => Assert.Equal(RegisterManager.GetRegisteredObjectID(m_Box), e.objectID));
			WifiDirectManager.OnMessageReceived(message);
			Engine.Step();
		}
		Engine.Run(2f);
		Assert.Equal(after.x, m_Box.transform.position.x, 2);
		Assert.Equal(after.y, m_Box.transform.position.y, 2);

		// The world sent on connecting puts it back where it was then.
		WifiDirectManager.OnMessageReceived(levelSync);
		Engine.Run(3f);
		SaveData world = JsonUtility.FromJson<SaveData>(Events(levelSync)[0].data);
		Vector3 then = world.m_ObjectData.Single(o => o.id == RegisterManager.GetRegisteredObjectID(m_Box)).p;
		Assert.Equal(then.x, m_Box.transform.position.x, 2);
		Assert.Equal(then.y, m_Box.transform.position.y, 2);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void UnknownObjectsAreSkippedAndEventsAfterALevelSyncAreDropped()
	{
		// The room is shown and its box has landed, so no fall of its own moves it afterwards.
		CameraControll.CallSwitchFloorFast(0);
		Engine.Run(2f);
		int box = RegisterManager.GetRegisteredObjectID(m_Box);
		WifiDirectManager.OnMessageReceived(Message(Hold(99999, 0f, 5f), Hold(box, -2f, 5f)));
		Assert.Equal(new Vector2(-2f, 5f), (Vector2)m_Box.transform.position);

		// The world loads after the fade; the event behind it is never applied.
		string world = JsonConvert.SerializeObject(SaveManager.GetData());
		m_Box.transform.position = new Vector3(4f, 5f, 0f);
		WifiDirectManager.OnMessageReceived(Message(new WifiJSON { eventType = ActionType.LevelSync, data = world }, Hold(box, 6f, 5f)));
		Assert.Equal(new Vector2(4f, 5f), (Vector2)m_Box.transform.position);
		Engine.Run(3f);
		Assert.Equal(new Vector2(-2f, 5f), (Vector2)m_Box.transform.position);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AnObjectLetGoByAFloorSwitchSendsItsUpAtTheFingersWorldPoint()
	{
		Peer peer = ConnectedPeer();
		Engine.Run(2f);
		int box = RegisterManager.GetRegisteredObjectID(m_Box);

		// A second finger takes the elevator while the first holds the box: the switch lets the box go.
		Vector2 at = m_Box.transform.position;
		Vector2 button = CameraControll.CallGetCurrentFloorObject().transform.Find("ElevatorButton2").position;
		Touch(at, TouchPhase.Began);
		Touch(button, TouchPhase.Began, 1);
		Touch(button, TouchPhase.Ended, 1);
		RunUntil(() => peer.m_Messages.Any(m => Events(m).Any(e => e.objectID == box && e.eventType == ActionType.Up)));
		WifiJSON up = peer.m_Messages.SelectMany(Events).First(e => e.objectID == box && e.eventType == ActionType.Up);
		float3 sent = JsonConvert.DeserializeObject<float3>(up.data);
		Assert.Equal(at.x, sent.x, 2);
		Assert.Equal(at.y, sent.y, 2);
		Assert.Empty(m_Errors);
	}

	// A second device that finds the game, connects, and has received the first message (the world).
	static Peer ConnectedPeer()
	{
		Peer peer = new GameObject("Peer").AddComponent<Peer>();
		peer.discoverServices();
		peer.connectToService(peer.m_ServiceRecords.Keys.Single());
		RunUntil(() => peer.m_Messages.Count == 1);
		return peer;
	}

	static WifiJSON Hold(int objectID, float x, float y)
	{
		return new WifiJSON { objectID = objectID, eventType = ActionType.Hold, data = JsonConvert.SerializeObject(new float3(x, y, 0f)) };
	}

	static string Message(params WifiJSON[] events) { return JsonConvert.SerializeObject(events); }

	static List<WifiJSON> Events(string message) { return JsonConvert.DeserializeObject<List<WifiJSON>>(message); }

	// The plug-in's connection and reader threads hand over to the next frames, so frames run until they have.
	static void RunUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
			Engine.Step();
			Thread.Sleep(1);
		}
	}
}
