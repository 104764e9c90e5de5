// The main scene's GUI root and managers: the objects the menus and HUD look up by path.
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Gui
{
	public static readonly string[] RoomButtons = { "Floor1 Outside", "Floor1 Left", "Floor1 Right", "Floor2 Left", "Floor2 Right", "Floor3 Left", "Floor3 Right" };
	public static readonly string[] RoomPictures = { "Laukas", "Arklides", "Kalejimas", "Mene", "Virtuve", "Miegamasis", "Kareivines" };

	public static void Build()
	{
		GameObject app = new GameObject("App");
		app.AddComponent<App>();
		GameObject guiCamera = new GameObject("GUICamera");
		guiCamera.transform.SetParent(app.transform, false);
		guiCamera.AddComponent<AudioListener>();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		// The HUD and the room list sit on the root; the intro and the map sit on the objects whose
		// animations call their Disable() at the end of IntroEnd and MapEnd.
		GameObject gui = Add(null, "GUI");
		Add(gui, "Fade", typeof(Image));
		Add(gui, "Up", typeof(Button), typeof(TweenAnchorPosition)).GetComponent<TweenAnchorPosition>().enabled = false;
		Add(gui, "Down", typeof(Button), typeof(TweenAnchorPosition)).GetComponent<TweenAnchorPosition>().enabled = false;
		Add(gui, "MapButton", typeof(Button));
		Add(gui, "Selection/Button", typeof(Button), typeof(TweenAnchorPosition)).GetComponent<TweenAnchorPosition>().enabled = false;
		AudioSource theme = Add(gui, "ThemeAudio", typeof(AudioSource)).GetComponent<AudioSource>();
		theme.clip = Clip("Theme", 60f);
		theme.loop = true;
		gui.AddComponent<GameHUD>().m_GUI = gui;

		GameObject background = Add(gui, "Intro/Background", typeof(Animator));
		AnimatorController intro = new AnimatorController();
		intro.AddState("Intro", 1f, true);
		intro.AddState("IntroEnd", 1f);
		intro.AddState("FromIslandsToIntro", 1f);
		intro.AddTransition("FromIslandsToIntro", "Intro", 1f);
		AnimatorEvent disable = ScriptableObject.CreateInstance<AnimatorEvent>();
		disable.m_Function = "Disable";
		disable.m_Time = 1f;
		intro.AddBehaviour("IntroEnd", disable);
		background.GetComponent<Animator>().runtimeController = intro;
		Add(gui, "Intro/Background/PlayScale/PlayButton", typeof(Button));
		Add(gui, "Intro/Wifi", typeof(Button));
		Add(gui, "Intro/GrownUps", typeof(Button));
		Intro introScreen = background.AddComponent<Intro>();
		introScreen.m_GUI = gui;
		introScreen.m_Floors = new List<GameObject>(UnityEngine.Object.FindObjectOfType<CameraControll>().m_FloorObjects);

		GameObject mapParent = Add(gui, "Map/MapParent", typeof(Animation));
		Animation map = mapParent.GetComponent<Animation>();
		map.AddClip(Clip("MapStart", 1f, null), "MapStart");
		map.AddClip(Clip("MapEnd", 1f, "Disable"), "MapEnd");
		Add(gui, "Map/MapParent/Color", typeof(Button));
		for (int i = 0; i < 3; i++)
			Add(gui, "Map/MapParent/Island" + i, typeof(Button));
		Add(gui, "Map/Back", typeof(Button));
		Add(gui, "Map/Reload", typeof(Button));
		mapParent.AddComponent<IslandSelection>().m_GUI = gui;

		GameObject levelSelect = Add(gui, "LevelSelect");
		Add(gui, "LevelSelect/Back", typeof(Button));
		for (int i = 0; i < RoomButtons.Length; i++)
		{
			Add(gui, "LevelSelect/Background_Bounce/SelectionParent/" + RoomButtons[i], typeof(LevelSelectPollygonButton));
			GameObject picture = Add(gui, "LevelSelect/Background_Bounce/" + RoomPictures[i], typeof(Animation));
			picture.GetComponent<Animation>().clip = Clip(RoomPictures[i], 1f, null);
			Add(picture, "Locks/Locked");
			Add(picture, "Locks/Unlocked");
		}
		levelSelect.SetActive(false);
		gui.AddComponent<LevelSelection>().m_GUI = gui;

		Add(gui, "KidLock", typeof(KidLock));
		Add(gui, "KidLock/Panel/Question", typeof(Text));
		Add(gui, "KidLock/Panel/Answer", typeof(InputField));
		Add(gui, "KidLock/Panel/Ok", typeof(Button));
		BuildGrownUps(gui);

		// The other apps' banners: the template stands in for the banner prefab.
		GameObject banner = Add(null, "Banner");
		Add(banner, "Outline/AppName", typeof(Text));
		Add(banner, "Outline/Icon", typeof(Image));
		Add(banner, "Outline/Button", typeof(Button));
		Add(banner, "Mask");
		banner.SetActive(false);
		MoreAppsIOS moreApps = Add(gui, "MoreApps", typeof(MoreAppsIOS)).GetComponent<MoreAppsIOS>();
		Add(gui, "MoreApps/Button", typeof(Button));
		Add(gui, "MoreApps/Layout", typeof(GridLayoutGroup));
		moreApps.m_BannerReference = banner;
		moreApps.m_Info = new AppInfo { AppName = "Castle", OS = "iOS" };
		// The same apps as signs in the first room (the sign template stands in for its prefab).
		GameObject sign = Add(null, "Sign/Icon", typeof(SpriteRenderer)).transform.parent.gameObject;
		Add(sign, "AppName", typeof(TextMesh));
		sign.SetActive(false);
		GameObject signs = Add(introScreen.m_Floors[0], "MoreAppsSigns", typeof(BoxCollider2D));
		signs.transform.localPosition = new Vector3(7.5f, 8.5f, 0f);
		signs.GetComponent<BoxCollider2D>().enabled = false;
		Add(signs, "Background", typeof(SpriteRenderer)).SetActive(false);
		SideBannerButton signButton = signs.AddComponent<SideBannerButton>();
		signButton.m_Banner = moreApps;
		signButton.m_SignReference = sign;

		// The cross-promotion video's banner panel, shown after a video; the object stays across scene loads.
		GameObject promo = Add(null, "CrossPromoteVideo/Panel/Left/Image", typeof(Image)).transform.root.gameObject;
		Add(promo, "Panel/Right/AppIcon", typeof(Image));
		Add(promo, "Panel/Right/AppName", typeof(Text));
		Add(promo, "Panel/Right/ButtonDownload", typeof(Button));
		Add(promo, "Panel/Right/ButtonClose", typeof(Button));
		promo.transform.Find("Panel").gameObject.SetActive(false);
		promo.AddComponent<CrossPromoteVideo>().m_Info = moreApps.m_Info;

		new GameObject("IAP").AddComponent<IAP>();
		new GameObject("InitRemoteConfig").AddComponent<InitRemoteConfig>();
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		GameObject wifi = new GameObject("WifiDirectManager");
		wifi.AddComponent<WifiDirectReceiver>();
		wifi.AddComponent<WifiDirectManager>();
	}

	// The grown-ups panel behind the parental gate: its own camera, the texts of the bundled TextAssets, the links and
	// the newsletter sign-up, whose state texts and labels are LocalizedTexts.
	static void BuildGrownUps(GameObject gui)
	{
		GameObject root = Add(gui, "GrownUps");
		Add(root, "Camera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		GameObject panel = Add(root, "UI/Panel", typeof(TweenAnchorPosition));
		TweenAnchorPosition slide = panel.GetComponent<TweenAnchorPosition>();
		slide.duration = 0.5f;
		slide.enabled = false;
		Add(panel, "Title", typeof(Text));
		Add(panel, "Back", typeof(Button));
		Localized(panel, "Back/Text", "GrownUps.Back");
		GameObject content = Add(panel, "Scroll View/SlideContent");
		foreach (string text in new[] { "Text1", "Text2", "HowToPlay1/Text", "HowToPlay2/Text", "HowToPlay3/Text", "HowToPlay4/Text", "Footer/Text", "Instructions" })
			Add(content, text, typeof(Text));
		Add(content, "Footer/Footer", typeof(Button));
		Add(content, "Instagram/ButtonInstagram", typeof(Button));
		Add(content, "Facebook/ButtonFacebook", typeof(Button));
		Add(content, "Subscribe/InputSubscribe", typeof(InputField));
		Add(content, "Subscribe/ButtonSubscribe", typeof(Button));
		Localized(content, "Subscribe/ButtonSubscribe/Text", "GrownUps.Subscribe");
		foreach (SubscribeState state in Enum.GetValues(typeof(SubscribeState)))
			Localized(content, "Subscribe/ButtonSubscribe/Text" + state, "GrownUps." + state).SetActive(false);
		panel.SetActive(false);

		GrownUps grownUps = root.AddComponent<GrownUps>();
		grownUps.m_Button = gui.transform.Find("Intro/GrownUps").gameObject;
		grownUps.m_JsonData = (TextAsset)Resources.Load("GrownUps/shop_GrownUp", typeof(TextAsset));
		grownUps.m_JsonDataFree = (TextAsset)Resources.Load("GrownUps/shop_GrownUp_Free", typeof(TextAsset));
		grownUps.m_MailChimp = new GameObject("MailchimpPlugin").AddComponent<MailChimp.MailchimpPlugin>();
		grownUps.m_ObjectToHide = gui.transform.Find("Intro").gameObject;
	}

	static GameObject Localized(GameObject root, string path, string key)
	{
		GameObject text = Add(root, path, typeof(Text), typeof(SmartLocalization.Editor.LocalizedText));
		text.GetComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = key;
		return text;
	}

	// Adds the objects of a path under root that are not there yet, as RectTransforms, then the components to the last.
	static GameObject Add(GameObject root, string path, params Type[] components)
	{
		Transform t = root != null ? root.transform : null;
		foreach (string name in path.Split('/'))
		{
			Transform child = t != null ? t.Find(name) : null;
			if (child == null)
			{
				GameObject go = new GameObject(name);
				go.AddComponent<RectTransform>();
				go.transform.SetParent(t, false);
				child = go.transform;
			}
			t = child;
		}
		foreach (Type type in components)
			t.gameObject.AddComponent(type);
		return t.gameObject;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	// A clip of the given length; the event, if named, calls that function at the clip's end.
	static AnimationClip Clip(string name, float length, string endEvent)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		if (endEvent != null)
			clip.AddEvent(new AnimationEvent { functionName = endEvent, time = length });
		return clip;
	}
}

// Stands in for an animation event on an animator state's clip: calls the function on the animator's object once the
// state reaches the event's normalized time.
public class AnimatorEvent : StateMachineBehaviour
{
	public string m_Function;
	public float m_Time;
	bool m_Sent;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_Sent = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_Sent || stateInfo.normalizedTime < m_Time)
			return;
		m_Sent = true;
		animator.gameObject.SendMessage(m_Function);
	}
}
