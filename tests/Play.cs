// Plays the scenes as the Example builds them. Between scenes it does what Unity's domain reload does: the game's
// static fields (events, Instance) get their first values back and PlayerPrefs are emptied.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    private static readonly List<(FieldInfo field, object value)> statics = new[] { typeof(GameController).Assembly, typeof(AdManager).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    /// <summary>Errors and exceptions logged since the scene was loaded.</summary>
    public static readonly List<string> Errors = new List<string>();

    static Play()
    {
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
                Errors.Add(message + "\n" + stackTrace);
        };
    }

    /// <summary>A fresh process with an English device, then the scene.</summary>
    public static void Load(int scene = 1, string culture = "en-US")
    {
        Engine.Reset();
        foreach (var (field, value) in statics)
            field.SetValue(null, value);
        PlayerPrefs.DeleteAll();
        Errors.Clear();
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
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

    /// <summary>The text of the active Text object of that name.</summary>
    public static string Text(string name) => Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == name).text;

    public static GameController Game => GameController.Instance;

    /// <summary>From the menu into a run, past the start line's countdown.</summary>
    public static void StartRun()
    {
        Wait(1);
        Press("Play");
    }
}
