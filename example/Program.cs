/*
 * Runs the example as a text loop: it builds the scene, lets one frame pass and prints the screen,
 * then reads commands until standard input ends. Each non-blank line is echoed and carried out by
 * Play, followed by one frame and a fresh screen line. An unknown or unparsable command prints a
 * message and skips the frame.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the game's scene and turns each line of standard input into the player's
/// input, printing what the screen shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = GameScene.Build();
        UnityHost.Frame();
        Console.WriteLine(scene.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Split on spaces only, so tabs stay inside a word.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            bool known;
            try
            {
                known = Play(scene, words);
            }
            catch (FormatException)
            {
                known = false;
            }
            if (!known)
            {
                Console.WriteLine("unknown command: " + line.Trim());
                continue;
            }
            UnityHost.Frame();
            Console.WriteLine(scene.Describe());
        }
    }

    private static float Number(string word)
    {
        // Invariant culture, so "1.5" parses the same under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Carries out one command; false when it is not one.
    /// </summary>
    public static bool Play(GameScene scene, string[] words)
    {
        // The key is the first word, plus the second only after buy, then / and the word count:
        // "click 10 -5" gives click/3, "buy ciccio" gives "buy ciccio/2", and "start now" gives
        // start/2, which falls to default.
        switch (words[0] + (words.Length > 1 && words[0] == "buy" ? " " + words[1] : "") + "/" + words.Length)
        {
            case "start/1": UnityHost.Click(scene.start); break;
            case "buy smilzo/2": UnityHost.Click(scene.smilzo); break;
            case "buy ciccio/2": UnityHost.Click(scene.ciccio); break;
            case "buy turret/2": UnityHost.Click(scene.turret); break;
            case "confirm/1": UnityHost.Click(scene.confirm); break;
            case "cancel/1": UnityHost.Click(scene.cancel); break;
            case "next/1": UnityHost.Click(scene.nextWave); break;
            case "cheat/1": scene.game.CheatModeOn(); break;
            case "kill/1": scene.game.KillAll(); break;
            case "drag/3":
            case "click/3": scene.Press(Number(words[1]), Number(words[2])); break;
            case "wait/2": UnityHost.Run(Number(words[1])); break;
            default: return false;
        }
        return true;
    }
}
