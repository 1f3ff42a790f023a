// Plays the game as the program does: the example's scenes driven by its commands, with a new
// PlayerPrefs file for each test and the program's standard output kept in Output.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(output);
        Time.timeScale = 1f;
        Input.SetTouch(null);
        Application.isQuitting = false;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected static void StartMenu(params (string key, int value)[] stored)
    {
        foreach ((string key, int value) in stored)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Program.Start();
    }

    /// <summary>
    /// From the menu into a game; ("tutorial", 1) skips the tutorial.
    /// </summary>
    protected static void StartGame(params (string key, int value)[] stored)
    {
        StartMenu(stored);
        Run("click startButton", "wait 0.1");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static string SpriteOf(string name)
    {
        return Get<Image>(name).sprite.name;
    }

    /// <summary>
    /// A child's Text, shown or not.
    /// </summary>
    protected static string TextUnder(GameObject parent, string name)
    {
        return Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild)
            .First(child => child.name == name).GetComponent<Text>().text;
    }

    protected static Transform BodyPart(int index)
    {
        return GameObject.Find("Snake").transform.GetChild(index);
    }

    protected static string[] BodyNames()
    {
        return Enumerable.Range(1, BodyPart(0).parent.childCount - 1).Select(i => BodyPart(i).name).ToArray();
    }

    /// <summary>
    /// Drops the pool's item at the head, as a falling item reaches it, and plays out the pickup.
    /// </summary>
    protected static void Collect(int index)
    {
        GameObject[] items = Get<ObstaclePool>("ObstaclePool").columnPrefabs;
        UnityEngine.Object.Instantiate(items[index], PlayerControl.playerInstance.transform.position, Quaternion.identity);
        Run("wait 0.1");
    }

    /// <summary>
    /// Collects count items, each differing from the head in shape and colour.
    /// </summary>
    protected static void CollectSafely(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Collect(PlayerControl.playerInstance.headShape == "square" ? 10 : 5);
        }
    }
}
