// The start: does Unity's part for the scripts in src/. It registers a builder for each level, builds level 0
// and runs the frame loop on an input script (a file named on the command line, or standard input).
// Each line is "<frames> <input>..." holding those inputs for that many frames of 1/60 s; '#' starts a
// comment. --debug sets the player's debugModeOn, as the inspector's checkbox would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly string[] inputs = { "left", "right", "up", "down", "A", "start", "space", "insert", "pageup", "rshift", "mouse0", "mouse1" };

    public static int Main(string[] args)
    {
        Levels.Register(args.Contains("--debug"));
        string file = args.FirstOrDefault(a => a != "--debug");
        using (var script = file == null ? Console.In : File.OpenText(file))
        {
            Engine.LoadLevel(0);
            Run(script, true);
        }
        return 0;
    }

    // Runs the frames an input script asks for; with status on, prints a status line once a second.
    public static void Run(TextReader script, bool status)
    {
        string line;
        while ((line = script.ReadLine()) != null)
        {
            var words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Engine.Held.Clear();
            foreach (var word in words.Skip(1))
            {
                if (word.StartsWith("mouse="))
                {
                    var xy = word.Substring(6).Split(',');
                    Engine.MousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
                }
                else if (inputs.Contains(word)) Engine.Held.Add(word);
                else throw new ArgumentException("Unknown input: " + word);
            }
            for (int i = int.Parse(words[0]); i > 0; i--)
            {
                Engine.Frame();
                if (status && Math.Round(Time.time * 60) % 60 == 0) Console.WriteLine(Status());
            }
        }
    }

    public static string Status()
    {
        var player = Engine.Find<PlayerScript>();
        var texts = Engine.GuiDrawn.Select(d => d.kind == "Texture" ? d.text + " alpha " + d.alpha.ToString("F2") : d.text);
        return "[level " + Application.loadedLevel + " " + Time.time.ToString("F2") + "s]"
            + (player == null ? "" : " player " + player.transform.position) + " | " + string.Join(" | ", texts);
    }
}
