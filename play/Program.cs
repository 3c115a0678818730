// The start: plays the host's part. Boots scene 0 (or, with --editor, an object carrying ScriptMain),
// then runs one frame per command read from standard input (see README.md).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(Array.IndexOf(args, "--editor") >= 0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Host.Execute(line);
        PlayerPrefs.Save();
    }
}
