// The start: does the engine's part for the game's scripts. It builds the scenes, runs the
// splash until "main" is loaded, then reads one command a line (see README.md) until quit.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.DebugMode = Array.IndexOf(args, "--debug") >= 0;
        string save = Array.Find(args, a => !a.StartsWith("--")) ?? "save";
        Directory.CreateDirectory(save);
        Application.persistentDataPath = Path.GetFullPath(save);

        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
        if (!Application.isQuitting)
            Application.Quit();
    }

    /// <summary>Loads the splash and runs frames until it has loaded "main", printing its text as
    /// it changes.</summary>
    public static void Start()
    {
        Application.isQuitting = false;
        Application.version = typeof(Program).Assembly.GetName().Version.ToString(3);
        Scenes.Register();
        SceneManager.LoadScene("splash");
        string shown = null;
        while (SceneManager.GetActiveScene().name == "splash")
        {
            Engine.Step(Commands.Frame);
            Text text = GameObject.Find("Canvas/Splash/LoadText")?.GetComponent<Text>();
            if (text != null && text.text != shown && text.text != "")
                Console.WriteLine("splash: " + (shown = text.text));
        }
        Engine.Step(Commands.Frame);
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
    }
}
