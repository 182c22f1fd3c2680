// Plays the scenes as the Example builds them. Between scenes it does what Unity's domain reload does: the game's
// static fields (events, Instance) get their first values back and PlayerPrefs are emptied.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    private static readonly List<(FieldInfo field, object value)> statics = new[] { typeof(GameController).Assembly, typeof(AdManager).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    /// <summary>Errors and exceptions logged since the scene was loaded.</summary>
    public static readonly List<string> Errors = new List<string>();

    /// <summary>Every line logged (analytics events, ads, haptics) since the scene was loaded.</summary>
    public static readonly List<string> Log = new List<string>();

    static Play()
    {
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            Log.Add(message);
            if (type == LogType.Error || type == LogType.Exception)
                Errors.Add(message + "\n" + stackTrace);
        };
    }

    /// <summary>A fresh process on a new English device, then the scene.</summary>
    public static void Load(int scene = 1, string culture = "en-US")
    {
        PlayerPrefs.DeleteAll();
        Errors.Clear();
        Log.Clear();
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Scenes.Register();
        Relaunch(scene);
    }

    /// <summary>The app started again on the same device: a fresh process that keeps PlayerPrefs.</summary>
    public static void Relaunch(int scene = 1)
    {
        Engine.Reset();
        foreach (var (field, value) in statics)
            field.SetValue(null, value);
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene(scene);
    }

    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Presses a button, then waits out ButtonsManager's lock on the other buttons.</summary>
    public static void Press(string name)
    {
        Assert.True(Device.Press(name), "no button " + name);
        Wait(3);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>The component on the active object of that name.</summary>
    public static T Named<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>The text of the active Text object of that name.</summary>
    public static string Text(string name) => Named<UnityEngine.UI.Text>(name).text;

    public static GameController Game => GameController.Instance;

    /// <summary>From the menu into a run, past the start line's countdown.</summary>
    public static void StartRun()
    {
        Wait(1);
        Press("Play");
    }

    /// <summary>How many logged lines hold the text.</summary>
    public static int Count(string text) => Log.Count(line => line.Contains(text));

    /// <summary>Play, then the run ends on a bank and the continue offer is declined.</summary>
    public static void ToResults()
    {
        StartRun();
        Finish();
    }

    public static void Finish()
    {
        Game.EndGameAfterDestroy(GameOverReason.CrashedOnCoast);
        Wait(1.5f);
        Press("NoThanks");
    }
}

/// <summary>How the tests sail the player's boat.</summary>
public static class Sailing
{
    public static Transform Boat => Play.Game.CurrentPlayer.transform;

    public static Transform Ship => Boat.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "Ship").transform;

    /// <summary>The live barrels ahead of the boat, lowest first.</summary>
    public static BarrelController[] Ahead() => Object.FindObjectsOfType<BarrelController>()
        .Where(b => b.transform.position.y > Boat.position.y).OrderBy(b => b.transform.position.y).ToArray();

    /// <summary>Waits until the barrel is on screen, then taps it until it breaks.</summary>
    public static void Break(BarrelController barrel)
    {
        Until(() => Camera.main.WorldToScreenPoint(barrel.transform.position).y <= 1880);
        for (var tap = 0; tap < 3 && barrel.gameObject.activeSelf; tap++)
        {
            var point = Camera.main.WorldToScreenPoint(barrel.transform.position);
            Device.Tap(point.x, point.y);
        }
        Assert.False(barrel.gameObject.activeSelf);
    }

    /// <summary>Until done (a minute at most), sails on tapping each barrel ahead on screen, calling back after every frame.</summary>
    public static void ClearingBarrels(Func<bool> done, Action afterFrame = null)
    {
        for (var end = Time.time + 60; !done() && Time.time < end; afterFrame?.Invoke())
        {
            var barrel = Object.FindObjectsOfType<BarrelController>().Select(b => Camera.main.WorldToScreenPoint(b.transform.position))
                .FirstOrDefault(p => p.y > 720 && p.y < 1920);
            if (barrel != Vector3.zero || Input.GetMouseButton(0))
                Device.Pointer(barrel, !Input.GetMouseButton(0));
            else
                Engine.Frame();
        }
    }

    /// <summary>Done once the seconds have passed.</summary>
    public static Func<bool> For(float seconds)
    {
        var end = Time.time + seconds;
        return () => Time.time >= end;
    }

    /// <summary>Runs frames until done, for ten seconds at most.</summary>
    public static void Until(Func<bool> done)
    {
        for (var i = 0; i < 600 && !done(); i++)
            Engine.Frame();
    }

    /// <summary>Puts the boat against the left bank, a frame before the crash unless a shield takes it.</summary>
    public static void ToTheBank()
    {
        Boat.position = new Vector3(-2.4f, Boat.position.y);
        Engine.Frame();
    }
}
