// Plays Unity's part: reads a line at a time (seconds of game time, pause, resume, or the name of what to tap) and
// prints the scene when it changes, the sounds played and what changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static string scene;
    static List<string> shown = new List<string>();

    static void Main()
    {
        Scenes.Start();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else if (line == "pause" || line == "resume") Scenes.Background(line == "pause");
            else if (Scenes.Find(line) is GameObject target) Scenes.Tap(target);
            else Console.WriteLine($"nothing on the screen is called \"{line}\"");
            Show();
        }
    }

    static void Show()
    {
        if (Engine.scene != scene)
        {
            Console.WriteLine($"== scene {scene = Engine.scene} ==");
            shown.Clear();
        }
        foreach (string sound in Engine.sounds) Console.WriteLine($"sound: {sound}");
        Engine.sounds.Clear();
        var now = new List<string>();
        foreach (GameObject root in Engine.roots) Walk(root.transform, "", now);
        var gone = new List<string>(shown);
        var added = new List<string>();
        foreach (string item in now)
        {
            if (!gone.Remove(item)) added.Add(item);
        }
        foreach (string item in gone) Console.WriteLine("- " + item);
        foreach (string item in added) Console.WriteLine("+ " + item);
        shown = now;
    }

    /// <summary>One line per visible Text, Image and unpressable Button; a card whose back shows is one line.</summary>
    static void Walk(Transform t, string path, List<string> lines)
    {
        GameObject o = t.gameObject;
        if (!o.activeSelf) return;
        path += o.name;
        UICart card = o.GetComponent<UICart>();
        if (card != null && card.notUpCard.activeSelf)
        {
            lines.Add(path + ": card back");
            return;
        }
        Text text = o.GetComponent<Text>();
        if (text != null && text.enabled && text.text != "") lines.Add($"{path}: \"{text.text}\"");
        Image image = o.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            string look = image.color.ToString() == "white" ? "" : " " + image.color;
            lines.Add($"{path} [{image.sprite?.name}]{look}" + (image.alpha < 1 ? $" faded to {image.alpha}" : ""));
        }
        Button button = o.GetComponent<Button>();
        if (button != null && !button.interactable) lines.Add(path + " (can't be pressed)");
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/", lines);
    }
}
