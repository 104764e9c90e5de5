/*
 * Runs a panel for parents. Start finds the UI children by path, wires the buttons, reads text
 * from bundled JSON, fills it for the device language and hooks the launch button. That button
 * passes through KidLock before the panel opens. ShowDialog slides the panel in or out with a
 * TweenAnchorPosition: the camera is enabled at once on open, and m_ObjectToHide is hidden only
 * when the slide-in ends. Flags for Facebook, Instagram and subscribe presses reset on each open
 * and are sent with the close analytics event. Subscribing checks connectivity and email format
 * before calling MailChimp, with one status label shown under the button at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Linq;
using SmartLocalization;
using MailChimp;
using Firebase.Analytics;

public class GrownUps : MonoBehaviour {

  public bool m_Opened;
  public GameObject m_Button;
  public TextAsset m_JsonData;
  public TextAsset m_JsonDataFree;
  public MailchimpPlugin m_MailChimp;
  public static GrownUps m_Instance;
  public bool m_Amazon;
  public bool m_IsFree;
  string m_DataUrl = "https://www.studio.example/moreapps/shop_GrownUp_update20180206.json";
  string m_DataUrlFree = "https://www.studio.example/moreapps/shop_GrownUp_Free_update20180206.json";
  string m_WebsiteLink = "https://www.studio.example";
  string m_FaceBookLink
  {
    get { return "https://www.studio.example/facebook"; }
  }
  string m_InstagramLink
  {
    get { return "https://www.studio.example/instagram"; }
  }
  Text m_Title;
  Text m_TextPart1;
  Text m_TextPart2;
  Text m_HowToPlay1;
  Text m_HowToPlay2;
  Text m_HowToPlay3;
  Text m_HowToPlay4;
  Text m_Footer;
  Text m_Instructions;
  Camera m_Camera;
  RectTransform m_Panel;
  RectTransform m_SlideContent;
  Button m_InstagramButton;
  Button m_FaceBookButton;
  Button m_BackButton;
  Button m_SubscribeButton;
  InputField m_MailInput;
  Button m_FooterButton;
  public GameObject m_ObjectToHide;
  /// <summary>
  /// Filled by DownloadGrownUpInfo; ApplyText reads it, so it must run after that coroutine.
  /// </summary>
  GrownUpData m_GrownUpInfo;
  /// <summary>
  /// These three flags reset on each open and are reported as "True"/"False" when the panel closes.
  /// </summary>
  bool m_FaceBookPressed = false;
  bool m_InstagramPressed = false;
  bool m_SubscribePressed = false;

  /// <summary>
  /// Each Find path must exist or the lookup throws. ApplyText and the launch button hookup wait
  /// one frame for DownloadGrownUpInfo, so the button does nothing during that first frame.
  /// </summary>
  IEnumerator Start()    
  {
    m_Instance = this;
    m_Camera = transform.Find("Camera").GetComponent<Camera>();

    m_Panel = transform.Find("UI/Panel").GetComponent<RectTransform>();
    m_SlideContent = m_Panel.transform.Find("Scroll View/SlideContent").GetComponent<RectTransform>();

    m_Title = m_Panel.transform.Find("Title").GetComponent<Text>();
    m_BackButton = m_Panel.transform.Find("Back").GetComponent<Button>();
    m_TextPart1 = m_SlideContent.transform.Find("Text1").GetComponent<Text>();
    m_TextPart2 = m_SlideContent.transform.Find("Text2").GetComponent<Text>();
    m_HowToPlay1 = m_SlideContent.transform.Find("HowToPlay1/Text").GetComponent<Text>();
    m_HowToPlay2 = m_SlideContent.transform.Find("HowToPlay2/Text").GetComponent<Text>();
    m_HowToPlay3 = m_SlideContent.transform.Find("HowToPlay3/Text").GetComponent<Text>();
    m_HowToPlay4 = m_SlideContent.transform.Find("HowToPlay4/Text").GetComponent<Text>();
    m_FooterButton = m_SlideContent.transform.Find("Footer/Footer").GetComponent<Button>();
    m_Footer = m_SlideContent.transform.Find("Footer/Text").GetComponent<Text>();
    m_Instructions = m_SlideContent.transform.Find("Instructions").GetComponent<Text>();
    
    m_InstagramButton = m_SlideContent.transform.Find("Instagram/ButtonInstagram").GetComponent<Button>();
    m_FaceBookButton = m_SlideContent.transform.Find("Facebook/ButtonFacebook").GetComponent<Button>();

    m_FooterButton.onClick.AddListener(WebsiteOpen);
    m_BackButton.onClick.AddListener(CloseDialog);

    m_FaceBookButton.onClick.AddListener(FacebookLike);
    m_InstagramButton.onClick.AddListener(InstagramLike);

    InitMail();

    yield return StartCoroutine(DownloadGrownUpInfo(m_IsFree ? m_DataUrlFree : m_DataUrl));
    
    ApplyText();
    
    ActivateGrownUpButton();
  }

  void InitMail()
  {
    m_MailInput = m_SlideContent.transform.Find("Subscribe/InputSubscribe").GetComponent<InputField>();
    m_SubscribeButton = m_SlideContent.transform.Find("Subscribe/ButtonSubscribe").GetComponent<Button>();
    m_SubscribeButton.onClick.AddListener(Subscribe);
  }
  public void ActivateGrownUpButton()
  {
    // Adds a listener each time it is called, so it is called once, from Start.
    m_Button.GetComponent<Button>().onClick.AddListener(() =>
    {
      // The panel opens only from KidLock's access-granted delegate, never straight from the
      // click.
      SoundManager.CreateAudio(PickSounds.Plastic, 0.0f, false, GameHUD.CallGetGUI().transform, false);
      KidLock._Instance.SetAccessGrantedDelegate(delegate ()
      {
        ShowDialog(true);
      });
      KidLock._Instance.InitLock();
    });
  }

  void Update()
  {
    // Escape, which is the Android back key, closes the panel only while m_Opened is true.
    if (m_Opened && Input.GetKeyDown(KeyCode.Escape))
    {
      CloseDialog();
    }
  }

  public void CloseDialog()
  {
    SoundManager.CreateAudio(PickSounds.Plastic, 0.0f, false, GameHUD.CallGetGUI().transform, false);
    AnalyticsManager.Instance.comLogEvent("Grown_ups_reading_closed", new Parameter[] {
        new Parameter("Instagram", m_InstagramPressed ? "True" : "False"),
        new Parameter("Facebook", m_FaceBookPressed ? "True" : "False"),
        new Parameter("Subscribe", m_SubscribePressed ? "True" : "False") });
    ShowDialog(false);
  }

  /// <summary>
  /// Uses the same KidLock gate as the launch button, without the click sound.
  /// </summary>
  public void SaveDialogOpen()
  {
    KidLock._Instance.SetAccessGrantedDelegate(delegate ()
    {      
      ShowDialog(true);
      EnableIntroButtons(false);
    });
    KidLock._Instance.InitLock();
  }

  void ResetFirebseEvents()
  {
    m_InstagramPressed = false;
    m_FaceBookPressed = false;
    m_SubscribePressed = false;
  }

  void EnableIntroButtons(bool value)
  {
  }

  public void ShowDialog(bool value)
  {
    // Set before the tween starts, so Escape already works during the slide-in.
    m_Opened = value;


    if (value)
      AnalyticsManager.Instance.comLogEvent("Grown_ups_reading_opened");

    if (value)
      ResetFirebseEvents();
    else
      m_ObjectToHide.SetActive(true);

    TweenAnchorPosition tap = m_Panel.GetComponent<TweenAnchorPosition>();
    if (value)
    {
      m_Camera.enabled = true;
      tap.gameObject.SetActive(true);
    }      
    // The off-screen offset scales with aspect ratio; at 1920x1080 it is 700 * 1920 / 1080 ≈ 1244.
    float factor = (700f * Screen.width / Screen.height);
    tap.from = value ? new Vector3(factor, 0, 0): Vector3.zero;
    tap.to = value ? Vector3.zero: new Vector3(factor, 0, 0);
    // Runs when the tween ends. Closing turns off the camera and panel only after the slide-out,
    // and opening hides the object behind only once the panel covers it.
    tap.onFinished = () =>
    {
      if (!value)
      {
        m_Camera.enabled = false;
        tap.gameObject.SetActive(false);
      }
      else
        m_ObjectToHide.SetActive(false);
    };
    tap.Reset();    
    tap.enabled = true;

    if (value == true)
      Invoke("ResizeScroll", 0.5f);

    HideSubscribeCallbackText();
  }
  private IEnumerator DownloadGrownUpInfo(string url)
  {
    yield return null;
    // The text comes from the bundled TextAsset that matches m_IsFree.
    m_GrownUpInfo = JsonUtility.FromJson<GrownUpData>(m_IsFree ? m_JsonDataFree.text : m_JsonData.text);
  }

  void ApplyText()
  {    
    GrownUpLanguage info = m_GrownUpInfo.GrownUpStuff.FirstOrDefault(x => x.Language == GetLanguegeType());

    // An entry whose Content is null is replaced by the first entry of GrownUpStuff.
    if (info.Content == null)
      info = m_GrownUpInfo.GrownUpStuff.First();

    m_Title.text = info.Title;
    m_TextPart1.text = info.Content;
    m_TextPart2.text = info.Content2;
    m_HowToPlay1.text = info.HowToPlay1;
    m_HowToPlay2.text = info.HowToPlay2;
    m_HowToPlay3.text = info.HowToPlay3;
    m_HowToPlay4.text = info.HowToPlay4;
    m_Footer.text = info.Footer;
    m_Instructions.text = info.Instructions;
    Invoke("ResizeScroll", 0.5f);
  }

  /// <summary>
  /// Only direct children count. With child heights of 200, 350 and 120, the content becomes 670
  /// tall.
  /// </summary>
  void ResizeScroll()
  {
    float height = 0;
    foreach (Transform child in m_SlideContent.transform)
    {
      height += child.GetComponent<RectTransform>().rect.height;
    }
    m_SlideContent.sizeDelta = new Vector2(m_SlideContent.sizeDelta.x, height);
  }
  void FacebookLike()
  {
    AnalyticsManager.Instance.comLogEvent("Grown_ups_facebook_liked");
    m_FaceBookPressed = true;
    Application.OpenURL(m_FaceBookLink);
  }
  void WebsiteOpen()
  {
    AnalyticsManager.Instance.comLogEvent("Grown_ups_web_page_opened");
    Application.OpenURL(m_WebsiteLink);
  }
  void InstagramLike()
  {
    AnalyticsManager.Instance.comLogEvent("Grown_ups_instagram_pressed");
    m_InstagramPressed = true;
    Application.OpenURL(m_InstagramLink);
  }

  /// <summary>
  /// Returns the lower-case code of the device culture if SmartLocalization supports it, otherwise
  /// "en"; ApplyText matches this against each entry's Language.
  /// </summary>
  string GetLanguegeType()
  {
    SmartCultureInfo devicCultureInfo = LanguageManager.Instance.GetDeviceCultureIfSupported();
    if (devicCultureInfo == null)
      return "en";
    return devicCultureInfo.languageCode.ToLower();
  }
  /// <summary>
  /// Each exit leaves one label visible: no internet, bad email or sending. SubscribeCallback later
  /// replaces the sending label.
  /// </summary>
  void Subscribe()
  {
    HideSubscribeCallbackText();
    if (Application.internetReachability == NetworkReachability.NotReachable)    
    {
      m_SubscribeButton.transform.Find("TextNoInternet").gameObject.SetActive(true);
      return;
    }

    if (!m_MailChimp.IsEmail(m_MailInput.text))
    {
      m_SubscribeButton.transform.Find("TextBadEmail").gameObject.SetActive(true);
      return;
    }
    
    m_MailChimp.SubscribeEmail(m_MailInput.text, (bool error) => SubscribeCallback(error));
    m_SubscribeButton.transform.Find("TextSending").gameObject.SetActive(true);
  }

  /// <summary>
  /// An error flag shows the TextSubscribed label. Success logs the event, sets the flag reported
  /// on close and shows TextDone.
  /// </summary>
  void SubscribeCallback(bool error)
  {
    HideSubscribeCallbackText();
    if (error)
      m_SubscribeButton.transform.Find("TextSubscribed").gameObject.SetActive(true);
    else
    {
      AnalyticsManager.Instance.comLogEvent("Grown_ups_subscribed");
      m_SubscribePressed = true;
      m_SubscribeButton.transform.Find("TextDone").gameObject.SetActive(true);
    }
  }

  void HideSubscribeCallbackText()
  {
    // Visits every enum value from NoInternet through Done and looks up a child named "Text" plus
    // its name, so each value in that range needs a matching label under the button.
    for (SubscribeState state = SubscribeState.NoInternet; state <= SubscribeState.Done; state++)
    {
      m_SubscribeButton.transform.Find("Text" + state.ToString()).gameObject.SetActive(false);
    }
  }
}

/// <summary>
/// Root of the bundled JSON; JsonUtility fills these fields by matching names.
/// </summary>
[Serializable]
public class GrownUpData
{
  public string CacheVersion;
  public GrownUpLanguage[] GrownUpStuff;
}
