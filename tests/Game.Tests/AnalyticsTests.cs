using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Core;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Analytics, remote config, the cross-promotion video and the side banner (jobs J32 to J34), in the host's scene with
// the stand-in server (stubs/Server).
public class AnalyticsTests : GameTest
{
	readonly TextWriter m_Out = Console.Out;
	readonly StringWriter m_Printed = new StringWriter();
	string m_Version = Guid.NewGuid().ToString();

	public AnalyticsTests()
	{
		Set("FIREBASE_REMOTE_CONFIG", Path.Combine(m_Dir, "remote-config.json"));
		RemoteConfig();
		Console.SetOut(m_Printed);
	}

	public override void Dispose()
	{
		Console.SetOut(m_Out);
		base.Dispose();
	}

	[Fact]
	public void TapsGoOutInBatchesAndASingleTimeEventOncePerInstall()
	{
		Launch(BuildPicture);
		EnterRoom();
		GravityObject box = Object.FindObjectsOfType<GravityObject>().Single(g => g.name == "Box");
		for (int i = 0; i < 100; i++)
			Tap(box.transform.position);
		Assert.Empty(Events("Object_touch"));
		Tap(box.transform.position);
		Assert.Equal(101L, Assert.Single(Events("Object_touch")).Parameters["Ot_Box"]);

		Tap(box.transform.position);
		Tap(box.transform.position);
		// Unity sends OnApplicationFocus(false) when the app loses focus.
		AnalyticsManager.Instance.OnApplicationFocus(false);
		Assert.Equal(2L, Events("Object_touch")[1].Parameters["Ot_Box"]);

		Vector3 picture = Object.FindObjectOfType<PictureSnapper>().transform.position;
		Tap(picture);
		Tap(picture);
		Assert.True(Assert.Single(Events("Single_time_touch")).Parameters.ContainsKey("Stt_Picture_revealed"));

		// A later launch on the same install sends it no more.
		Launch(BuildPicture);
		EnterRoom();
		Tap(picture);
		Assert.Single(Events("Single_time_touch"));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void NewVersionFetchesTheVideoAppsAndTheMapButtonPlaysAVideoAsOftenAsTheDailyCountAllows()
	{
		Launch();
		CrossPromoteVideo promo = CrossPromoteVideo.m_Instance;
		Assert.Equal(m_Version, PlayerPrefs.GetString("CrossPromoteVersion"));
		Assert.Equal(File.ReadAllText(Path.Combine(Settings.Server, "CrossPromote")), PlayerPrefs.GetString("CrossPromoteInfo"));
		Assert.Equal(new[] { "FarmBackground", "FarmIcon", "ShipBackground", "ShipIcon" }, Files(Path.Combine(m_Dir, "CrossPromo", m_Version)));
		Assert.Equal(2, promo.m_Components[1].m_Icon.width);

		// Leaving a room with the map button plays the first app's video, then its banner comes up over the map.
		Transform panel = promo.transform.Find("Panel");
		EnterRoom("Floor1 Left");
		Assert.True(Program.Press("MapButton"));
		Until(() => panel.gameObject.activeSelf);
		Assert.Contains("PlayFullScreenMovie: https://www.youtube.com/videoplayback?v=farmvideo01&itag=18", m_Printed.ToString());
		Assert.Equal("Farm", panel.Find("Right/AppName").GetComponent<Text>().text);
		Assert.Equal(1, promo.m_AdsToday);
		Assert.True(Program.Press("CrossPromoteVideo/Panel/Right/ButtonDownload"));
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(new[] { "https://store.example/app/farm" }, Opened());

		// The remote count allows one a day: the next visit shows nothing.
		Assert.True(Program.Press("Map/MapParent/Island0"));
		Engine.Run(1.5f);
		Assert.True(Program.Press("LevelSelect/Background_Bounce/SelectionParent/Floor1 Left"));
		Engine.Run(1.5f);
		Assert.True(Program.Press("MapButton"));
		Engine.Run(3f);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Single(m_Printed.ToString().Split('\n'), l => l.StartsWith("PlayFullScreenMovie"));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void TheMapsReloadKeepsTheVideoAppsLoadedOnce()
	{
		Launch();
		EnterRoom("Floor1 Left");
		Assert.True(Program.Press("MapButton"));
		Engine.Run(1.5f);
		Assert.True(Program.Press("Map/Reload"));
		Until(() => Object.FindObjectOfType<InitRemoteConfig>() != null);
		Engine.Run(2f);

		Assert.Equal(new[] { "Farm", "Ship" }, CrossPromoteVideo.m_Instance.m_Components.Select(c => c.m_AppName));
		Assert.Single(CrossPromoteVideo.m_Instance.GetComponents<YoutubeLight.RequestResolver>());
	}

	[Fact]
	public void SideBannerBuildsItsSignsAndItsStoreLinkOpensOnlyPastTheParentalGate()
	{
		Launch();
		Assert.Equal(m_Version, PlayerPrefs.GetString("SideBannerVersion"));
		Assert.Equal(new[] { "Farm.png", "Farm0.png", "Farm1.png", "Ship.png", "Ship0.png" }, Files(Path.Combine(m_Dir, "SideBanner", m_Version)));

		// The intro's more-apps button shows the banners; a banner's store button asks the parental gate first.
		Assert.True(Program.Press("MoreApps/Button"));
		Assert.True(Program.Press("MoreApps/Layout/Banner(Clone)/Outline/Button"));
		Answer(KidLock._Instance.m_A * KidLock._Instance.m_B + 1);
		Assert.Empty(Opened());
		Assert.Empty(Events("Open_side_banner"));
		Assert.True(Program.Press("MoreApps/Layout/Banner(Clone)/Outline/Button"));
		Answer(KidLock._Instance.m_A * KidLock._Instance.m_B);
		Assert.Equal(new[] { "https://store.example/app/farm" }, Opened());
		Assert.Equal("Farm", Assert.Single(Events("Open_side_banner")).Parameters["AppName"]);

		// The room's signs: one per app, 0.8 apart, under one collider.
		EnterRoom();
		SideBannerButton signs = Object.FindObjectOfType<SideBannerButton>();
		Assert.False(signs.enabled);
		Assert.Equal(new[] { "Farm", "Ship" }, signs.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Assert.All(signs.GetComponentsInChildren<SpriteRenderer>().Where(r => r.name == "Icon"), r => Assert.Equal(2f, r.sprite.texture.width));
		Assert.Equal(new Vector2(1.5f, 1.6f), signs.GetComponent<BoxCollider2D>().size);
		Assert.True(signs.GetComponent<BoxCollider2D>().enabled);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void BannersWithoutAScreenshotOrAnIconLeaveTheOthersToShow()
	{
		// The first app's screenshot and the second app's icon are not on the server.
		string server = Path.Combine(m_Dir, "server");
		Directory.CreateDirectory(server);
		File.WriteAllText(Path.Combine(server, "SideAdds"), "[{\"AppName\": \"Farm\", \"IconURL\": \"https://functions.studio.example/images/FarmIcon.png\", " +
			"\"ImageURL\": [\"https://functions.studio.example/images/None.png\"], \"Link\": \"https://store.example/app/farm\"}, " +
			"{\"AppName\": \"Ship\", \"IconURL\": \"https://functions.studio.example/images/None.png\", \"ImageURL\": " +
			"[\"https://functions.studio.example/images/ShipScreen1.png\", \"https://functions.studio.example/images/FarmScreen1.png\"], \"Link\": \"https://store.example/app/ship\"}]");
		Set("UNITY_HOST_MAP", "functions.studio.example=" + Settings.Server + ";functions.example=" + server);
		Launch();

		// The more-apps button shows the second app's banner, with no icon, and its screenshots slide.
		Assert.True(Program.Press("MoreApps/Button"));
		Transform layout = MoreAppsIOS.m_Instance.transform.Find("Layout");
		Transform ship = Assert.Single(layout.Cast<Transform>());
		Assert.True(ship.gameObject.activeSelf);
		Assert.Equal("Ship", ship.Find("Outline/AppName").GetComponent<Text>().text);
		Assert.Null(ship.Find("Outline/Icon").GetComponent<Image>().sprite);
		Assert.Equal(new Vector2(36f, 186f), layout.GetComponent<GridLayoutGroup>().cellSize);
		Engine.Run(5.5f);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void UnchangedVersionFetchesNothingAndAFailedRequestKeepsTheCache()
	{
		Launch();
		string promoJson = PlayerPrefs.GetString("CrossPromoteInfo");
		string bannerJson = PlayerPrefs.GetString("SideBannerInfo");
		string first = m_Version;

		// The server is gone: the same remote version loads both lists and their images from the cache.
		string nowhere = Path.Combine(m_Dir, "no-server");
		Directory.CreateDirectory(nowhere);
		Set("UNITY_HOST_MAP", "functions.studio.example=" + nowhere + ";functions.example=" + nowhere);
		Launch();
		Assert.Equal(new[] { "Farm", "Ship" }, CrossPromoteVideo.m_Instance.m_Components.Select(c => c.m_AppName));
		Assert.All(CrossPromoteVideo.m_Instance.m_Components, c => Assert.True(c.m_Icon != null && c.m_Background != null));
		Assert.Equal(new[] { 2, 1 }, MoreAppsIOS.m_Instance.m_Components.Select(c => c.m_ScreenShots.Count));

		// A new version while the server is gone: the requests fail, the cache stays as it was and no video is ready.
		m_Version = Guid.NewGuid().ToString();
		RemoteConfig();
		Launch(null, () => MoreAppsIOS.m_Instance.m_IsCreated && m_Printed.ToString().Split('\n').Count(l => l.Trim() == "404 Not Found") == 2);
		Engine.Run(0.1f);
		Assert.False(CrossPromoteVideo.m_Instance.IsReady());
		Assert.Empty(CrossPromoteVideo.m_Instance.m_Components);
		Assert.Empty(MoreAppsIOS.m_Instance.m_Components);
		Assert.Equal(first, PlayerPrefs.GetString("CrossPromoteVersion"));
		Assert.Equal(first, PlayerPrefs.GetString("SideBannerVersion"));
		Assert.Equal(promoJson, PlayerPrefs.GetString("CrossPromoteInfo"));
		Assert.Equal(bannerJson, PlayerPrefs.GetString("SideBannerInfo"));
		Assert.Equal(4, Files(Path.Combine(m_Dir, "CrossPromo", first)).Length);
		Assert.False(Directory.Exists(Path.Combine(m_Dir, "CrossPromo", m_Version)));
		Assert.False(Directory.Exists(Path.Combine(m_Dir, "SideBanner", m_Version)));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AnErrorLoggedByTheGameBecomesACrashEventAfterThePendingTaps()
	{
		Launch();
		EnterRoom();
		Tap(Object.FindObjectsOfType<GravityObject>().Single(g => g.name == "Box").transform.position);

		// An ordered object outside every floor: its depth logs an error, then its missing bottom throws.
		GameObject stray = new GameObject("Stray");
		stray.transform.position = new Vector3(100f, 100f, 0f);
		OrderedObject ordered = stray.AddComponent<OrderedObject>();
		ordered.m_ParameterObject = ScriptableObject.CreateInstance<DataObject>();
		ordered.m_ParameterObject.m_CanOrder = true;
		Engine.Step();

		List<string> names = FirebaseAnalytics.Events.Select(e => e.Name).ToList();
		Assert.True(names.IndexOf("Object_touch") < names.IndexOf("Crash_Own"));
		Assert.Matches(@"^\[OrderedObject\.cs:\d+\]\[OrderedObject\.cs:\d+\]Error: Stray", (string)Assert.Single(Events("Crash_Own")).Parameters["StackTrace"]);
		Assert.Matches(@"^\[OrderedObject\.cs:\d+\]\[OrderedObject\.cs:\d+\]Exeption: NullReferenceException", (string)Assert.Single(Events("Exp_Own")).Parameters["StackTrace"]);
	}

	// A new launch of the game on this install: the main scene, then frames until both servers' answers are in (or loaded).
	void Launch(Action extra = null, Func<bool> loaded = null)
	{
		Engine.Reset();
		CollectErrors();
		Scenes.Register();
		Engine.AddScene(Scenes.Main, () => { Scenes.BuildMain(); extra?.Invoke(); });
		Engine.LoadScene(Scenes.Main);
		Until(loaded ?? (() => CrossPromoteVideo.m_Instance.IsReady() && MoreAppsIOS.m_Instance.m_IsCreated));
	}

	// The first room, as the room list leaves it.
	static void EnterRoom()
	{
		CameraControll.CallSwitchFloorFast(0, 0);
		InputProcess.EnableInputs(true);
		Engine.Run(1f);
	}

	static void BuildPicture()
	{
		Transform room = Object.FindObjectOfType<CameraControll>().m_FloorObjects[0].transform;
		GameObject picture = RoomFood.Item("Picture", room, new Vector3(-6f, 5f, 0f), Vector2.one);
		picture.AddComponent<PictureSnapper>().m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
	}

	void RemoteConfig()
	{
		File.WriteAllText(Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG"),
			"{\"CrossPromoteVersion\": \"" + m_Version + "\", \"SideBanerVersion\": \"" + m_Version + "\", \"CrossPromoteVideoCountPerDay\": 1}");
	}

	static void Answer(int value)
	{
		GameHUD.CallGetGUI().transform.Find("KidLock/Panel/Answer").GetComponent<InputField>().text = value.ToString();
		Assert.True(Program.Press("KidLock/Panel/Ok"));
	}

	// The requests run off the main thread, so frames go on until they are answered.
	static void Until(Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10)
		{
			Engine.Step();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	static List<LoggedEvent> Events(string name)
	{
		lock (FirebaseAnalytics.Events)
			return FirebaseAnalytics.Events.Where(e => e.Name == name).ToList();
	}

	static string[] Files(string folder)
	{
		return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
	}

	string[] Opened()
	{
		return m_Printed.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9).Trim()).ToArray();
	}
}
