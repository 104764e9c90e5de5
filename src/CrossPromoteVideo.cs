/*
 * Shows cross-promotion videos for other apps. Once remote config arrives, the list of promoted
 * apps is loaded either from JSON and images cached on disk or from a server POST. Play then
 * resolves a YouTube id into stream links, plays the 360p MP4 full screen, and shows a banner for
 * that app with store and close buttons. m_CrossPromoteInfo and m_Components are filled in the
 * same order, so one index addresses both, and m_AdIndex cycles through them. PlayerPrefs hold the
 * cached JSON, the cache version, and the daily show count and time. Play indexes
 * m_CrossPromoteInfo directly, so it needs IsReady to be true first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using YoutubeLight;
using Firebase.RemoteConfig;
using Firebase.Analytics;

public class CrossPromoteVideo : MonoBehaviour {

  /// <summary>
  /// Set by the first instance's Awake; any later copy destroys its own object.
  /// </summary>
  public static CrossPromoteVideo m_Instance;
  /// <summary>
  /// Serialized with JsonUtility and posted as the "text" form field when the ad list is requested.
  /// </summary>
  public AppInfo m_Info;
  /// <summary>
  /// Entry i is built from m_CrossPromoteInfo[i], so ShowBanner(index) and ButtonOpenStore(index)
  /// refer to the same app.
  /// </summary>
  public List<VideoComponents> m_Components = new List<VideoComponents>();
  public bool m_AdsReady;
  private const string m_InfoUrl = "https://functions.studio.example/CrossPromote";
  public string m_JSONData;
  private System.Action m_CancelAction;
  private System.Action m_FinishAction;
  private RequestResolver resolver;
  private GameObject m_Panel;
  private CrossPromoteData[] m_CrossPromoteInfo;
  /// <summary>
  /// Index of the next ad, advanced modulo the ad count after each video; with 3 ads it runs 0, 1,
  /// 2, 0.
  /// </summary>
  public int m_AdIndex;

  /// <summary>
  /// The count is never cleared on a new day, only ignored. The getter reads 0 when no show time is
  /// stored or the stored time falls on an earlier date.
  /// </summary>
  public int m_AdsToday
  {
    get
    {
      if (!PlayerPrefs.HasKey("CrossPromoteTime"))
      {
        return 0;
      }

      // Parses the string that SetShowedToday stored with DateTime.Now.ToString().
      DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString("CrossPromoteTime"));

      if (lastTime.Date != DateTime.Now.Date)
      {
        return 0;
      }

      if (PlayerPrefs.HasKey("CrossPromoteAdsCountToday"))
        return PlayerPrefs.GetInt("CrossPromoteAdsCountToday", 0);
      else
        return 0;
    }
    set
    {
      PlayerPrefs.SetInt("CrossPromoteAdsCountToday", value);
    }
  }

  public bool IsReady()
  {
    return m_AdsReady;
  }

  /// <summary>
  /// True when nothing was ever shown, otherwise while today's count stays below the remote
  /// "CrossPromoteVideoCountPerDay"; the count reads 0 on a new day.
  /// </summary>
  public bool CanShowAdToday()
  {
    if (!PlayerPrefs.HasKey("CrossPromoteTime")) {
      return true;
    }

    // The remote limit is a long compared with the int count; with a limit of 3 and a count of 3
    // this returns false.
    if (FirebaseRemoteConfig.GetValue("CrossPromoteVideoCountPerDay").LongValue > m_AdsToday)        
      return true;
    return false;
  }

  public void SetFinishAction(System.Action action)
  {
    m_FinishAction = action;
  }

  public void SetCancelAction(System.Action action)
  {
    m_CancelAction = action;
  }

  /// <summary>
  /// Only starts the asynchronous link lookup. The video, banner and index advance come later in
  /// PlayVideo, while the daily count rises at once.
  /// </summary>
  public void Play()
  {
    PlayYoutubeVideo(m_CrossPromoteInfo[m_AdIndex].VideoUrl);
    // Reads through the getter and writes back plus one, so a stored 4 from yesterday becomes 1
    // today.
    m_AdsToday++;
  }
    
  /// <summary>
  /// The last banner's listeners are removed first, so the buttons act for the shown app only.
  /// </summary>
  public void ShowBanner(int index)
  {

    // A texture is null when its download failed or its cached file was absent, and the banner
    // then keeps its previous sprite.
    if (m_Components[index].m_Icon != null)
    {
      m_Panel.transform.Find("Right/AppIcon").GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(m_Components[index].m_Icon, new Rect(0, 0, m_Components[index].m_Icon.width, m_Components[index].m_Icon.height), new Vector2(0.5f, 0.5f));
    }
    if (m_Components[index].m_Background != null)
    {
      m_Panel.transform.Find("Left/Image").GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(m_Components[index].m_Background, new Rect(0, 0, m_Components[index].m_Background.width, m_Components[index].m_Background.height), new Vector2(0.5f, 0.5f));
    }
    m_Panel.transform.Find("Right/AppName").GetComponent<UnityEngine.UI.Text>().text = m_Components[index].m_AppName;
    m_Panel.transform.Find("Right/ButtonDownload").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
    // The lambda captures index, so Download opens the store link of the app shown.
    m_Panel.transform.Find("Right/ButtonDownload").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ButtonOpenStore(index));
    m_Panel.transform.Find("Right/ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
    m_Panel.transform.Find("Right/ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ButtonCloseAd);
  }  

  void Awake()
  {
    // Only the surviving instance is kept across scene loads.
    if (m_Instance == null)
      m_Instance = this;
    else if (m_Instance != this)
      Destroy(gameObject);

    DontDestroyOnLoad(gameObject);

    // Requires a child named "Panel"; ShowBanner, PlayVideo and both buttons work on it.
    m_Panel = transform.Find("Panel").gameObject;

    // Loading waits for remote config, because the cache version and the daily limit come from it.
    InitRemoteConfig.m_OnDataFetched += Init;
  }

  private void OnDestroy()
  {
    InitRemoteConfig.m_OnDataFetched -= Init;
  }

  private void Init(bool newRemoteConfigValues)
  {
    // Loads once per run: the next scene's remote config fires again while this object lives on.
    InitRemoteConfig.m_OnDataFetched -= Init;
    string currentVersion = FirebaseRemoteConfig.GetValue("CrossPromoteVersion").StringValue;
    // With cached version "5", remote version "5" and no newly fetched values, ads load from disk;
    // a version change or fresh values force a download.
    bool useLocal = (GetCachedVersion() == currentVersion) && !newRemoteConfigValues;
    StartCoroutine(StartLoadingCrossPromote(useLocal));

    // PlayYoutubeVideo uses this resolver, so Play works only after Init has run.
    resolver = gameObject.AddComponent<RequestResolver>();
  }


  IEnumerator StartLoadingCrossPromote(bool useLocal)
  {
    // An empty cached JSON also forces a download, even when the versions match.
    if (useLocal && GetJSON() != string.Empty)
    {
      LoadLocalAds();
    }
    else
    {
      yield return StartCoroutine(DownloadAds());
    }

    yield return null;

    // Ready only with ads to play: a failed download leaves no ad data for Play.
    m_AdsReady = m_CrossPromoteInfo != null && m_CrossPromoteInfo.Length > 0;
  }

  /// <summary>
  /// Images download one after another. The JSON and version are saved whenever the list parsed,
  /// even if some images failed, so a missing image stays missing until the version changes or new
  /// remote values arrive.
  /// </summary>
  IEnumerator DownloadAds()
  {
    yield return StartCoroutine(DownloadJSON(m_InfoUrl));
    if (m_CrossPromoteInfo != null)
    {
      for (int i = 0; i < m_CrossPromoteInfo.Length; i++)
      {
        VideoComponents vc = new VideoComponents(m_CrossPromoteInfo[i].AppName, m_CrossPromoteInfo[i].DownloadUrl, m_CrossPromoteInfo[i].VideoUrl);
        m_Components.Add(vc);
        yield return StartCoroutine(DownloadAndSaveImage(m_CrossPromoteInfo[i].IconURL, vc, true));
        yield return StartCoroutine(DownloadAndSaveImage(m_CrossPromoteInfo[i].BackgroundUrl, vc, false));
      }

      SaveJSON(m_JSONData);
      SaveChacheVersion(FirebaseRemoteConfig.GetValue("CrossPromoteVersion").StringValue);
    }
  }

  /// <summary>
  /// Textures come from the folder of the cached version; files that are absent leave the textures
  /// null.
  /// </summary>
  void LoadLocalAds()
  {
    m_CrossPromoteInfo = JsonHelper.getJsonArray<CrossPromoteData>(GetJSON());
    for (int i = 0; i < m_CrossPromoteInfo.Length; i++)
    {
      VideoComponents vc = new VideoComponents(m_CrossPromoteInfo[i].AppName, m_CrossPromoteInfo[i].DownloadUrl, m_CrossPromoteInfo[i].VideoUrl);
      m_Components.Add(vc);
      LoadLocalImage(vc, true);
      LoadLocalImage(vc, false);
    }
  }
  IEnumerator DownloadJSON(string url)
  {
    // On a request error, m_CrossPromoteInfo keeps its previous value, which is null on a first
    // load.
    WWWForm form = new WWWForm();
    Debug.Log(JsonUtility.ToJson(m_Info));
    form.AddField("text", JsonUtility.ToJson(m_Info));
    WWW www = new WWW(url, form);
    yield return www;
    if (!string.IsNullOrEmpty(www.error))
    {
      Debug.Log(www.error);
    }
    else
    {
      Debug.Log(www.text);
      m_JSONData = www.text;
      m_CrossPromoteInfo = JsonHelper.getJsonArray<CrossPromoteData>(www.text);
    }
    www.Dispose();
  }

  void ButtonOpenStore(int index)
  {
    AnalyticsManager.Instance.comLogEvent("Cross_promote_video_open_store");
    Application.OpenURL(m_CrossPromoteInfo[index].DownloadUrl);
    m_Panel.SetActive(false);
    if (m_FinishAction != null)
      m_FinishAction();
  }

  void ButtonCloseAd()
  {
    AnalyticsManager.Instance.comLogEvent("Cross_promote_video_close");
    m_Panel.SetActive(false);
    if (m_FinishAction != null)
      m_FinishAction();
  }

  /// <summary>
  /// Yields until the full-screen movie ends. Then it shows the banner for the ad just played,
  /// records the show time and moves to the next ad.
  /// </summary>
  IEnumerator PlayVideo(string url)
  {
    yield return Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
    ShowBanner(m_AdIndex);
    m_Panel.SetActive(true);
    SetShowedToday();
    m_AdIndex++;
    m_AdIndex = m_AdIndex % m_CrossPromoteInfo.Length;
  }

  /// <summary>
  /// Saves the raw bytes under persistentDataPath/CrossPromo/&lt;remote version&gt;/. This is the
  /// folder LoadLocalImage later builds from the cached version, which DownloadAds sets to this
  /// same version after the loop.
  /// </summary>
  IEnumerator DownloadAndSaveImage(string url, VideoComponents vc, bool icon)
  {
    Debug.Log("url to download " + url);
    WWW www = new WWW(url);
    yield return www;
    if (string.IsNullOrEmpty(www.error))
    {
      // File names come from the app name, so two entries with the same AppName overwrite each
      // other's images.
      string name = icon ? vc.m_AppName + "Icon" : vc.m_AppName + "Background";
      SaveFile(Application.persistentDataPath + "/CrossPromo/" + FirebaseRemoteConfig.GetValue("CrossPromoteVersion").StringValue + "/", www.bytes, name);
      // Reading www.texture would make a new texture each time; LoadImageIntoTexture sizes this one.
      Texture2D newTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
      www.LoadImageIntoTexture(newTexture);
      newTexture.EncodeToPNG();
      newTexture.filterMode = FilterMode.Bilinear;
      newTexture.wrapMode = TextureWrapMode.Clamp;
      newTexture.Apply();
      if (icon)
        vc.m_Icon = newTexture;
      else
        vc.m_Background = newTexture;
    }
    www.Dispose();
  }

  private void PlayYoutubeVideo(string _videoId)
  {
    StartCoroutine(resolver.GetDownloadUrls(() =>
    {
      FinishLoadingUrls();
    }, _videoId));
  }

  /// <summary>
  /// Picks the first MP4 at resolution 360 in the resolver's list order. An encrypted link goes
  /// through DecryptionFinished to reach PlayVideo. If no entry matches, nothing plays.
  /// </summary>
  void FinishLoadingUrls()
  {
    foreach (VideoInfo info in resolver.videoInfos)
    {
      if (info.VideoType == VideoType.Mp4)
      {
        if (info.Resolution == 360)
        {
          if (info.RequiresDecryption)
          {
            StartCoroutine(resolver.DecryptDownloadUrl(DecryptionFinished, info));
          }
          else
          {
            StartCoroutine(PlayVideo(info.DownloadUrl));
          }
          break;
        }
      }
    }
  }

  public void DecryptionFinished(string url)
  {
    StartCoroutine(PlayVideo(url));
  }

  void LoadLocalImage(VideoComponents vc, bool icon)
  {
    string name = icon ? vc.m_AppName + "Icon" : vc.m_AppName + "Background";
    Texture2D newTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
    string path = Application.persistentDataPath + "/CrossPromo/" + GetCachedVersion() + "/" + name;
    if (System.IO.File.Exists(path))
    {
      newTexture.LoadImage(System.IO.File.ReadAllBytes(path));
      newTexture.EncodeToPNG();
      newTexture.filterMode = FilterMode.Bilinear;
      newTexture.wrapMode = TextureWrapMode.Clamp;
      newTexture.Apply();
      if (icon)
        vc.m_Icon = newTexture;
      else
        vc.m_Background = newTexture;
    }
  }

  /// <summary>
  /// Creates the version folder on first write; WriteAllBytes replaces an existing file of the same
  /// name.
  /// </summary>
  void SaveFile(string path, byte[] bytes, string name)
  {
    if (!System.IO.Directory.Exists(path))
    {
      System.IO.Directory.CreateDirectory(path);
    }
    System.IO.File.WriteAllBytes(path + name, bytes);
  }

  /// <summary>
  /// m_AdsToday and CanShowAdToday compare this time against today's date.
  /// </summary>
  void SetShowedToday()
  {
    PlayerPrefs.SetString("CrossPromoteTime", DateTime.Now.ToString());
  }
  /// <summary>
  /// Returns empty when nothing is saved, which differs from any non-empty remote version and so
  /// leads to a download.
  /// </summary>
  string GetCachedVersion()
  {
    if (PlayerPrefs.HasKey("CrossPromoteVersion"))
    {
      return PlayerPrefs.GetString("CrossPromoteVersion");
    }
    else
    {
      return string.Empty;
    }
  }

  void SaveChacheVersion(string value)
  {
    PlayerPrefs.SetString("CrossPromoteVersion", value);
  }
  void SaveJSON(string value)
  {
    PlayerPrefs.SetString("CrossPromoteInfo", value);
  }

  /// <summary>
  /// Returns empty when no list was saved, and StartLoadingCrossPromote then downloads.
  /// </summary>
  string GetJSON()
  {
    if (PlayerPrefs.HasKey("CrossPromoteInfo"))
    {
      return PlayerPrefs.GetString("CrossPromoteInfo");
    }
    else
    {
      return string.Empty;
    }
  }
}

/// <summary>
/// One promoted app; its textures are filled later by DownloadAndSaveImage or LoadLocalImage.
/// </summary>
[Serializable]
public class VideoComponents {
  public string m_AppName;
  public string m_Applink;
  public string m_VideoLink;
  public Texture2D m_Icon;
  public Texture2D m_Background;

  public VideoComponents(string name, string link, string video)
  {
    m_AppName = name;
    m_Applink = link;
    m_VideoLink = video;
  }
}
