// Shared steps of the job tests: a launch on the test's own save file, typed commands, a round started and a rider put on a pike.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Jobs
{
    static readonly string dir = Path.Combine(Path.GetTempPath(), "jobtests-" + Environment.ProcessId);

    /// <summary>Launches the game on a new save file named for the test; returns its path.</summary>
    public static string Launch(string name)
    {
        string save = Path.Combine(dir, name + ".prefs");
        if (File.Exists(save)) File.Delete(save);
        Relaunch(save);
        return save;
    }

    /// <summary>Starts the game again on that save file, like a restart of the app.</summary>
    public static void Relaunch(string save)
    {
        GameHost.Build(save);
        new GameObject("JobsGuard").AddComponent<Guard>();
    }

    /// <summary>Runs the typed commands; returns what they printed, failing on an error.</summary>
    public static string Run(params string[] commands)
    {
        string all = "";
        foreach (string c in commands)
        {
            string output = GameHost.Execute(c);
            Assert.DoesNotContain("error:", output);
            all += output;
        }
        return all;
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public static RiderScriptableObject Config { get { return GameHost.RiderData; } }

    /// <summary>Chooses the mode's page, marks its tutorial seen, presses Play and lets the round begin.</summary>
    public static Rider Play(GameMode mode)
    {
        Run("click UiHome.MoveToPage " + (int)mode);
        Prefs.SetTutorialStateByType(mode, true);
        Run("click UiHome.OnClickPlay", "wait 0.1");
        return PlayerManager.Instance.singleRider;
    }

    /// <summary>
    /// Turns the bot the player's way and moves it (the camera stays on the player) so that the
    /// victim's head meets the killer's pike tip while the victim's own pike points away; neither
    /// is a ghost in that frame. Runs the frame and returns what it printed.
    /// </summary>
    public static string OntoPike(Rider victim, Rider killer)
    {
        Rider player = PlayerManager.Instance.singleRider, bot = victim == player ? killer : victim;
        Vector3 at = player.Head.tr.position;
        // First away from the player for a frame, so that the meeting below is a new contact.
        bot.Head.tr.position = new Vector3(at.x + (at.x < 0 ? 30 : -30), at.y, at.z);
        Run("wait 0.02");
        Guard.on = false;
        player.isGhost = bot.isGhost = false;
        Vector3 up = player.Head.tr.up;
        at = player.Head.tr.position;
        bot.Head.tr.rotation = player.Head.tr.rotation;
        Vector3 botTip = bot.equipment.pike.pike1.position - bot.Head.tr.position;
        Vector3 to = bot == victim ? player.equipment.pike.pike1.position + up : at - up - botTip;
        bot.Head.tr.position = new Vector3(to.x, to.y, at.z);
        try { return Run("wait 0.02"); }
        finally { Guard.on = true; }
    }

    /// <summary>The player dies on a bot's pike; returns the killer.</summary>
    public static Rider KillPlayer()
    {
        Rider bot = BotManager.Instance.listBaseRider.First(b => !b.dieing);
        OntoPike(PlayerManager.Instance.singleRider, bot);
        return bot;
    }

    /// <summary>A bot (the first living one if none given) meets the player's pike; returns it.</summary>
    public static Rider KillBot(Rider bot = null)
    {
        bot = bot ?? BotManager.Instance.listBaseRider.First(b => !b.dieing);
        OntoPike(bot, PlayerManager.Instance.singleRider);
        return bot;
    }
}

/// <summary>
/// Keeps every rider a ghost (the game's flag for a rider that pikes pass through) except while
/// Jobs.OntoPike puts one on a pike, so that no chance meeting ends a round or a bot under test.
/// </summary>
class Guard : MonoBehaviour
{
    public static bool on = true;

    void Update()
    {
        if (!on || BotManager.Instance == null) return;
        foreach (Rider bot in BotManager.Instance.listBaseRider) bot.isGhost = true;
        if (PlayerManager.Instance.singleRider != null) PlayerManager.Instance.singleRider.isGhost = true;
    }
}
