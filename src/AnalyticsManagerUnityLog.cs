/*
 * Hooks Unity's log stream and turns logged errors and exceptions into Firebase events. Start
 * subscribes and OnDestroy unsubscribes around the base setup. Each error or exception first
 * flushes pending analytics through DispatchAll. It then pulls the first two script file:line
 * locations out of the message and sends them as a bracketed prefix to the trimmed text.
 */
using System;
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class AnalyticsManagerUnityLog : AnalyticsManagerUserInitialization
{
    protected override void Start()
    {
        Application.logMessageReceived += GameLogMessageReceived;
        base.Start();
    }

    protected override void OnDestroy()
    {
        Application.logMessageReceived -= GameLogMessageReceived;
        base.OnDestroy();
    }

    /// <summary>
    /// Takes the text between the last '/' before the first '.cs:' and the next ')', e.g.
    /// 'Foo.cs:42' from '(at Assets/Foo.cs:42)', and cuts it from s so a second call finds the next
    /// frame. Lengths outside 7..40 return empty and leave s unchanged; with no '.cs:' the IndexOf
    /// call throws, which the callers' empty catch absorbs.
    /// </summary>
    string ExtractCs(ref string s)
    {
        int ind = s.IndexOf(".cs:");
        int end = s.IndexOf(")", ind);
        int ind2 = s.LastIndexOf("/", ind) + 1;

        int dif = end - ind2;

        if (dif < 7 || dif > 40)
            return string.Empty;

        string ret = s.Substring(ind2, end - ind2);
        s = s.Remove(ind2, dif);

        return ret;
    }

    protected void Error(string s)
    {
        s = FixName(s);
        DispatchAll();

        try
        {
            string s1 = ExtractCs(ref s);
            string s2 = ExtractCs(ref s);

            // Nothing is sent unless both locations were found.
            if (s1 != string.Empty && s2 != string.Empty)
            {
                s = "[" + s1 + "][" + s2 + "]" + s;
                Loger.Log("Analytics", () => s);

                FirebaseAnalytics.LogEvent("Crash_Own", new Parameter[]{
                   new Parameter( "StackTrace", s )
                });
            }
        }
        catch (System.Exception)
        {
        }
    }

    protected void Exception(string s)
    {

        s = FixName(s);
        DispatchAll();

        try
        {
            string s1 = ExtractCs(ref s);
            string s2 = ExtractCs(ref s);

            if (s1 != string.Empty && s2 != string.Empty)
            {
                s = "[" + s1 + "][" + s2 + "]" + s;
                Loger.Log("Analytics", () => s);

                FirebaseAnalytics.LogEvent("Exp_Own", new Parameter[]{
                   new Parameter( "StackTrace", s)
                 });
            }
        }
        catch (System.Exception)
        {
        }
    }

    protected void GameLogMessageReceived(string logString, string stackTrace, LogType type)
    {
        // Only Error and Exception entries are reported; warnings, asserts and plain logs pass
        // through untouched.
        switch (type)
        {
            case LogType.Error: Error("Error: " + logString + "\n" + stackTrace); break;
            case LogType.Exception: Exception("Exeption: " + logString + "\n" + stackTrace); break;
        }
    }
};
