/*
 * Appends lines to a text file at a given path, or empties it, silently ignoring any exception.
 */
using System;
using System.IO;

public class LogFile
{
    public static void Log(string path, string log)
    {
        try
        {
            File.AppendAllText(path, log + "\n");
        }
        catch (Exception)
        {

        }
    }

    public static void Clear(string path)
    {
        try
        {
            // File.Create truncates an existing file to zero length, and the using block closes
            // the handle.
            using (FileStream stream = File.Create(path))
            {
            }
        }
        catch (Exception)
        {

        }
    }

}
