using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does (splash, then the main scene), in a save folder of its own,
/// and drives it with the start's commands.
/// </summary>
public abstract class Game : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Directory.CreateDirectory(save);
        Console.SetOut(output);
        Engine.errors.Clear();
        Scenes.DebugMode = false;
        UnityEngine.Monetization.ShowAdPlacementContent.result = UnityEngine.Monetization.ShowResult.Finished;
        Restart();
    }

    /// <summary>A fresh start of the program on the same save folder.</summary>
    protected void Restart()
    {
        Application.persistentDataPath = save;
        Currency.SetGold(0);
        UnityEngine.Random.InitState(7);
        Program.Start();
    }

    protected string Output => output.ToString();

    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands)
            Commands.Run(c);
        return output.ToString();
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    protected static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Step(Commands.Frame);
    }

    protected static GameObject Find(string path) => Commands.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static string Text(string path) => Get<Text>(path).text;
    protected static T Manager<T>() => Get<T>("Managers");
    protected static PlayerData Player => Get<PlayerData>("Player");
    protected static Boss Boss => Get<Boss>("StageBoss");
    protected static string Shop(int row) => "Canvas/UI/ShopPanel/Content/ShopItem(Clone)[" + row + "]";
    protected static string Upgrade(int row) => "Canvas/UI/UpgradePanel/Content/ShopItem(Clone)[" + row + "]";

    /// <summary>Opens a panel with its menu entry, which closes the one open.</summary>
    protected void Open(string entry) => Run("click Canvas/UI/Menu/" + entry);
    protected static string LastSound => Get<AudioSource>("Managers/Effects").lastPlayed?.name;
    protected static void Gold(float amount) => Currency.AddGold(amount, false);

    /// <summary>The active monsters (and crates) on the field, by name.</summary>
    protected static string[] Field() =>
        Find("Mobs").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(save, true);
        Assert.Empty(Engine.errors);
    }
}
