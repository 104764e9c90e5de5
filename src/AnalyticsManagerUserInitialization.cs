/*
 * Sets up Firebase Analytics and keeps per-install state in PlayerPrefs: total play time, a
 * generated user id and a start counter that drives a first-run event. Start loads play time and
 * begins the asynchronous dependency check. Update adds frame time and polls the flag that check
 * sets, so the user id and first-run event are issued on a frame after setup succeeds. DispatchAll
 * saves play time and is the hook subclasses extend; it runs on focus changes and on quit.
 */
using System;
using System.Text;
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class AnalyticsManagerUserInitialization : MonoBehaviour
{
    protected bool m_FirebaseInitialized = false;
    protected string m_UserId = string.Empty;
    protected DependencyStatus m_DependencyStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Seconds of play across sessions: loaded from PlayTime in Start, increased each frame,
    /// written back by SavePlayTime.
    /// </summary>
    protected float m_Time = 0f;
    protected bool m_FirstStart = false;

    protected virtual void Update()
    {
        m_Time += Time.deltaTime;
        GenerateUserIdIfNeeded();
        if (m_FirstStart && m_FirebaseInitialized)
        {
            m_FirstStart = false;
            FirstTimeStarted();
        }
    }

    protected void GenerateUserIdIfNeeded()
    {
        // Runs every frame but acts once, after setup succeeds and while no id is held. A stored
        // id is reused; otherwise a new one is made and saved before it is set on Firebase.
        if (m_FirebaseInitialized)
        {
            if (m_UserId == string.Empty)
            {
                if (PlayerPrefs.HasKey("UserId"))
                    m_UserId = PlayerPrefs.GetString("UserId");
                else
                {
                    m_UserId = "User_" + GenerateRandomString(30);
                    PlayerPrefs.SetString("UserId", m_UserId);
                    PlayerPrefs.Save();
                }
                FirebaseAnalytics.SetUserId(m_UserId);
            }
        }
    }

    protected virtual void Start()
    {
        m_Time = PlayerPrefs.GetFloat("PlayTime", 0);

        Application.quitting += ApplicationQuit;
        Loger.Clear("Analytics");
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            // If setup fails, m_FirebaseInitialized stays false, so no user id is set and the
            // first-run event never fires this session.
            m_DependencyStatus = task.Result;
            if (m_DependencyStatus == DependencyStatus.Available)
            {
                FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
                FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
                FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));
                m_FirebaseInitialized = true;
            }
            else
            {
                Debug.Log("Could not resolve all Firebase dependencies: " + m_DependencyStatus);
            }
        });

        // Counted before Firebase is known to be ready; the first-run event waits in Update until
        // setup ends.
        int gc = PlayerPrefs.GetInt("GameStartCount", 0);
        PlayerPrefs.SetInt("GameStartCount", gc + 1);
        PlayerPrefs.Save();

        m_FirstStart = gc == 0;
    }

    public void OnApplicationFocus(bool focus)
    {
        // Runs both when focus is gained and when it is lost.
        DispatchAll();
    }

    protected void ApplicationQuit()
    {
        DispatchAll();
    }

    protected virtual void OnDestroy()
    {
        Application.quitting -= ApplicationQuit;
    }

    protected virtual void FirstTimeStarted()
    {
        Debug.Log("First time !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

        // The texture limit is part of the parameter name, e.g. Simts_4096 with value 1.
        FirebaseAnalytics.LogEvent("Sys_info", new Parameter[]{
                new Parameter( "Simts_" + SystemInfo.maxTextureSize, 1L)
        });
    }

    protected virtual void DispatchAll()
    {
        SavePlayTime();
    }

    protected void SavePlayTime()
    {
        PlayerPrefs.SetFloat("PlayTime", m_Time);
        PlayerPrefs.Save();
    }

    protected string GenerateRandomString(int count)
    {
        // 35 characters, with digits 1 to 9 and no 0; Range's integer form excludes the upper
        // bound, so indexes 0..34 are all reachable.
        char[] arr = "qwertyuiopasdfghjklzxcvbnm123456789".ToCharArray();
        StringBuilder sb = new StringBuilder();
        sb.Length = 0;
        for (int a = 0; a < count; a++)
            sb.Append(arr[UnityEngine.Random.Range(0, arr.Length)]);
        return sb.ToString();
    }

    /// <summary>
    /// Swaps nine accented lowercase letters and their capitals for plain ASCII letters; other
    /// characters pass through unchanged.
    /// </summary>
    protected string FixName(string name)
    {
        name = name.Replace("ą", "a");
        name = name.Replace("č", "c");
        name = name.Replace("ę", "e");
        name = name.Replace("ė", "e");
        name = name.Replace("į", "i");
        name = name.Replace("š", "s");
        name = name.Replace("ų", "u");
        name = name.Replace("ū", "u");
        name = name.Replace("ž", "z");

        name = name.Replace("Ą", "A");
        name = name.Replace("Č", "C");
        name = name.Replace("Ę", "E");
        name = name.Replace("Ė", "E");
        name = name.Replace("Į", "I");
        name = name.Replace("Š", "S");
        name = name.Replace("Ų", "U");
        name = name.Replace("Ū", "U");
        name = name.Replace("Ž", "Z");

        return name;
    }
};
