// The host program: boots the game and turns typed commands into frames, keys and the mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Reads one command a line until the game quits or the input ends.
    /// </summary>
    public static void Main()
    {
        // Set before Boot so that loading the first scene, Title, is printed too.
        Host.SceneLoaded = name => Console.WriteLine("scene " + name);
        Scenes.Boot();
        string line;
        // Quit is checked before reading, so no line is read once the game has asked to quit; end
        // of input also ends the loop.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Write, not WriteLine: every non-empty result already ends in a newline, and a blank
            // line prints nothing.
            Console.Write(Commands.Run(line));
        }
    }
}

/// <summary>
/// The typed commands; game time runs only inside them.
/// </summary>
public static class Commands
{
    const string Usage = "commands: click NAME | hold KEY... SECONDS | aim X Y | wait SECONDS | scene NAME | show\n";

    /// <summary>
    /// Runs one command and returns what it has to print.
    /// </summary>
    public static string Run(string line)
    {
        // Empty entries are dropped so repeated spaces don't make empty words; a blank line gives
        // no words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        try
        {
            return Run(words);
        }
        catch (Exception e) when (e is FormatException || e is KeyNotFoundException)
        {
            return Usage;
        }
    }

    static string Run(string[] words)
    {
        switch (words[0])
        {
            case "click" when words.Length == 2:
                // Only enabled buttons match, and the first one with the name wins.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.enabled && b.gameObject.name == words[1]);
                if (button == null)
                {
                    return "no button " + words[1] + "\n";
                }
                button.onClick.Invoke();
                return "";
            case "hold" when words.Length >= 3:
                // Every word between the command and the last one is a key; the last is the
                // seconds, so "hold D W 1" holds D and W for one second.
                var keys = words.Skip(1).SkipLast(1).Select(Key).ToList();
                // One unknown key rejects the whole command before any key is pressed.
                if (keys.Contains(KeyCode.None))
                {
                    return "keys: W A S D Up Down Left Right Space Mouse0\n";
                }
                keys.ForEach(Host.Press);
                Wait(Number(words[^1]));
                keys.ForEach(Host.Release);
                return "";
            case "aim" when words.Length == 3:
                if (Camera.main == null)
                {
                    return "no camera in this scene\n";
                }
                // X and Y are world coordinates at z 0, turned into a screen point through the
                // main camera.
                Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]))));
                return "";
            case "wait" when words.Length == 2:
                Wait(Number(words[1]));
                return "";
            case "scene" when words.Length == 2:
                Host.Load(words[1]);
                return "";
            case "show" when words.Length == 1:
                return Show();
            default:
                return Usage;
        }
    }

    /// <summary>
    /// The screen: the scene, its texts and images, then the other objects with a sprite or a
    /// collider.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder("scene " + Host.Scene + "\n");
        var live = Object.FindObjectsOfType<Component>();
        foreach (var text in live.OfType<TextMeshProUGUI>())
        {
            screen.Append($"text {text.gameObject.name} \"{text.text}\" alpha {text.color.a:0.##}\n");
        }
        foreach (var image in live.OfType<Image>())
        {
            screen.Append($"image {image.gameObject.name} {image.sprite?.name ?? "-"} alpha {image.color.a:0.##} fill {image.fillAmount:0.##}\n");
        }
        // Distinct lists an object with both a sprite and a collider only once.
        foreach (var g in live.Where(c => c is SpriteRenderer || c is Collider2D).Select(c => c.gameObject).Distinct())
        {
            var sprite = g.GetComponent<SpriteRenderer>()?.sprite?.name;
            screen.Append($"{g.name} at {(Vector2)g.transform.position}{(sprite == null ? "" : " " + sprite)}\n");
        }
        return screen.ToString();
    }

    static void Wait(float seconds)
    {
        // Frames are seconds over the step, rounded: with a step of 0.02, "wait 1" runs 50 frames
        // and "wait 0.03" runs 2. The wait stops early if the game quits.
        for (int frame = 0; frame < MathF.Round(seconds / Time.deltaTime) && !Host.QuitRequested; frame++)
        {
            Host.Step();
        }
    }

    static KeyCode Key(string name)
    {
        // Tries the name as given, ignoring case, then with "Arrow" added, so "Up" becomes
        // UpArrow; an unknown name gives None.
        return Enum.TryParse(name, true, out KeyCode key) || Enum.TryParse(name + "Arrow", true, out key) ? key : KeyCode.None;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
