/*
 * Builds the scene, then reads commands from standard input one line at a time, echoes each one
 * with "> ", and hands its words to Run. Run turns them into button clicks, selections, movement
 * and aim input, shooting, simulated time, or a dump of the active objects. The loop ends at end
 * of input or once Application.quitting has fired. A command with an unknown first word, missing
 * words or a number that can't be parsed is reported as unknown, and the loop carries on.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then turns typed commands, one a line, into the mouse, keyboard
/// and button input, until end of input or until the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = GameScene.Build();
        bool quit = false;
        Application.quitting += () => quit = true;
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as a single separator, and a blank line is skipped without an
            // echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine($"> {line.Trim()}");
            try
            {
                Run(scene, words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine($"Unknown command: {line.Trim()}");
            }
        }
    }

    private static void Run(GameScene scene, string[] words)
    {
        switch (words[0])
        {
            case "click":
                // Everything after click becomes the button name, so names with spaces survive;
                // click on its own passes an empty name.
                scene.UI.OnButtonClick(string.Join(' ', words[1..]));
                break;
            case "choose":
                scene.Pickup.OnSelection(int.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "move":
                scene.Inputs.move = new Vector2(Number(words[1]), Number(words[2]));
                // Sprint holds only while the fourth word is sprint, so any move command without
                // it turns sprint off; the two numbers become world x and z movement in
                // ThirdPersonController.
                scene.Inputs.sprint = words.Length > 3 && words[3] == "sprint";
                break;
            case "aim":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "shoot":
                // shoot is only set here and never cleared.
                scene.Inputs.shoot = true;
                break;
            case "wait":
                // Seconds become frames at 30 per second, rounded: wait 0.5 runs 15 frames, and
                // wait 0.01 runs none.
                for (int frame = 0; frame < Math.Round(Number(words[1]) * 30); frame++) StandIn.Frame(1 / 30f);
                break;
            case "look":
                Console.WriteLine($"time scale {Time.timeScale}");
                foreach (var t in UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsSortMode.None))
                {
                    var text = t.GetComponent<TMP_Text>();
                    Console.WriteLine($"  {t.name} {t.position}{(text == null ? "" : $" \"{text.text}\"")}");
                }
                break;
            default:
                throw new FormatException();
        }
    }

    /// <summary>
    /// Invariant culture, so a dot is always the decimal separator.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
