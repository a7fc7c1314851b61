using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared by the rule tests: a temp save file per test, launches of the game through the start
/// (GameHost.Build), rounds started as the home screen starts them. The game and the engine
/// stand-in are static, so these tests run one at a time (one collection).
/// </summary>
public abstract class RulesTestBase : IDisposable
{
    readonly List<string> saves = new List<string>();

    /// <summary>A fresh save file (absent until the game writes it).</summary>
    protected string NewSave()
    {
        string path = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".prefs");
        saves.Add(path);
        return path;
    }

    /// <summary>Launches the game on save (a fresh one when null); returns the save.</summary>
    protected string Launch(string save = null)
    {
        save = save ?? NewSave();
        GameHost.Build(save);
        return save;
    }

    /// <summary>Writes progress into save as a former session left it, then launches on it.</summary>
    protected string LaunchWith(Action prepare, string save = null)
    {
        save = save ?? NewSave();
        PlayerPrefs.FilePath = save;
        prepare();
        return Launch(save);
    }

    /// <summary>Prefs in memory only, for rules that need no scene.</summary>
    protected static void MemoryPrefs()
    {
        PlayerPrefs.FilePath = null;
    }

    /// <summary>Plays a round of mode from the home screen (tutorial already seen) and lets it begin.</summary>
    protected static void StartRound(GameMode mode)
    {
        AllGameSceneManager.CurrentMode = mode;
        Prefs.SetTutorialStateByType(mode, true);
        UiHome.Instance.OnClickPlay();
        Engine.Run(0.06f);
        Assert.NotNull(PlayerManager.Instance.singleRider);
    }

    /// <summary>A press on a button, through the start's typed command; fails on an error.</summary>
    protected static void Click(string what)
    {
        string output = GameHost.Execute("click " + what);
        Assert.DoesNotContain("error:", output);
    }

    protected static string DateDaysAgo(int days)
    {
        return Convert.ToString(DateTime.UtcNow.AddDays(-days));
    }

    public void Dispose()
    {
        PlayerPrefs.FilePath = null;
        foreach (string path in saves)
            if (File.Exists(path)) File.Delete(path);
    }
}
