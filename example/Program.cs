/*
 * Runs the game as a text console: Main registers the scenes, loads LoadingScreen, then reads one
 * command a line until input ends or Engine.quit is set. Each accepted command waits, taps a shown
 * button, presses a key, turns the main camera or loads a scene. Show then prints the scene, the
 * visible widgets and dragons, and the log gathered since the previous print, which it clears. A
 * rejected command prints a message and skips Show, so the log keeps building until the next
 * accepted one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part with the stand-in, from the loading screen on commands read
/// one a line, and prints after each what a player would see and hear.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait S | tap NAME | key Escape | aim X Y Z | load NAME";

    public static void Main()
    {
        Scenes.Register();
        Engine.Load("LoadingScreen");
        Show();
        string line;
        // quit is checked before each read, so once a command quits the game, no later line is
        // read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault();
            // A word that is not a number becomes NaN, so "aim 1 x 2" fails the numeric test and
            // falls through to the usage line.
            float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
            bool numeric = !numbers.Any(float.IsNaN);
            if (command == "wait" && numbers.Length == 1 && numeric)
            {
                Engine.Run(numbers[0]);
            }
            else if (command == "tap" && words.Length == 2)
            {
                if (!Tap(words[1]))
                {
                    Console.WriteLine(words[1] + " is not on screen");
                    continue;
                }
            }
            else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
            {
                Engine.Press(key);
                // The key counts only for this frame; Frame clears the held keys afterwards.
                Engine.Frame();
            }
            else if (command == "aim" && numbers.Length == 3 && numeric && Camera.main != null)
            {
                Camera.main.transform.LookAt(new Vector3(numbers[0], numbers[1], numbers[2]));
            }
            else if (!(command == "load" && words.Length == 2 && Engine.Load(words[1])))
            {
                Console.WriteLine(Usage);
                continue;
            }
            Show();
        }
    }

    /// <summary>A tap on the shown button that sends functionName, then one frame.</summary>
    public static bool Tap(string functionName)
    {
        UIButtonMessage button = Engine.Shown<UIButtonMessage>().FirstOrDefault(b => b.functionName == functionName);
        if (button == null)
        {
            return false;
        }
        button.SendMessage("OnClick");
        Engine.Frame();
        return true;
    }

    static void Show()
    {
        Console.WriteLine("[" + Application.loadedLevelName + "] time scale " + Time.timeScale);
        Print("text", Engine.Shown<GUIText>().Select(t => t.text).Concat(Engine.Shown<UILabel>().Select(l => l.text)));
        Print("slider", Engine.Shown<UISlider>().Select(s => s.sliderValue.ToString(CultureInfo.InvariantCulture)));
        Print("sprites", Engine.Shown<UISprite>().Select(s => s.spriteName));
        Print("buttons", Engine.Shown<UIButtonMessage>().Select(b => b.functionName));
        Print("dragons", Engine.Shown<Status>().Select(d => d.gameObject.name + " at " + d.transform.position + " hp " + d.hp));
        // Repeats become one entry with a count, e.g. two clicks give "sound click x2".
        Print("since the last command", Engine.log.GroupBy(e => e).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
        Engine.log.Clear();
    }

    static void Print(string title, IEnumerable<string> items)
    {
        items = items.Where(i => !string.IsNullOrEmpty(i));
        if (items.Any())
        {
            Console.WriteLine("  " + title + ": " + string.Join(" | ", items));
        }
    }
}
