// The start: does what Unity does when the game is launched. It registers the scenes' builders, loads the boot
// scene and runs the frame loop on commands typed on standard input (world coordinates for touches).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static Vector2 s_Finger;

    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Boot);
        Engine.Run(1f);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line.Trim()))
            Console.WriteLine("> " + line.Trim());
        Engine.Quit();
        return 0;
    }

    static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "quit": return false;
            case "wait": Engine.Run(Number(w[1])); break;
            case "down": Touch(w, TouchPhase.Began); break;
            case "move": Touch(w, TouchPhase.Moved); break;
            case "up": Touch(w, TouchPhase.Ended); break;
            case "tap": Touch(w, TouchPhase.Began); Touch(w, TouchPhase.Ended); break;
            case "press": Press(string.Join(" ", w, 1, w.Length - 1)); break;
            case "type" when w.Length > 2: Type(string.Join(" ", w, 1, w.Length - 2), w[w.Length - 1]); break;
            case "show": Show(string.Join(" ", w, 1, w.Length - 1)); break;
            case "key" when w.Length > 1 && w[1] == "escape": Engine.PressKey(KeyCode.Escape); Engine.Step(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    static void Touch(string[] w, TouchPhase phase)
    {
        if (w.Length > 2) s_Finger = new Vector2(Number(w[1]), Number(w[2]));
        Engine.Touch(0, Camera.main.WorldToScreenPoint(s_Finger), phase);
        Engine.Step();
    }

    // Presses a button (under the GUI root or a root object) as the event system would: an active, interactable Button gets its
    // EventTrigger PointerDown, PointerUp and PointerClick entries and its onClick; a room shape gets OnMouseDown.
    public static bool Press(string path)
    {
        Transform t = Find(path);
        Button button = t != null ? t.GetComponent<Button>() : null;
        bool room = t != null && t.GetComponent<LevelSelectPollygonButton>() != null;
        if (t == null || !t.gameObject.activeInHierarchy || (button == null && !room) || (button != null && (!button.isActiveAndEnabled || !button.interactable)))
        {
            Console.WriteLine("can't press " + path);
            return false;
        }
        Trigger(t, EventTriggerType.PointerDown);
        if (room) t.gameObject.SendMessage("OnMouseDown");
        Trigger(t, EventTriggerType.PointerUp);
        Trigger(t, EventTriggerType.PointerClick);
        if (button != null) Catch(button.onClick.Invoke);
        Engine.Step();
        return true;
    }

    // Types a word (the last one on the line) into an active InputField under the GUI root, as the keyboard would.
    static void Type(string path, string text)
    {
        Transform t = Find(path);
        InputField field = t != null ? t.GetComponent<InputField>() : null;
        if (field == null || !field.isActiveAndEnabled) { Console.WriteLine("can't type into " + path); return; }
        field.text = text;
        Engine.Step();
    }

    // Prints what a Text (under the GUI root or a root object) shows (the screen is not drawn), e.g. the gate's question.
    static void Show(string path)
    {
        Transform t = Find(path);
        Text text = t != null ? t.GetComponent<Text>() : null;
        Console.WriteLine(text != null && text.isActiveAndEnabled ? path + ": " + text.text : "can't show " + path);
    }

    // A path under the GUI root, or else from a root object of the scene (e.g. CrossPromoteVideo/Panel/Right/AppName).
    static Transform Find(string path)
    {
        Transform t = GameHUD.CallGetGUI().transform.Find(path);
        if (t != null) return t;
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (root.parent == null && root.name == parts[0]) return parts.Length > 1 ? root.Find(parts[1]) : root;
        return null;
    }

    static void Trigger(Transform t, EventTriggerType type)
    {
        EventTrigger trigger = t.GetComponent<EventTrigger>();
        if (trigger == null) return;
        foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
            if (entry.eventID == type) Catch(() => entry.callback.Invoke(new BaseEventData(EventSystem.current)));
    }

    // As the event system does, an exception in a handler is logged and the frame goes on.
    static void Catch(Action call)
    {
        try { call(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
