// The example host: builds the game's scenes in code, loads the one named by the first argument
// (mainMenu by default), runs its first frame, prints every log line, and plays the player's actions
// from standard input, one a line, running one frame after each:
//   click <object path> | mouse <x> <y> down|up | wait <seconds> | show <object path> | pref <key>
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Log += Console.WriteLine;
        Scenes.AddAll();
        Engine.LoadScene(args.Length > 0 ? args[0] : "mainMenu");
        Engine.Step(); // the scene's first frame, which starts its scripts before any input
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            string rest = line.Trim().Substring(w[0].Length).Trim();
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "click": Engine.Click(Engine.Find(rest)); break;
                case "mouse": Engine.Mouse(Number(w[1]), Number(w[2]), w[3] == "down"); break;
                case "wait": Engine.Wait(Number(w[1])); break;
                case "show": Show(rest); break;
                case "pref": Console.WriteLine($"{w[1]} = {PlayerPrefs.GetInt(w[1])}"); break;
                default: Console.WriteLine("unknown action: " + w[0]); break;
            }
            Engine.Step();
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Show(string path)
    {
        var go = Engine.Find(path);
        if (go == null) { Console.WriteLine(path + ": not found"); return; }
        string text = go.GetComponent<TextMesh>()?.text ?? go.guiText?.text;
        var renderer = go.renderer;
        Console.WriteLine($"{path}: {(go.activeInHierarchy ? "active" : "inactive")} at {go.transform.position}" +
            (text != null ? $", text \"{text}\"" : "") + (renderer ? $", renderer {(renderer.enabled ? "enabled" : "disabled")}, material {renderer.material.name}" : ""));
    }
}
