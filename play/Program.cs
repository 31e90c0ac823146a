// The Unity player's part: builds the scene the game's scripts look up, runs frames, passes on the
// taps, drags and clicks typed on standard input, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FairyGUI;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// GameRoot with its two audio sources, and the main camera; then the first frame.
    /// </summary>
    public static void Start()
    {
        // Describe finds these two sources by the paths "GameRoot/BgmAudio" and
        // "GameRoot/EffectAudio" and reads their AudioSource, so these names and this parenting
        // have to stay as they are.
        var root = new GameObject("GameRoot");
        foreach (var name in new[] { "BgmAudio", "EffectAudio" })
        {
            var source = new GameObject(name);
            source.AddComponent<AudioSource>();
            source.transform.SetParent(root.transform);
        }
        // Both the click command and Describe find the camera by this tag.
        new GameObject("Main Camera").tag = "MainCamera";
        root.AddComponent<GameRoot>();
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Runs one command and a frame after it, and gives the screen; or one line that says what
    /// was wrong.
    /// </summary>
    public static string Run(string command)
    {
        // Removing empty entries means repeated spaces split into no extra words. A blank command
        // has no words, so its verb is null and it ends as an unknown command.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var verb = words.FirstOrDefault();
        if (verb == "tap" && words.Length == 2)
        {
            var target = Find(words[1]);
            if (target == null)
            {
                return "not showing: " + words[1];
            }
            // A check button flips its selected state inside Tap, before its click listeners run.
            target.Tap();
        }
        else if (verb == "slide" && words.Length == 3 && Number(words[2], out var value))
        {
            // A widget that is showing but is not a slider gives null here, so it gets the same
            // answer as a name that is not showing at all.
            var slider = Find(words[1])?.asSlider;
            if (slider == null)
            {
                return "no slider showing: " + words[1];
            }
            slider.Drag(value);
        }
        else if (verb == "click" && words.Length == 3 && Number(words[1], out var x) && Number(words[2], out var z))
        {
            // "click x z" casts straight down from the camera's height at world point (x, z)
            // against all layers, so the first box collider below is hit. A miss does nothing, but
            // a frame still runs and the screen is still described.
            var camera = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
            if (Physics.Raycast(new Ray(new Vector3(x, camera.y, z), new Vector3(0, -1, 0)), out var hit, 1000, ~0))
            {
                // SendMessage reaches the private OnMouseDown of components such as BaseCube.
                hit.transform.gameObject.SendMessage("OnMouseDown");
            }
        }
        else if (verb == "wait" && words.Length == 2 && Number(words[1], out var seconds))
        {
            // The frame count is round(seconds / deltaTime), and the frame at the end of Run is
            // the last of them. With 0.02 s frames, "wait 1" runs 49 frames here and one after.
            // "wait 0" runs only the final frame.
            for (int i = 1; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                PlayerLoop.RunFrame();
            }
        }
        else
        {
            // A command with the wrong word count or a number that doesn't parse also ends here,
            // and no frame runs.
            return "unknown command: " + command.Trim();
        }
        PlayerLoop.RunFrame();
        return Describe();
    }

    /// <summary>
    /// Windows showing with their widgets, music, camera, the level, beams drawn, and cubes.
    /// </summary>
    public static string Describe()
    {
        // Each showing window gives one line, in the order the windows were shown, listing its
        // children through Widget.
        var lines = Window.showing.Select(w => $"window {w.contentPane.name}: {string.Join(" ", w.contentPane.GetChildren().Select(Widget))}").ToList();
        var bgm = GameObject.Find("GameRoot/BgmAudio").GetComponent<AudioSource>();
        var effect = GameObject.Find("GameRoot/EffectAudio").GetComponent<AudioSource>();
        lines.Add($"music {bgm.clip?.name ?? "none"} volume {F(bgm.volume)}, effect {effect.clip?.name ?? "none"} volume {F(effect.volume)}");
        var camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        lines.Add($"camera {V(camera.position)} angles {V(camera.eulerAngles)}");
        // The column count is taken once and repeated on every level line.
        var columns = UnityEngine.Object.FindObjectsOfType<Cubecolumn>().Length;
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<LevelState>().Select(l => $"level {l.gameObject.name} at {V(l.transform.position)}, {columns} columns"));
        foreach (var drawer in UnityEngine.Object.FindObjectsOfType<LineDrawer>().Where(d => d.Shown.Count > 0))
        {
            lines.Add("beam " + string.Join(", ", drawer.Shown.Select(s => $"{V(s.Start)} -> {V(s.End)} {Name(s.Col)}")));
        }
        foreach (var cube in UnityEngine.Object.FindObjectsOfType<BaseCube>())
        {
            var icon = cube is EndCube ? " shows " + cube.GetComponentInChildren<SpriteRenderer>().sprite.name : "";
            // The angle is rounded before the modulo, so 359.6 becomes 360 and then 0.
            lines.Add($"cube {cube.Cubetype} at {V(cube.transform.position)} angle {Math.Round(cube.transform.eulerAngles.y) % 360}{icon}");
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static GObject Find(string name)
    {
        // Windows are searched in showing order, so a name used in two showing windows finds the
        // child in the earlier-shown one.
        return Window.showing.Select(w => w.contentPane.GetChild(name)).FirstOrDefault(c => c != null);
    }

    private static bool Number(string word, out float value)
    {
        // The invariant culture makes "0.5" parse the same on any machine. Float style also
        // accepts a sign and an exponent.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static string Widget(GObject widget) => widget switch
    {
        GButton button => button.name + (button.selected ? "(on)" : ""),
        GTextField text => $"{text.name}=\"{text.text}\"",
        GSlider slider => $"{slider.name}={F((float) slider.value)}",
        _ => widget.name
    };

    /// <summary>
    /// The match compares exact floats and ignores alpha, so (1, 0.5, 0) prints as rgb(1, 0.5, 0).
    /// </summary>
    private static string Name(Color c) => (c.r, c.g, c.b) switch
    {
        (1, 1, 1) => "white",
        (1, 0, 0) => "red",
        (0, 0, 1) => "blue",
        _ => $"rgb({F(c.r)}, {F(c.g)}, {F(c.b)})"
    };

    /// <summary>
    /// Rounding leaves -0.0001 as negative zero, and adding 0.0 turns it into positive zero, so
    /// "-0" is never printed.
    /// </summary>
    private static string F(float f) => (Math.Round(f, 3) + 0.0).ToString(CultureInfo.InvariantCulture);

    private static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)}, {F(v.z)})";
}

public static class Program
{
    public static void Main()
    {
        Player.Start();
        Console.WriteLine(Player.Describe());
        string line;
        // Input is read until it ends. Blank lines are skipped, and each command is echoed
        // trimmed, followed by its result.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim() + Environment.NewLine + Player.Run(line));
            }
        }
    }
}
