using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a new run of the game in the example's scenes, from a clean engine,
/// PlayerPrefs and ad state, and keeps what it prints.
/// </summary>
public abstract class Play
{
    protected StringWriter printed = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        admob.Admob.Reset();
        ChartboostSDK.Chartboost.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        Console.SetOut(printed);
        Host.Start();
    }

    protected static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static void Click(string name, object arg = null)
    {
        Host.Click(name, arg?.ToString());
    }

    protected static GameObject Find(string name)
    {
        return Engine.All().First(g => g.name == name);
    }

    protected static bool Shown(string name)
    {
        return Engine.All().Any(g => g.name == name && g.activeInHierarchy);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// The ad lines printed since the last call.
    /// </summary>
    protected string[] Ads()
    {
        var ads = printed.ToString().Split('\n').Where(l => l.StartsWith("Ad:")).Select(l => l.Trim()).ToArray();
        printed.GetStringBuilder().Clear();
        return ads;
    }

    protected static void ToMenu()
    {
        Wait(17);
    }

    protected static void ToLevel(int level)
    {
        Wait(17);
        Click("levelselection", level);
        Wait(2.1f);
    }
}
