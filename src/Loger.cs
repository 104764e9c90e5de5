/*
 * Logging entry points by key, all with empty bodies, so calls have no effect. Keys starts with
 * the single entry "None".
 */
using System.Collections.Generic;

public static class Loger
{
    public delegate string LogerMethod();
    public static readonly List<string> Keys = new List<string>()
    {
        "None"
    };

    public static void Log(string key, LogerMethod m)
    {
    }

    public static void Log(string key, string text)
    {
    }

    public static void Clear(string key)
    {
    }

}
