// The start: names the file the player's progress is kept in, registers the scenes with the engine stand-in, loads
// scene 0 (the loading screen) and plays the commands read from standard input on the device until the input ends,
// then saves the progress, as Unity does at quit.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.UseFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "RiverBoat", "PlayerPrefs.txt"));
        Scenes.Register();
        SceneManager.LoadScene(0);
        Device.Run(Console.In, Console.Out);
        PlayerPrefs.Save();
    }
}
