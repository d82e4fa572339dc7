// The host program: it does the Unity engine's part of starting the game. It loads build index 0, then
// reads lines "FRAMES [Axis=value] [Button] ...", holds those inputs for FRAMES frames and shows the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const string Form = "form: FRAMES [Axis=value] [Button] ...   e.g. 30 Horizontal=1 | 1 Jump | 40 Jump Horizontal=-1";

    public static void Main()
    {
        // The game is loaded before any line is read, so the first line already plays in build
        // index 0.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Play(line))
                Show();
            else
                Console.WriteLine(Form);
        }
    }

    // The game afresh, from build index 0.
    public static void Start()
    {
        Scenes.Register();
        Engine.Restart();
    }

    // Runs one input line; false when it does not fit the form.
    public static bool Play(string line)
    {
        // RemoveEmptyEntries makes runs of spaces harmless, and a blank line gives no words, so it
        // fails the check below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var inputs = new Dictionary<string, float>();
        int frames = 0;
        // The frame count must be a positive whole number, so neither "0 Jump" nor a lone "Jump"
        // fits.
        bool fits = words.Length > 0 && int.TryParse(words[0], out frames) && frames > 0;
        foreach (var word in words.Skip(1))
        {
            var parts = word.Split('=');
            // A bare name such as Jump holds 1, and "Horizontal=-1" holds -1, read with the
            // invariant culture whatever the system's culture is.
            float value = 1;
            // The &= goes through every word. A second '=' or an unreadable value fails the line,
            // and a name given twice keeps its last value.
            fits &= parts.Length == 1 || parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            inputs[parts[0]] = value;
        }
        if (!fits)
            return false;
        // Hold replaces the whole input set, so "30" alone runs 30 frames with nothing held.
        Input.Hold(inputs);
        Engine.Run(frames);
        return true;
    }

    static void Show()
    {
        var scene = SceneManager.GetActiveScene();
        // Time.time counts every frame since Start at 0.02 s each, so 30 frames in all print as
        // 0.60.
        Console.WriteLine($"time {Time.time:0.00}  scene {scene.buildIndex} {scene.name}");
        foreach (var g in Engine.Objects)
        {
            var text = g.GetComponent<Text>();
            var slider = g.GetComponent<Slider>();
            var body = g.GetComponent<Rigidbody2D>();
            // Apart from texts and sliders, only root objects and objects with a body are listed,
            // so children without a body, such as GroundCheck, stay hidden.
            if (text != null)
                Console.WriteLine($"  Text: {text.text}");
            else if (slider != null)
                Console.WriteLine($"  Slider: {slider.value:0.##} / {slider.maxValue:0.##}");
            else if (g.transform.parent == null || body != null)
            {
                string line = $"  {g.name} {g.transform.position}" + (body != null ? $" v {body.velocity}" : "");
                var animator = g.GetComponent<Animator>();
                // Float parameters print with up to two decimals, and bools print as True or
                // False.
                if (animator != null)
                    line += $" state '{animator.state}' " + string.Join(" ", animator.parameters.Select(p => $"{p.Key}={(p.Value is float f ? f.ToString("0.##") : p.Value)}"));
                var player = g.GetComponent<PlayerMovement>();
                if (player != null)
                    line += $" jump sound x{player.Jump.plays}";
                Console.WriteLine(line);
            }
        }
    }
}
