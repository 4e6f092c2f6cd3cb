/*
 * This is the program's entry point. It reads paired options, registers the scenes, loads the
 * title scene and runs one frame. It then runs one command per input line through Run, which
 * advances a frame after click, slide and load, and a second frame when a scene loaded. Show
 * prints each active object that has a text, slider, button or collider and is on screen.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the part of Unity's player. Builds the title scene, then reads commands from
/// standard input, one a line, and prints what happens.
/// </summary>
public static class Program
{
    const string Usage = "commands: click NAME [N] | tap X Y | slide NAME V | wait S | show | load SCENE";

    public static void Main(string[] args)
    {
        // The invariant culture makes float.Parse accept "0.5" and makes the printed numbers use
        // dots.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // Options are read in pairs, so a trailing option without a value is skipped. An unknown
        // option prints a message and ends the program.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--save": Application.persistentDataPath = args[i + 1]; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                case "--screen":
                    // For example, "720x1280" sets the width to 720 and the height to 1280.
                    string[] size = args[i + 1].Split('x');
                    Screen.width = int.Parse(size[0]);
                    Screen.height = int.Parse(size[1]);
                    break;
                default: Console.WriteLine("unknown option " + args[i]); return;
            }
        }
        Scenes.Register();
        Engine.LoadSceneNow("title");
        Engine.Frame();
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Removing empty entries lets words be separated by any number of spaces.
            string message = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (message != null) Console.WriteLine(message);
        }
    }

    /// <summary>Runs one command and a frame after it; returns what to say, if anything.</summary>
    public static string Run(string[] words)
    {
        string message = null;
        switch (words[0])
        {
            case "click":
                // The click count defaults to 1.
                message = Engine.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "tap":
                // Tap and wait return without the extra frame that the other commands get.
                Engine.Tap(float.Parse(words[1]), float.Parse(words[2]));
                return null;
            case "slide":
                message = Engine.Slide(words[1], float.Parse(words[2]));
                break;
            case "wait":
                Engine.Run(float.Parse(words[1]));
                return null;
            case "show":
                return Show();
            case "load":
                UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]);
                break;
            default:
                return Usage;
        }
        // Engine.Loads is sampled before the frame so that a load triggered during it can be
        // detected.
        int loads = Engine.Loads;
        Engine.Frame();
        // A scene loaded by this frame gets its first frame too, as the player shows it.
        if (Engine.Loads != loads) Engine.Frame();
        return message;
    }

    /// <summary>The screen: every active object in view with a text, slider, button or collider, in hierarchy order.</summary>
    public static string Show()
    {
        Camera cam = Camera.main;
        string screen = "scene " + Engine.SceneName + (cam != null ? ", camera rect " + cam.rect : "");
        foreach (GameObject go in Engine.Hierarchy().Where(g => g.activeInHierarchy))
        {
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text;
            Slider slider = go.GetComponent<Slider>();
            Button button = go.GetComponent<Button>();
            Collider2D collider = go.GetComponent<Collider2D>();
            if (text == null && slider == null && button == null && collider == null) continue;
            // Without a camera every object maps to (0, 0, 0), which passes the bounds check
            // below.
            Vector3 seen = cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3();
            if (seen.x < 0 || seen.x > Screen.width || seen.y < 0 || seen.y > Screen.height) continue;
            string row = go.name;
            if (text != null) row += ": \"" + text.Replace("\n", "\\n") + "\"";
            // The "0.##" format drops trailing zeros, so 1 prints as "1" and 0.5 as "0.5".
            if (slider != null) row += " [slider " + slider.value.ToString("0.##") + " of " + slider.minValue.ToString("0.##") + ".." + slider.maxValue.ToString("0.##") + "]";
            if (button != null) row += button.interactable ? " [button]" : " [button, disabled]";
            // A collider row adds the object's tag and world position.
            if (collider != null) row += " [" + go.tag + " at " + go.transform.position + "]";
            screen += "\n  " + row;
        }
        return screen;
    }
}
