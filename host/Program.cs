// The start: does what Unity does when the game is launched. It registers the scenes' builders, loads the boot
// scene and runs the frame loop on commands typed on standard input (world coordinates for touches).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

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

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
