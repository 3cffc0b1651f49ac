// Runs the levels as the start builds them, on the stand-in engine's frame loop, for the tests.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Game
{
    // Builds a level afresh, as a new run of the start would.
    public static void Load(int level, bool debug = false)
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        Engine.Reset();
        InitialiseGame.checkPointNumber = 0;
        CustomInput.presentInput = CustomInput.previousInput = 0;
        Levels.Register(debug);
        Engine.LoadLevel(level);
    }

    // Runs frames holding the inputs of an input-script line, e.g. Run("30 right A").
    public static void Run(string line) { Program.Run(new StringReader(line), false); }

    public static PlayerScript Player { get { return Engine.Find<PlayerScript>(); } }

    // Loads the zone and waits out the player's one second start delay.
    public static PlayerScript StartZone()
    {
        Load(1);
        Run("61");
        return Player;
    }

    // The name of the state method a script (the player or a badnik) is running.
    public static string State(object script) { return Get<Delegate>(script, "state").Method.Name; }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static string Hud { get { return string.Join(" ", Engine.GuiDrawn.Select(d => d.text)); } }
}
