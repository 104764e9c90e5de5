/*
 * Loads a set of app banners, either from a PlayerPrefs and disk cache or from a server, and shows
 * them as screenshot carousels in a grid. When the remote config fetch completes, Init compares
 * the cached banner version with the remote one and picks a source. Downloading fetches the JSON,
 * then each app's icon and screenshots into a BannerComponents entry, builds its UI, and finally
 * caches the JSON and version. m_IsCreated marks when loading has finished, and ShowBanners sizes
 * the grid and starts a loop that slides each carousel every 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Net.Security;
using UnityEngine.Events;
using Firebase.RemoteConfig;

public class SideBanner : MonoBehaviour
{
    /// <summary>
    /// Set at the end of StartLoadingBanners; SideBannerButton polls it.
    /// </summary>
    public bool m_IsCreated = false;
    /// <summary>
    /// Serialized to JSON and posted to the server with the banner request.
    /// </summary>
    public AppInfo m_Info;

    /// <summary>
    /// One entry per app in the banner data, in order, including apps that end up with no
    /// screenshots.
    /// </summary>
    public List<BannerComponents> m_Components = new List<BannerComponents>();
    private BannerInfo[] m_BannerInfo;
    public GameObject m_BannerReference;
    private Coroutine m_TweenCoroutine;

    private string m_SideBannerInfoURL = "https://functions.example/SideAdds";
    /// <summary>
    /// Raw text of the last successful download, stored in PlayerPrefs once all images have been
    /// attempted.
    /// </summary>
    public string m_JSONData;

    private Transform m_Layout
    {
        get
        {
            return transform.Find("Layout");
        }
    }

    public virtual void ShowBanners()
    {
        SetupGrid();
        // TweenImages loops forever; its handle is kept in m_TweenCoroutine.
        m_TweenCoroutine = StartCoroutine(TweenImages());
    }

    public virtual void HideBanners()
    {
    }

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so Init runs on each remote config fetch while
        // this object lives.
        InitRemoteConfig.m_OnDataFetched += Init;
    }

    private void OnDestroy()
    {
        InitRemoteConfig.m_OnDataFetched -= Init;
    }

    private void Init(bool newRemoteConfigValues)
    {
        string remoteVersion = FirebaseRemoteConfig.GetValue("SideBanerVersion").StringValue;
        // The cache is used only when the stored version equals the remote one and the fetch
        // brought no new values. With no stored version, the cached value is "0".
        bool useLocal = GetCachedVersion() == remoteVersion && !newRemoteConfigValues;

        StartCoroutine(StartLoadingBanners(useLocal));
    }

    private IEnumerator StartLoadingBanners(bool useLocal)
    {
        // An empty cached JSON forces a download even when the versions match.
        if (useLocal && GetJSON() != string.Empty)
        {
            LoadLocalBanner();
        }
        else
        {
            yield return StartCoroutine(DownloadBanner());
        }

        // Waits one frame before flagging the banners as created.
        yield return null;
        m_IsCreated = true;
    }

    private IEnumerator DownloadBanner()
    {
        yield return StartCoroutine(DownloadJSON(m_SideBannerInfoURL));

        // Stays null when the request failed; then nothing is built or cached, and the old cached
        // version remains.
        if(m_BannerInfo != null)
        {
            for(int i=0; i< m_BannerInfo.Length; i++)
            {
                BannerComponents bc = new BannerComponents(m_BannerInfo[i].AppName, m_BannerInfo[i].Link);
                m_Components.Add(bc);
                // Each image is awaited in turn, so screenshot file names, numbered by how many
                // screenshots are already stored, come out in order.
                yield return StartCoroutine(DownloadAndSaveImage(m_BannerInfo[i].IconURL, bc, true));

                for (int appImage = 0; appImage < m_BannerInfo[i].ImageURL.Length; appImage++)
                    yield return StartCoroutine(DownloadAndSaveImage(m_BannerInfo[i].ImageURL[appImage], bc, false));

                CreateBanner(bc);
            }

            // The JSON and version are stored only after every image has been attempted.
            SaveJSON(m_JSONData); //download Values
            SetCachedVersion(FirebaseRemoteConfig.GetValue("SideBanerVersion").StringValue);
        }
    }

    private void LoadLocalBanner()
    {
        // Reads the images in the same order DownloadBanner saved them, so the numbered screenshot
        // names line up.
        m_BannerInfo = JsonHelper.getJsonArray<BannerInfo>(GetJSON());

        for (int i = 0; i < m_BannerInfo.Length; i++)
        {
            BannerComponents bc = new BannerComponents(m_BannerInfo[i].AppName, m_BannerInfo[i].Link);
            m_Components.Add(bc);
            LoadLocalImage(bc, true);

            for (int appImage = 0; appImage < m_BannerInfo[i].ImageURL.Length; appImage++)
                LoadLocalImage(bc, false);

            CreateBanner(bc);
        }
    }

    /// <summary>
    /// Builds one banner from the prefab under Layout: an outline sized from the first screenshot,
    /// one Image and slide tween per screenshot under Mask, the app name, the icon and a store
    /// button.
    /// </summary>
    private void CreateBanner(BannerComponents bc)
    {
        // Without screenshots no object is made, so m_Object stays null.
        if (bc.m_ScreenShots.Count == 0) return;

        Vector2 size = new Vector2(bc.m_ScreenShots[0].width, bc.m_ScreenShots[0].height);
        bc.m_Object = GameObject.Instantiate<GameObject>(m_BannerReference, m_Layout);
        // The outline adds 34 by 182 to the screenshot size, so a 400x300 screenshot gives
        // 434x482.
        bc.m_Object.transform.Find("Outline").GetComponent<RectTransform>().sizeDelta = size + new Vector2(34, 182);

        for (int i = 0; i < bc.m_ScreenShots.Count; i++)
        {
            GameObject screen = new GameObject();
            screen.transform.SetParent(bc.m_Object.transform.Find("Mask"));
            screen.transform.localPosition = Vector3.zero;
            screen.transform.localScale = Vector3.one;
            screen.AddComponent<RectTransform>().sizeDelta = size;
            Image img = screen.AddComponent<Image>();
            // Every screenshot uses the first one's size for its rect and its RectTransform.
            img.sprite = Sprite.Create(bc.m_ScreenShots[i], new Rect(0, 0, size.x, size.y), new Vector2(0.5f, 0.5f));
            img.SetNativeSize();
            TweenAnchorPosition tap = screen.AddComponent<TweenAnchorPosition>();
            tap.duration = 0.7f;
            tap.method = UITweener.Method.EaseOut;
            // Tweens are added in screenshot order, so m_Tweens[i] moves screenshot i.
            bc.m_Tweens.Add(tap);
        }

        bc.m_Object.transform.Find("Outline/AppName").GetComponent<Text>().text = bc.m_AppName;

        // A failed or missing icon leaves the banner's icon empty.
        if (bc.m_Icon != null)
        {
            Image icom = bc.m_Object.transform.Find("Outline/Icon").GetComponent<Image>();
            icom.sprite = Sprite.Create(bc.m_Icon, new Rect(0, 0, bc.m_Icon.width, bc.m_Icon.height), new Vector2(0.5f, 0.5f));
            icom.SetNativeSize();
        }

        // The lambda captures bc, so each button opens its own app.
        bc.m_Object.transform.Find("Outline/Button").GetComponent<Button>().onClick.AddListener(() => OpenStore(bc.m_AppName, bc.m_Applink));
    }

    private void OpenStore(string appName, string url)
    {
        // The event is logged and the link opened only once KidLock grants access. The delegate is
        // set before InitLock starts the lock.
        KidLock._Instance.SetAccessGrantedDelegate(() =>
        {
            AnalyticsManager.Instance.comLogEvent("Open_side_banner", new Firebase.Analytics.Parameter[] {
            new Firebase.Analytics.Parameter("AppName", appName)});
            Application.OpenURL(url);
        });
        KidLock._Instance.InitLock();
    }

    private void SetupGrid()
    {
        float height = GetComponent<RectTransform>().sizeDelta.y;
        GetComponent<RectTransform>().sizeDelta = new Vector2(
            Mathf.Clamp(height * 1f * Screen.width / Screen.height, 0, 1920), height);

        Debug.Log("change size to " + Mathf.Clamp(height * 1f * Screen.width / Screen.height, 0, 1920));

        // Banners without screenshots have no object and stay out of the grid.
        for (int i = 0; i < m_Components.Count; i++)
            if (m_Components[i].m_Object != null)
                m_Components[i].m_Object.SetActive(true);

        // The cell size comes from the first banner with a screenshot; with none the grid is left
        // as it is.
        BannerComponents first = m_Components.Find(x => x.m_ScreenShots.Count > 0);
        if (first == null) return;
        Vector2 size = new Vector2(first.m_ScreenShots[0].width, first.m_ScreenShots[0].height);

        m_Layout.GetComponent<GridLayoutGroup>().cellSize = size + new Vector2(34, 182);
    }

    private IEnumerator TweenImages()
    {
        while (true)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                // Banners with fewer than two screenshots have nothing to slide.
                if (m_Components[i].m_ScreenShots.Count < 2) continue;

                // The current screenshot slides left by one width while the next one, wrapping to
                // index 0, slides in from the right. Each banner slides by its first screenshot's
                // width, the size CreateBanner gives its screens.
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].from = Vector3.zero;
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].to = new Vector3(-1 * m_Components[i].m_ScreenShots[0].width, 0, 0);
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].Reset();
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].Play(true);

                // With 3 tweens, index 2 wraps back to 0 here.
                m_Components[i].m_TweenIndex = (m_Components[i].m_TweenIndex + 1) % m_Components[i].m_Tweens.Count;
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].from = new Vector3(1 * m_Components[i].m_ScreenShots[0].width, 0, 0);
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].to = Vector3.zero;
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].Reset();
                m_Components[i].m_Tweens[m_Components[i].m_TweenIndex].Play(true);
            }

            // Every 5 seconds each carousel advances one step; with 3 screenshots the visible
            // index goes 0, 1, 2, 0.
            yield return new WaitForSeconds(5f);
        }
    }

    //GET INFO FROM SERVER ----------------------------------------------------------
    private IEnumerator DownloadJSON(string url)
    {
        WWWForm form = new WWWForm();
        // The server receives m_Info as JSON in the form field "text".
        form.AddField("text", JsonUtility.ToJson(m_Info));

        WWW www = new WWW(url, form);
        yield return www;

        // On error only the message is logged; m_BannerInfo and m_JSONData keep their earlier
        // values.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            m_JSONData = www.text;
            m_BannerInfo = JsonHelper.getJsonArray<BannerInfo>(www.text);
        }
        www.Dispose();
    }

    //DOWNLOAD IMAGE TO DEVICE AND CREATE IMAGE ON RUNTIME----------------------------
    private IEnumerator DownloadAndSaveImage(string url, BannerComponents bc, bool icon)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // The icon file is named after the app, and each screenshot adds how many are already
            // stored, giving App.png, App0.png, App1.png. A failed download saves nothing and does
            // not advance the count.
            string imgName = icon ? bc.m_AppName : bc.m_AppName + bc.m_ScreenShots.Count;
            // Files go into a folder named after the current remote version, the same value that
            // is later cached and used by LoadLocalImage.
            SaveFile(Application.persistentDataPath + "/SideBanner/" + FirebaseRemoteConfig.GetValue("SideBanerVersion").StringValue + "/", www.bytes, imgName + ".png");
            // Reading www.texture would make a new texture each time; LoadImageIntoTexture sizes this one.
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
            www.LoadImageIntoTexture(tex);
            tex.EncodeToPNG();
            tex.filterMode = FilterMode.Bilinear;
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.Apply();

            if (icon)
            {
                bc.m_Icon = tex;
            }
            else
            {
                bc.m_ScreenShots.Add(tex);
            }
        }
        www.Dispose();
    }

    private void LoadLocalImage(BannerComponents bc, bool icon)
    {
        string imgName = icon ? bc.m_AppName : bc.m_AppName + bc.m_ScreenShots.Count;
        // LoadImage resizes this 2x2 placeholder to the stored image.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
        string path = Application.persistentDataPath + "/SideBanner/" + GetCachedVersion() + "/" + imgName + ".png";

        // A missing file leaves the icon unset or adds no screenshot.
        if (File.Exists(path))
        {
            tex.LoadImage(File.ReadAllBytes(path));
            tex.EncodeToPNG();
            tex.filterMode = FilterMode.Bilinear;
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.Apply();

            if (icon)
            {
                bc.m_Icon = tex;
            }
            else
            {
                bc.m_ScreenShots.Add(tex);
            }
        }
    }

    //FILE MANAGEMENT ---------------------------------------------------------------
    protected virtual void SaveFile(string path, byte[] bytes, string name)
    {
        // path must end with a separator, since the name is appended to it directly.
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        File.WriteAllBytes(path + name, bytes);
    }

    //BANNER INFO CACHE-------------------------------------------------------------
    private void SaveJSON(string value)
    {
        PlayerPrefs.SetString("SideBannerInfo", value);
    }

    private string GetJSON()
    {
        // Returns empty when nothing has been stored, which makes StartLoadingBanners download.
        if (PlayerPrefs.HasKey("SideBannerInfo"))
        {
            return PlayerPrefs.GetString("SideBannerInfo");
        }
        else
        {
            return string.Empty;
        }
    }

    //BANNER VERSION FUNCTIONS ------------------------------------------------------
    private string GetCachedVersion()
    {
        if (PlayerPrefs.HasKey("SideBannerVersion"))
        {
            return PlayerPrefs.GetString("SideBannerVersion");
        }
        else
        {
            return "0";
        }
    }

    private void SetCachedVersion(string version)
    {
        PlayerPrefs.SetString("SideBannerVersion", version);
    }
}
