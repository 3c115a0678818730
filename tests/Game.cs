// Runs the game through play's own host in this process: the engine stand-in is static, so the tests
// run one at a time, each from a fresh boot in its own working folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>Boots in a new empty working folder (fresh PlayerPrefs) and runs the commands.</summary>
    public static void Start(string commands = "", bool editor = false, string folder = null)
    {
        folder ??= Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        foreach (Type t in typeof(ScriptInit).Assembly.GetTypes()) // the game's static fields start fresh too
            if (t.TypeInitializer != null) // Invoke would not run an initialiser a second time
                ((Action)Activator.CreateInstance(typeof(Action), null, t.TypeInitializer.MethodHandle.GetFunctionPointer()))();
        Host.Boot(editor);
        Run(commands);
    }

    public static void Run(string commands)
    {
        foreach (string line in commands.Split('\n')) Host.Execute(line);
    }

    public static GameObject Obj(string path) => Engine.FindInactive(path);

    public static string Text(string path) => Obj(path).GetComponent<TextMesh>().text;
}
