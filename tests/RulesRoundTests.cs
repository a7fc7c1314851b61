/*
 * Drives a launched game through rounds and single calls to check the round's scoring and
 * bookkeeping. Most tests call Launch and then StartRound with a GameMode. They reach the
 * singletons (CounterManager, BotManager, PlayerManager, UiGameOver), trim or pick bots, and use
 * SendMessage on colliders to act out kills and sightings. Engine.Run advances game time, so the
 * float clocks are checked against ranges.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Name = Equipment.NameSetProfile;

/// <summary>
/// The round's rules: CounterManager's results, clocks and kill counters, kills between riders
/// (teammates spared), the place and team bonus, the mode unlocks, the start-bigger points.
/// </summary>
[Collection("Rules")]
public class RulesRoundTests : RulesTestBase
{
    /// <summary>
    /// Removes the first rider of the given list until only count remain, so the bots at the end of
    /// the list are kept. The loop relies on RemoveById taking the rider out of this same list. A
    /// count at or above the list's size removes nothing.
    /// </summary>
    static void KeepBots(System.Collections.Generic.List<Rider> list, int count)
    {
        while (list.Count > count) BotManager.Instance.RemoveById(list[0].riderDataEntity.id);
    }

    [Theory]
    [InlineData(40, 2, 30, 60, 110)]
    [InlineData(150, 0, 7, 150, 157)]
    public void ResultIsScorePlusTimeAndKillsByTheirFactors(int points, int kills, int time, int score, int total)
    {
        CounterManager cm = new GameObject("CounterManager (test)").AddComponent<CounterManager>();
        // The rows expect GetScoreResult to give 60 for 40 points and 2 kills, and to leave 150
        // points with no kills at 150.
        cm.score = cm.GetScoreResult(points, kills);
        cm.kills = kills;
        cm.time = time;

        Assert.Equal(score, cm.score);
        Assert.Equal(time * cm.timeFactor, cm.TimeResult);
        Assert.Equal(kills * cm.killsFactor, cm.KillsResult);
        // Taking the total as score plus both results, row two fixes timeFactor at 1 (150 + 7 =
        // 157). Row one then needs killsFactor 10 (60 + 30 + 20 = 110).
        Assert.Equal(total, cm.TotalResult);
    }

    [Fact]
    public void RoundClockCountsWholeSecondsSprintResetsItsClocksAndFinishStopsIt()
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        BotManager.Instance.RemoveAll();
        CounterManager cm = CounterManager.Instance;

        // After 2.5 s of game time the whole-second counter reads 2, while the float
        // timeWithoutSprint holds about 2.5.
        Engine.Run(2.5f);
        Assert.Equal(2, cm.time);
        Assert.InRange(cm.timeWithoutSprint, 2.3f, 2.7f);

        // Sprinting is the rider's jump flag. Turning it on resets both clocks that exclude
        // sprint, while timeWithoutKills runs on to about 3.0 s.
        GameHost.Execute("sprint on");
        Engine.Run(0.5f);
        Assert.True(PlayerManager.Instance.singleRider.jump);
        Assert.InRange(cm.timeWithoutSprint, 0f, 0.1f);
        Assert.InRange(cm.timeWithoutKillsAndWithoutSprint, 0f, 0.1f);
        Assert.InRange(cm.timeWithoutKills, 2.8f, 3.2f);

        GameHost.Execute("sprint off");
        // After FinishSession the whole-second counter must stay where it was through 1.5 s more
        // of game time.
        cm.FinishSession();
        int time = cm.time;
        Engine.Run(1.5f);
        Assert.Equal(time, cm.time);
    }

    [Theory]
    [InlineData(true, false, 1, 0, 1)]
    [InlineData(true, true, 1, 1, 0)]
    [InlineData(false, true, 0, 0, 0)]
    public void OnlyThePlayersKillsCountBySprintAndVictimCharacter(bool byPlayer, bool sprinting, int kills, int withSprint, int withoutSprint)
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        CounterManager cm = CounterManager.Instance;
        // Clock updates are switched off so the preset values of 5 below stay exact between the
        // calls.
        cm.timeUpdateState = false;
        Rider victim = BotManager.Instance.listBaseRider[0];
        // The victim is marked PYGMY so the per-character tally can be checked: PYGMY and ALL
        // follow the kill count, and ELF stays 0.
        victim.riderDataEntity.setProfile.nameSetProfile = Name.PYGMY;
        Rider killer = byPlayer ? PlayerManager.Instance.singleRider : BotManager.Instance.listBaseRider[1];
        killer.jump = sprinting;
        cm.timeWithoutKills = cm.timeWithoutSprint = cm.timeWithoutKillsAndWithoutSprint = 5;

        // Rows: a player kill without sprint counts in kills and killsWithoutSprint, one with
        // sprint counts in killsWithSprint, and a bot's kill counts nowhere.
        cm.UpdateKills(killer);
        cm.UpdateKilledCharacters(victim, killer);

        Assert.Equal(kills, cm.kills);
        Assert.Equal(withSprint, cm.killsWithSprint);
        Assert.Equal(withoutSprint, cm.killsWithoutSprint);
        Assert.Equal(kills, cm.GetCountKilledCharacters(Name.PYGMY));
        Assert.Equal(0, cm.GetCountKilledCharacters(Name.ELF));
        Assert.Equal(kills, cm.GetCountKilledCharacters(Name.ALL));
        // A counted kill zeroes the two kill clocks, while timeWithoutSprint keeps 5 in every row,
        // sprinting or not.
        Assert.Equal(kills == 1 ? 0 : 5, cm.timeWithoutKills);
        Assert.Equal(kills == 1 ? 0 : 5, cm.timeWithoutKillsAndWithoutSprint);
        Assert.Equal(5, cm.timeWithoutSprint);
    }

    [Theory]
    [InlineData(GameMode.CLASSIC, false, true)]
    [InlineData(GameMode.TEAM, false, true)]
    [InlineData(GameMode.TEAM, true, false)]
    public void PikeKillsAHeadAndCreditsTheKillerButSparesTeammates(GameMode mode, bool sameTeam, bool dies)
    {
        Launch();
        StartRound(mode);
        Rider player = PlayerManager.Instance.singleRider;
        // Outside TEAM mode the first bot is taken; in TEAM mode it is the first bot whose team
        // match equals sameTeam.
        Rider victim = BotManager.Instance.listBaseRider.First(b => mode != GameMode.TEAM
            || (b.riderDataEntity.riderTeamId == player.riderDataEntity.riderTeamId) == sameTeam);
        // Both riders are set non-ghost before the hit, since the rows expect a kill to be
        // possible between them.
        player.isGhost = victim.isGhost = false;
        Collider2D pikeTip = player.equipment.pike.pike1.GetComponent<Collider2D>();

        // Acts out the pike tip entering the victim's head collider. A kill marks the victim
        // dieing, removes it from the bot list and adds one kill to both the player and
        // CounterManager; a teammate is left untouched.
        victim.Head.gameObject.SendMessage("OnTriggerEnter2D", pikeTip);

        Assert.Equal(dies, victim.dieing);
        Assert.Equal(!dies, BotManager.Instance.listBaseRider.Contains(victim));
        Assert.Equal(dies ? 1 : 0, player.kills);
        Assert.Equal(dies ? 1 : 0, CounterManager.Instance.kills);
        Assert.False(player.dieing);
    }

    [Fact]
    public void BotSpawnPointIsClearOfThePlayersHead()
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        BotManager.Instance.RemoveAll();
        // The player's head is put at the origin (z -10), and the bot spawn radius is set to 70
        // for the draws.
        PlayerManager.Instance.singleRider.Head.tr.position = new Vector3(0, 0, -10);
        RiderScriptableObject data = GameHost.RiderData;
        int radius = data.radiusSpawn_Bot;
        data.radiusSpawn_Bot = 70;
        // RiderData is shared game data, so the radius is restored in finally even when an
        // assertion throws.
        try
        {
            // Twenty spawn positions are drawn, and none may have a Head collider within 50 units.
            for (int i = 0; i < 20; i++)
                Assert.DoesNotContain(Physics2D.OverlapCircleAll(MathUtils.PosAvailableToSpawnNotNearThePlayer(), 50), c => c.CompareTag("Head"));
        }
        finally { data.radiusSpawn_Bot = radius; }
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void TeamBotReactsToAnOpponentsHeadInRangeButNotToATeammates(bool sameTeam, bool reacts)
    {
        Launch();
        StartRound(GameMode.TEAM);
        Rider player = PlayerManager.Instance.singleRider;
        Rider bot = BotManager.Instance.listBaseRider.First(b => (b.riderDataEntity.riderTeamId == player.riderDataEntity.riderTeamId) == sameTeam);
        RiderAI ai = bot.GetComponentInChildren<RiderAI>();
        // The bot starts idle, not chasing and with no do-nothing time left, so a reaction shows
        // as leftTimeToDoNothing rising above 0.
        ai.chaseTargetRiderState = false;
        ai.leftTimeToDoNothing = 0;

        // The player's head collider stays in the bot's trigger; an opponent's head should set the
        // timer and a teammate's should not.
        ai.gameObject.SendMessage("OnTriggerStay2D", player.boxCollider2D_Head);

        Assert.Equal(reacts, ai.leftTimeToDoNothing > 0);
    }

    [Fact]
    public void TeamKillScreenOpensOnceWhileBothTeamsPlayOn()
    {
        Launch();
        StartRound(GameMode.TEAM);
        Rider player = PlayerManager.Instance.singleRider;
        Rider killer = BotManager.Instance.listBaseRider.First(b => b.riderDataEntity.riderTeamId != player.riderDataEntity.riderTeamId);
        player.isGhost = killer.isGhost = false;
        // An opponent's pike tip enters the player's head, which after 1.5 s opens panel0.
        player.Head.gameObject.SendMessage("OnTriggerEnter2D", killer.equipment.pike.pike1.GetComponent<Collider2D>());
        UiGameOver over = UiGameOver.Instance;
        Engine.Run(1.5f);
        Assert.True(over.panel0.gameObject.activeSelf);

        // Another kill in the round checks for the game's end again.
        over.CheckGameOver();
        // After the second check, panel0 is hidden within 2 s and panel is shown in its place, so
        // the kill screen does not come back.
        Engine.Run(2f);
        Assert.False(over.panel0.gameObject.activeSelf);
        Assert.True(over.panel.gameObject.activeSelf);
    }

    /// <summary>
    /// Bots left to place bonus: 0 → 300, 1 → 200, 2 → 100, 3 → 50, 4 → 25; with 5 left the bonus
    /// panel stays hidden.
    /// </summary>
    [Theory]
    [InlineData(0, "300")]
    [InlineData(1, "200")]
    [InlineData(2, "100")]
    [InlineData(3, "50")]
    [InlineData(4, "25")]
    [InlineData(5, null)]
    public void KingPlaceBonusFollowsTheBotsStillAlive(int botsLeft, string bonus)
    {
        Launch();
        StartRound(GameMode.KING);
        KeepBots(BotManager.Instance.listBaseRider, botsLeft);
        UiGameOver over = UiGameOver.Instance;

        // SetStateAllowGiveBonus comes before SetBonusResult, and the bonus text and panel are
        // read only after both.
        over.SetStateAllowGiveBonus();
        over.SetBonusResult();

        Assert.Equal(bonus != null, over.PanelBonusGO.activeSelf);
        if (bonus != null) Assert.Equal(bonus, over.BonusResult.text);
    }

    [Fact]
    public void KingPlaceOfAnEarlierRoundPaysNothingWhenFiveBotsAreLeft()
    {
        Launch();
        StartRound(GameMode.KING);
        UiGameOver over = UiGameOver.Instance;
        // The first round ends with every bot gone, which is the 300 place in the rows above, and
        // is closed with OkClose.
        KeepBots(BotManager.Instance.listBaseRider, 0);
        over.SetStateAllowGiveBonus();
        over.OkClose(false);

        // The next round ends with five bots left, and the balance must grow by TotalResult alone,
        // with nothing from the earlier place.
        StartRound(GameMode.KING);
        KeepBots(BotManager.Instance.listBaseRider, 5);
        over.SetStateAllowGiveBonus();
        CurrencyController.SetBalance(10);
        // TotalResult is read before OkClose, which the balance check shows paying it out.
        int reward = CounterManager.Instance.TotalResult;
        over.OkClose(false);
        Assert.Equal(10 + reward, CurrencyController.GetBalance());
    }

    [Theory]
    [InlineData(0, 300, true)]
    [InlineData(1, 100, false)]
    public void TeamWinAddsTheTeamBonusToThePlaceBonusAndTheReward(int opponentsLeft, int bonus, bool victory)
    {
        Launch();
        StartRound(GameMode.TEAM);
        BotManager bots = BotManager.Instance;
        // The player's own list is team 1's or team 2's according to singleRiderTeamId. One
        // teammate bot is kept, along with opponentsLeft opponents.
        bool playerInTeam1 = PlayerManager.Instance.singleRiderTeamId == 1;
        KeepBots(playerInTeam1 ? bots.listBaseRiderTeam_1 : bots.listBaseRiderTeam_2, 1);
        KeepBots(playerInTeam1 ? bots.listBaseRiderTeam_2 : bots.listBaseRiderTeam_1, opponentsLeft);
        UiGameOver over = UiGameOver.Instance;

        over.SetStateAllowGiveBonus();
        // Rows: no opponents left gives 300 and a victory with its small panel; one opponent left
        // gives 100 and no victory.
        over.SetBonusResult();
        Assert.Equal(bonus.ToString(), over.BonusResult.text);
        Assert.Equal(victory, over.IsVictory());
        Assert.Equal(victory, over.PanelBonusPanelVictorySmallGO.activeSelf);

        CurrencyController.SetBalance(10);
        // The payout is TotalResult plus the place bonus, for example 10 + TotalResult + 300 after
        // a win.
        int reward = CounterManager.Instance.TotalResult + bonus;
        over.OkClose(false);
        Assert.Equal(10 + reward, CurrencyController.GetBalance());
    }

    [Theory]
    [InlineData(49, 49, 19, false, false)]
    [InlineData(50, 0, 0, true, false)]
    [InlineData(0, 50, 0, true, false)]
    [InlineData(0, 0, 20, false, true)]
    public void KingAndTeamUnlockAtTheirThresholdsAndStayUnlocked(int classicRounds, int bestKills, int kingWins, bool king, bool team)
    {
        string save = Launch();
        // Rows: 50 classic rounds or 50 best kills unlock KING, but 49 of each do not; 20 KING
        // wins unlock TEAM, but 19 do not.
        Prefs.playedCountClassicMode = classicRounds;
        Prefs.winCountKingMode = kingWins;
        PlayerInfo.dataForHomeBoard.bestKills = bestKills;
        PlayerInfo.Instance.SetDataForHomeBoard();

        // Two launches run from the same save. The first unlocks from the counters; the second
        // comes after the counters were zeroed, so the unlocks must have been stored.
        foreach (int launch in new[] { 1, 2 })
        {
            Launch(save);
            GameModeController modes = GameModeController.Instance;
            Assert.Equal(king, Prefs.kingModeButtonUnockState);
            Assert.Equal(team, Prefs.teamModeButtonUnlockState);
            // Each mode button's Lock child is shown exactly when that mode is still locked.
            Assert.Equal(!king, modes.kingModeButtonGO.transform.Find("Lock").gameObject.activeSelf);
            Assert.Equal(!team, modes.teamModeButtonGO.transform.Find("Lock").gameObject.activeSelf);

            Prefs.playedCountClassicMode = Prefs.winCountKingMode = 0;
            PlayerInfo.dataForHomeBoard.bestKills = 0;
            PlayerInfo.Instance.SetDataForHomeBoard();
        }
    }

    [Theory]
    [InlineData(GameMode.CLASSIC, 1, 0, 0)]
    [InlineData(GameMode.KING, 0, 1, 0)]
    [InlineData(GameMode.TEAM, 0, 0, 1)]
    public void RoundsAndWinsCountOnlyForTheModePlayed(GameMode mode, int classicRounds, int kingWins, int teamWins)
    {
        // Only in-memory prefs are set up, with no Launch, and CurrentMode alone decides which
        // increment counts.
        MemoryPrefs();
        AllGameSceneManager.CurrentMode = mode;

        // All three increments are called in every row, and only the one matching the mode may
        // raise its counter.
        GameModeController.IncPlayedCountClassicMode();
        GameModeController.IncWinCountKingMode();
        GameModeController.IncWinCountTeamMode();

        Assert.Equal(classicRounds, Prefs.playedCountClassicMode);
        Assert.Equal(kingWins, Prefs.winCountKingMode);
        Assert.Equal(teamWins, Prefs.winCountTeamMode);
    }

    [Theory]
    [InlineData("video", true)]
    [InlineData("cancelled", false)]
    [InlineData("play", false)]
    public void RewardedVideoStartsThePlayerBigger(string start, bool bigger)
    {
        Launch();
        // The play row sets startBigger before an ordinary Play and expects no bonus from it. The
        // video rows pass whether the video was cancelled.
        if (start == "play")
        {
            PlayerInfo.startBigger = true;
            Prefs.SetTutorialStateByType(GameMode.CLASSIC, true);
            UiHome.Instance.OnClickPlay();
        }
        else UiHome.Instance.PlayStartBigger(start == "cancelled");
        // Checked in the frame the player appears, before it can eat.
        for (int frame = 0; frame < 10 && PlayerManager.Instance.singleRider == null; frame++) Engine.Step();

        RiderScriptableObject data = GameHost.RiderData;
        // A completed video gives startPoints_StartBigger_PowerUp plus startingPoints, and the
        // other rows expect the plain points.
        int expected = bigger ? data.startPoints_StartBigger_PowerUp + data.startingPoints : data.points;
        Assert.Equal(expected, PlayerManager.Instance.singleRider.points);
    }
}
