// The start: registers the scenes with the engine stand-in, loads scene 0 (the loading screen) and plays the
// commands read from standard input on the device until the input ends.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Device.Run(Console.In, Console.Out);
    }
}
