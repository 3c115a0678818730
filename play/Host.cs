// The host's side of the engine stand-in: boots the game, carries out the input commands and shows
// objects as the screen would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns text commands into engine input and queries, and renders the object tree as text.
/// </summary>
public static class Host
{
    /// <summary>A fresh start: every object is forgotten, saved PlayerPrefs are read again, then scene
    /// 0 loads, or with editor set, an object carrying ScriptMain opens the level editor.</summary>
    public static void Boot(bool editor = false)
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        Engine.ScenePlacer = Scenes.Place;
        if (editor) Engine.Place<ScriptMain>("/ScriptMain");
        else Engine.LoadNow(Engine.SceneNames[0]);
    }

    /// <summary>
    /// Runs up to n frames and stops early once quit is requested. An n of zero or less runs none.
    /// </summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>Carries out one command line; each but show is followed by one frame.</summary>
    public static void Execute(string line)
    {
        // For example, "key  Space" splits at its first space into the command "key" and, after
        // trimming, the argument "Space". A line without a space is all command and has an empty
        // argument.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "wait":
                // wait returns here, so "wait 3" advances exactly three frames with no extra one.
                if (int.TryParse(arg, out int n) && n >= 0) Frames(n); else Complain("wait takes a number of frames: " + line);
                return;
            case "key":
            case "hold":
            case "release":
                KeyCode? k = ParseKey(arg);
                if (k == null) { Complain("no such key: " + arg); return; }
                // key and hold differ only in the flag passed to Input.Press, which is true for
                // key.
                if (cmd == "release") Input.Release(k.Value); else Input.Press(k.Value, cmd == "key");
                break;
            case "mouse":
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Both numbers parse with the invariant culture, so "640.5 360" reads the same
                // under any locale.
                if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                { Complain("mouse takes X Y: " + line); return; }
                Input.mousePosition = new Vector3(x, y, 0);
                Engine.MouseOver = null;
                break;
            case "click":
            case "over":
                GameObject g = Engine.FindPath(arg, false);
                if (g == null || !g.activeInHierarchy) { Complain("no active object at " + arg); return; }
                Camera cam = Camera.main;
                // Without a main camera, the pointer keeps its previous position.
                if (cam != null) Input.mousePosition = cam.WorldToScreenPoint(g.transform.position);
                if (cmd == "over") Engine.MouseOver = g;
                else { Engine.MouseClick = g; Input.Press(KeyCode.Mouse0, true); }
                break;
            case "button":
                // The name is set for one frame only and cleared after it, so it cannot carry into
                // later frames. PressUsed then tells whether a drawn button took it.
                GUI.PressedButton = arg;
                Frames(1);
                if (!GUI.PressUsed) Complain("no button \"" + arg + "\" on screen; buttons: " + string.Join(" | ", GUI.DrawnButtons));
                GUI.PressedButton = null;
                return;
            case "type":
                // A literal backslash-n becomes a newline, so "type a\nb" enters two lines.
                GUI.TypedText = arg.Replace("\\n", "\n");
                Frames(1);
                if (!GUI.TypeUsed) Complain("no text field on screen");
                GUI.TypedText = null;
                return;
            case "show":
                // "show ball" first tries the inactive lookup at "/ball", then falls back to
                // FindPath with the argument as given.
                GameObject s = Engine.FindInactive(arg.StartsWith("/") ? arg : "/" + arg) ?? Engine.FindPath(arg, false);
                if (s == null) Complain("no object at " + arg); else Console.Write(Show(s));
                return;
            case "quit":
                PlayerPrefs.Save();
                Engine.QuitRequested = true;
                return;
            default:
                Complain("unknown command: " + line);
                return;
        }
        // Only key, hold, release, mouse, click and over reach this frame. Every other command
        // returns earlier.
        Frames(1);
    }

    static KeyCode? ParseKey(string name)
    {
        // A single character is lowercased and taken as its character code, so "A" gives 97 if
        // that value is a defined KeyCode.
        if (name.Length == 1 && Enum.IsDefined(typeof(KeyCode), (int)char.ToLowerInvariant(name[0]))) return (KeyCode)char.ToLowerInvariant(name[0]);
        // Key names parse case-insensitively. Text starting with a digit is refused, since
        // Enum.TryParse also accepts numeric strings. An empty name fails TryParse before name[0]
        // is read.
        return Enum.TryParse(name, true, out KeyCode k) && Enum.IsDefined(typeof(KeyCode), k) && !char.IsDigit(name[0]) ? k : (KeyCode?)null;
    }

    static void Complain(string what) => Console.WriteLine("? " + what);

    /// <summary>An object and its children as the screen would show them, one a line.</summary>
    public static string Show(GameObject g, int depth = 0)
    {
        // Each depth adds two spaces of indent. "(hidden)" marks an object that is active itself
        // but sits under an inactive parent, and "(inactive)" marks one switched off itself.
        string line = new string(' ', depth * 2) + g.name + (g.activeInHierarchy ? string.Empty : g.activeSelf ? " (hidden)" : " (inactive)");
        Vector3 p = g.transform.position;
        // The position keeps at most two decimals, so x 3.5 and y -2 print " @3.5,-2".
        line += string.Format(CultureInfo.InvariantCulture, " @{0:0.##},{1:0.##}", p.x, p.y);
        TextMesh tm = g.GetComponents<TextMesh>().FirstOrDefault();
        // Only the first component of each kind is shown, and white text leaves its colour out.
        if (tm != null) line += " text=\"" + tm.text.Replace("\n", "\\n") + "\"" + (tm.color == Color.white ? string.Empty : " color=" + ColorName(tm.color));
        UnityEngine.UI.Text ut = g.GetComponents<UnityEngine.UI.Text>().FirstOrDefault();
        if (ut != null) line += " text=\"" + ut.text.Replace("\n", "\\n") + "\"";
        tk2dBaseSprite sp = g.GetComponents<tk2dBaseSprite>().FirstOrDefault();
        if (sp != null && sp.CurrentSprite != null) line += " sprite=" + sp.CurrentSprite.name;
        Renderer r = g.GetComponents<Renderer>().FirstOrDefault();
        if (r != null && !r.enabled) line += " renderer=off";
        AudioSource a = g.GetComponents<AudioSource>().FirstOrDefault();
        if (a != null) line += " audio=" + (a.clip?.name ?? "-") + (a.isPlaying ? " playing" : " stopped") + string.Format(CultureInfo.InvariantCulture, " vol={0:0.##}", a.volume) + (a.lastShot != null ? " sfx=" + a.lastShot : string.Empty);
        string scripts = string.Join(",", g.GetComponents<MonoBehaviour>().Select(m => m.GetType().Name));
        if (scripts.Length > 0) line += " [" + scripts + "]";
        // Children follow depth-first, each one indent level deeper.
        return line + "\n" + string.Concat(g.transform.Cast<Transform>().Select(c => Show(c.gameObject, depth + 1)));
    }

    static string ColorName(Color c) =>
        c == Color.red ? "red" : c == Color.yellow ? "yellow" : c == Color.black ? "black" : c == Color.green ? "green" : c == Color.gray ? "gray" : c.ToString();
}
