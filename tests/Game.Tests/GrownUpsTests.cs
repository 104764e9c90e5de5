/*
 * Drives the grown-ups reading panel through the host's main scene: a multiplication gate, text
 * picked from JSON by device language, localized labels and a newsletter form. Each test sets the
 * UI culture, loads the scene, then presses buttons by their path under the HUD and runs the
 * engine for fixed times. The culture and the localization language are process-wide, so they are
 * saved and put back on disposal. The helpers read the gate's two factors to type answers, and
 * they list which result text under the subscribe button is showing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GrownUpsTests : GameTest
{
	const string Content = "GrownUps/UI/Panel/Scroll View/SlideContent/";
	const string Sign = Content + "Subscribe/ButtonSubscribe";
	const string Mail = Content + "Subscribe/InputSubscribe";
	/// <summary>
	/// Captured when the test object is built, so Dispose can restore the culture that Load
	/// overwrites.
	/// </summary>
	readonly CultureInfo m_Culture = CultureInfo.CurrentUICulture;

	public GrownUpsTests()
	{
		// The newsletter list goes to the test's folder; the servers are a local empty folder, so nothing leaves the machine.
		Set("UNITY_HOST_MAP", "functions.example=" + m_Dir + ";functions.studio.example=" + m_Dir + ";www.studio.example=" + m_Dir);
		AtIntro();
		LanguageManager.Instance.ChangeLanguage("en");
	}

	public override void Dispose()
	{
		CultureInfo.CurrentUICulture = m_Culture;
		LanguageManager.Instance.ChangeLanguage("en");
		base.Dispose();
	}

	[Fact]
	public void GateOpensPanelInDeviceLanguageAndNewsletterSubscribes()
	{
		Load("lt");
		Press("Intro/GrownUps");
		Assert.True(Gui("KidLock/Panel").gameObject.activeSelf);
		// The question is built from the gate's two factors, which Answer also reads to form its
		// reply.
		Assert.Equal(KidLock._Instance.m_A + " x " + KidLock._Instance.m_B + " = ?", Gui("KidLock/Panel/Question").GetComponent<Text>().text);
		Answer(false);
		Assert.False(Gui("KidLock/Panel").gameObject.activeSelf);
		Assert.False(Gui("GrownUps/UI/Panel").gameObject.activeSelf);
		Assert.False(GrownUps.m_Instance.m_Opened);

		Press("Intro/GrownUps");
		Answer(true);
		// Expected strings come from the same JSON resource the game loads, so no translation is
		// written into the test.
		GrownUpLanguage lt = Data("shop_GrownUp").GrownUpStuff.Single(x => x.Language == "lt");
		Assert.True(GrownUps.m_Instance.m_Opened);
		Assert.True(Gui("GrownUps/UI/Panel").gameObject.activeInHierarchy);
		Assert.Equal(lt.Title, Gui("GrownUps/UI/Panel/Title").GetComponent<Text>().text);
		Assert.Equal(lt.Content, Gui(Content + "Text1").GetComponent<Text>().text);
		Assert.Equal(lt.HowToPlay4, Gui(Content + "HowToPlay4/Text").GetComponent<Text>().text);
		Assert.False(Gui("Intro").gameObject.activeSelf);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "Grown_ups_reading_opened");

		Type("not-an-address");
		Press(Sign, 0.1f);
		// Only the bad-address text is active among the button's result texts; Shown leaves out
		// the child named exactly Text.
		Assert.Equal(new[] { "TextBadEmail" }, Shown());
		Assert.Equal("Please enter a valid e-mail address.", Gui(Sign + "/TextBadEmail").GetComponent<Text>().text);

		Type("grown.up@mail.example");
		Assert.True(Program.Press(Sign));
		Engine.Run(0.1f);
		Assert.Equal(new[] { "TextDone" }, Shown());
		Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "Grown_ups_subscribed");
		Assert.Contains("grown.up@mail.example", File.ReadAllLines(Path.Combine(m_Dir, "mailchimp-subscribers.txt")));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void TextFallsBackToEnglishThenToFirstLanguage()
	{
		Load("fr");
		Press("Intro/GrownUps");
		Answer(true);
		Assert.Equal(Data("shop_GrownUp").GrownUpStuff.Single(x => x.Language == "en").Title, Gui("GrownUps/UI/Panel/Title").GetComponent<Text>().text);

		// With no entry for the language, the first entry is shown.
		Engine.Reset();
		CollectErrors();
		// The replacement JSON has lt and de but no en, so neither the device language fr nor the
		// English fallback matches.
		Load("fr", g => g.m_JsonData = new TextAsset("{\"GrownUpStuff\":[{\"Language\":\"lt\",\"Title\":\"Suaugusiems\",\"Content\":\"a\"},{\"Language\":\"de\",\"Title\":\"Erwachsene\",\"Content\":\"b\"}]}"));
		Press("Intro/GrownUps");
		Answer(true);
		Assert.Equal("Suaugusiems", Gui("GrownUps/UI/Panel/Title").GetComponent<Text>().text);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void SubscribeRefusesKnownAddressAndNoInternet()
	{
		Load("en");
		Press("Intro/GrownUps");
		Answer(true);
		Type("grown.up@mail.example");
		Press(Sign, 0.1f);
		// Events are cleared after the first subscribe, so the check below sees only what the
		// second press sent.
		FirebaseAnalytics.ClearRecorded();
		Press(Sign, 0.1f);
		Assert.Equal(new[] { "TextSubscribed" }, Shown());
		Assert.DoesNotContain(FirebaseAnalytics.Events, e => e.Name == "Grown_ups_subscribed");

		// With no internet the address is not sent, even a new one.
		typeof(Application).GetField("m_InternetReachability", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, NetworkReachability.NotReachable);
		Type("new.reader@mail.example");
		Press(Sign, 0.1f);
		Assert.Equal(new[] { "TextNoInternet" }, Shown());
		Assert.DoesNotContain("new.reader@mail.example", File.ReadAllLines(Path.Combine(m_Dir, "mailchimp-subscribers.txt")));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void LocalizedTextFollowsLanguageChange()
	{
		Load("en");
		Press("Intro/GrownUps");
		Answer(true);
		Text back = Gui("GrownUps/UI/Panel/Back/Text").GetComponent<Text>();
		Assert.Equal("Back", back.text);
		LanguageManager.Instance.ChangeLanguage("lt");
		// The label changes with no engine step in between, so localized text updates as soon as
		// the language changes.
		Assert.Equal("Atgal", back.text);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void ClosingShutsPanelAndNextPressAsksGateOnce()
	{
		Load("en");
		Press("Intro/GrownUps");
		Answer(true);
		Press("GrownUps/UI/Panel/Back");
		Assert.False(GrownUps.m_Instance.m_Opened);
		Assert.False(Gui("GrownUps/UI/Panel").gameObject.activeSelf);
		Assert.True(Gui("Intro").gameObject.activeSelf);
		Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "Grown_ups_reading_closed");

		// One click per press: closing must not add a second listener to the button.
		Assert.True(Program.Press("Intro/GrownUps"));
		// Exactly one playing Plastic pick sound means the press ran its listener once.
		Assert.Equal(1, GameHUD.CallGetGUI().GetComponentsInChildren<AudioSource>().Count(s => s.isPlaying && s.clip.name == PickSounds.Plastic));
		Assert.True(Gui("KidLock/Panel").gameObject.activeSelf);
		Assert.False(GrownUps.m_Instance.m_Opened);
		Assert.Empty(m_Errors);
	}

	// Loads the host's main scene on a device set to the given language; edit sees GrownUps before it starts.
	void Load(string language, Action<GrownUps> edit = null)
	{
		// The culture is set before the scene is registered and loaded. One second of engine time
		// then passes before the caller's first press.
		CultureInfo.CurrentUICulture = new CultureInfo(language);
		Engine.AddScene("GrownUps", () =>
		{
			Scenes.BuildMain();
			if (edit != null) edit(UnityEngine.Object.FindObjectOfType<GrownUps>());
		});
		Engine.LoadScene("GrownUps");
		Engine.Run(1f);
	}

	static GrownUpData Data(string name)
	{
		// Reads the named JSON from the Resources folder beside the test binaries into a
		// GrownUpData.
		return JsonUtility.FromJson<GrownUpData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "GrownUps", name + ".json")));
	}

	static Transform Gui(string path) { return GameHUD.CallGetGUI().transform.Find(path); }

	static void Press(string path, float wait = 1.5f)
	{
		// The path doubles as the assert message, so a button that can't be pressed names itself.
		// The default wait is 1.5 s of engine time.
		Assert.True(Program.Press(path), path);
		Engine.Run(wait);
	}

	static void Answer(bool right)
	{
		// A right answer is m_A × m_B, and a wrong one adds 1. For example, 3 × 4 gives 12 or 13.
		Gui("KidLock/Panel/Answer").GetComponent<InputField>().text = (KidLock._Instance.m_A * KidLock._Instance.m_B + (right ? 0 : 1)).ToString();
		Press("KidLock/Panel/Ok");
	}

	static void Type(string text) { Gui(Mail).GetComponent<InputField>().text = text; }

	static string[] Shown()
	{
		// Lists the active children of the subscribe button whose names start with Text, skipping
		// its own label named Text. A visible TextDone alone yields { "TextDone" }.
		return Gui(Sign).Cast<Transform>().Where(t => t.name.StartsWith("Text") && t.name != "Text" && t.gameObject.activeSelf).Select(t => t.name).ToArray();
	}
}
