/*
 * Collects gameplay analytics and sends them to Firebase Analytics. Object and character touches
 * are counted in an AnalyticsManagerContainer and sent in batches. GUI, custom and
 * once-per-install events go out at once, and time on the current screen builds up each frame.
 * DispatchAll runs through the base classes on focus changes, on quit and on logged errors; it
 * extends the base play-time save by flushing pending object counts and screen time. All object
 * counts share one container, which is emptied after each batch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class AnalyticsManager : AnalyticsManagerUnityLog
{
    /// <summary>
    /// Points at the most recently constructed manager.
    /// </summary>
    public static AnalyticsManager Instance;
    protected AnalyticsManagerContainer m_Objects = new AnalyticsManagerContainer();
    protected string m_LastScreen = string.Empty;
    protected string m_LastClass = string.Empty;
    protected float m_ZoneTime = 0;

    public AnalyticsManager()
    {
        Instance = this;
    }

    protected override void DispatchAll()
    {
        base.DispatchAll();

        DispatchObjects();
        FlushScreen();
    }

    /// <summary>
    /// Only counts the touch until the container has taken 101 adds since the last flush; that
    /// total covers every add, not distinct names, and then the whole batch is sent.
    /// </summary>
    public void objLogEvent(string objectName, bool character)
    {
        int ret = m_Objects.Add(objectName, character);

        Loger.Log("Analytics", () => "Object : " + objectName + " " + ret);

        if (m_Objects.GetCount() > 100)
        {
            DispatchObjects();
        }
    }

    protected void DispatchObjects()
    {
        Dictionary<string, AnalyticsManagerContainer.AnalyticsManagerContainerData> dic = m_Objects.GetDictionary();

        foreach(KeyValuePair<string,AnalyticsManagerContainer.AnalyticsManagerContainerData>  pair in dic)
        {
            // Each distinct name gives one event with a single parameter named prefix plus name; a
            // door touched 3 times gives Object_touch with Ot_door = 3. The Character flag is
            // whatever the last Add for that name passed.
            string eventType = pair.Value.Character ? "Character_touch" : "Object_touch";
            string par = pair.Value.Character ? "Ct_" : "Ot_";
            FirebaseAnalytics.LogEvent(eventType, new Parameter[] {
               new Parameter( par + pair.Key, (long)pair.Value.Count)
            });
        }

        // Clearing resets both the names and the total, so the threshold in objLogEvent counts
        // from zero again.
        m_Objects.Clear();
    }

    public void guiLogEvent(string name)
    {
        name = FixName(name);
        Loger.Log("Analytics", () => "Gui : " + name);

        FirebaseAnalytics.LogEvent("Gui_touch", new Parameter[]{
               new Parameter( "Gt_" + name, 1L)
        });
    }

    public void comLogEvent(string name, Parameter[] p = null)
    {
        name = FixName(name);
        Loger.Log("Analytics", () => "Com : " + name);
        if (p != null)
            FirebaseAnalytics.LogEvent(name, p);
        else
            FirebaseAnalytics.LogEvent(name);
    }

    public void SingleTimeObject(string name)
    {
        name = FixName(name);
        string key = "SingleTimeObject_" + name;
        // The PlayerPrefs key makes this fire once per name for as long as the stored prefs last;
        // the value sent is total play time in seconds.
        if (!PlayerPrefs.HasKey(key))
        {
            Loger.Log("Analytics", () => "Single event : " + name + " " + m_Time);
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
            FirebaseAnalytics.LogEvent("Single_time_touch", new Parameter[]{
               new Parameter( "Stt_" + name, (double)m_Time)
            });
            SavePlayTime();
        }
    }

    protected override void Update()
    {
        base.Update();
        // Zone time runs only while both a screen name and a class name are set.
        if (m_LastScreen != string.Empty && m_LastClass != string.Empty)
        {
            m_ZoneTime += Time.deltaTime;
        }
    }

    public void SetScreen(string name, string className)
    {
        // Repeating the current pair keeps the timer running; a change sends the old screen's time
        // before switching.
        if (name != m_LastScreen || className != m_LastClass)
        {
            FlushScreen();
            m_LastScreen = name;
            m_LastClass = className;
        }
    }

    protected void FlushScreen()
    {
        // Truncates to whole seconds: 2.9 s sends 2 and the reset drops the remainder. Under one
        // second nothing is sent and m_ZoneTime is kept, so it carries into whichever screen is
        // set next.
        int sended = (int)m_ZoneTime;
        if (sended > 0 && m_LastClass != string.Empty && m_LastScreen != string.Empty)
        {
            FirebaseAnalytics.SetCurrentScreen(FixName("Sc_" + m_LastScreen), FixName(m_LastClass));

            FirebaseAnalytics.LogEvent("Zone_time", new Parameter[]{
               new Parameter( "Zt_" + m_LastScreen, (long)sended)
            });
            m_ZoneTime = 0;
            Loger.Log("Analytics", () => "Screen " + m_LastScreen + " " + m_LastClass + " " + sended);
        }
    }
}

public class AnalyticsManagerContainer
{
    protected int m_Count = 0;

    public class AnalyticsManagerContainerData
    {
        public int Count = 0;
        public bool Character;
    };

    protected Dictionary<string, AnalyticsManagerContainerData> m_Dic = new Dictionary<string, AnalyticsManagerContainerData>();

    /// <summary>
    /// Creates the entry the first time a name is seen and returns that name's count after the
    /// increment, such as 1 for a first touch.
    /// </summary>
    public int Add(string name, bool character)
    {
        if (m_Dic.ContainsKey(name) == false)
            m_Dic[name] = new AnalyticsManagerContainerData();

        m_Dic[name].Count++;
        m_Dic[name].Character = character;
        m_Count++;
        return m_Dic[name].Count;
    }

    public int GetCount()
    {
        return m_Count;
    }

    public void Clear()
    {
        m_Dic.Clear();
        m_Count = 0;
    }

    public Dictionary<string, AnalyticsManagerContainerData> GetDictionary()
    {
        // Returns the live dictionary, not a copy, so a later Clear empties what the caller holds.
        return m_Dic;
    }
};
