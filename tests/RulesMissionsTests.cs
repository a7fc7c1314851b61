/*
 * Exercises MissionController with hand-built MissionProfile lists. Track installs missions
 * straight into the scene's controller and opens a session. NewController builds a second
 * controller over chosen fixed and random lists. Parse feeds text through ParseLevels or
 * ParseLevels_Random into a throwaway MissionScriptableObject. Rounds are simulated by writing
 * CounterManager fields directly and calling UpdateAll, OnStartSession and OnFinishSession, so
 * session, global and saved counters can be read without playing. ForgetSavedMissions clears both
 * stored lists before InitVars calls that are meant to draw a fresh day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Name = Equipment.NameSetProfile;

/// <summary>
/// MissionController: which missions a day brings, how rounds move them on, completion, the award
/// total and Collect; the mission list tools ParseLevels and ParseLevels_Random.
/// </summary>
[Collection("Rules")]
public class RulesMissionsTests : RulesTestBase
{
    #region Helpers
    /// <summary>
    /// Only the goal, award and completion text are set. Each test sets the targets its goal reads.
    /// </summary>
    static MissionProfile Mission(MissionBasicGoal goal, int award = 100, string done = "done")
    {
        return new MissionProfile { missionBasicGoal = goal, count_award_mission_completed = award, text_mission_completed = done };
    }

    static MissionStateData NewState()
    {
        // Both counters start from new profiles, so session and global progress begin empty.
        return new MissionStateData { missionProfileCounterSession = new MissionProfile(), missionProfileCounterGlobal = new MissionProfile() };
    }

    /// <summary>In a round: these missions become the day's missions and a session starts for them.</summary>
    static MissionController Track(params MissionProfile[] profiles)
    {
        // The day's lists are replaced directly instead of through InitVars.
        MissionController mc = MissionController.Instance;
        mc.listCurrentMissionProfile = profiles.ToList();
        mc.listCurrentMissionStateData = profiles.Select(p => NewState()).ToList();
        // isInitialized is set by hand because InitVars is skipped. OnStartSession runs last, once
        // both lists are in place.
        mc.isInitialized = true;
        CounterManager.Instance.timeUpdateState = false;
        mc.OnStartSession();
        return mc;
    }

    static int Counter(MissionProfile counter, MissionBasicGoal goal)
    {
        // Maps a goal to the counter field it advances. Every other goal, such as EARNMONEY here,
        // reads count_earn_money.
        switch (goal)
        {
            case MissionBasicGoal.KILL: return counter.kills;
            case MissionBasicGoal.SURVIVE: return counter.survive_time;
            case MissionBasicGoal.PLAYMODE: return counter.played_game_mode;
            case MissionBasicGoal.WINMODE: return counter.win_game_mode;
            default: return counter.count_earn_money;
        }
    }

    static MissionScriptableObject Config(IEnumerable<MissionProfile> list)
    {
        // The asset exists only in memory and holds a copy of the given sequence.
        var so = ScriptableObject.CreateInstance<MissionScriptableObject>();
        so.listMissionProfile = list.ToList();
        return so;
    }

    /// <summary>A controller of the scene's kind over other lists (its tiers are made in Awake).</summary>
    static MissionController NewController(IEnumerable<MissionProfile> fixedList, IEnumerable<MissionProfile> randomList)
    {
        var go = new GameObject("MissionController (test)");
        // The object stays inactive while the configs are assigned. Unity delays Awake on an
        // inactive object until it is activated, so the tiers are built from these lists.
        go.SetActive(false);
        var mc = go.AddComponent<MissionController>();
        mc.config = Config(fixedList);
        mc.config_Random = Config(randomList);
        go.SetActive(true);
        return mc;
    }

    /// <summary>Four random profiles per tier: positions 0-2 are KILL, 3 is SURVIVE; titles "award/position".</summary>
    static List<MissionProfile> TieredRandomList()
    {
        // Three tiers of four make 12 profiles, in award order 500, 1000, 1500. A title such as
        // "1000/3" names the tier and position.
        var list = new List<MissionProfile>();
        foreach (int award in new[] { 500, 1000, 1500 })
            for (int pos = 0; pos < 4; pos++)
            {
                MissionProfile p = Mission(pos < 3 ? MissionBasicGoal.KILL : MissionBasicGoal.SURVIVE, award);
                p.text_title_in_card = award + "/" + pos;
                list.Add(p);
            }
        // Outside every tier: never drawn.
        MissionProfile odd = Mission(MissionBasicGoal.SURVIVE, 700);
        odd.text_title_in_card = "700/0";
        list.Add(odd);
        return list;
    }

    static void ForgetSavedMissions()
    {
        // Both stored lists, mission state and mission profiles, are cleared.
        MissionStateDataLoadSaver.SetListCurrentMissionStateDataToClean();
        MissionProfileLoadSaver.SetListCurrentMissionStateDataToClean();
    }

    static List<MissionProfile> Parse(bool random, string text)
    {
        // Parser output goes into a new empty asset, and FilterTextAsset is called with null
        // arguments and an empty callback.
        var go = new GameObject("ParseTool (test)");
        var so = Config(new MissionProfile[0]);
        var asset = new TextAsset(text);
        if (random)
        {
            var p = go.AddComponent<ParseLevels_Random>();
            p.targetTextAsset = asset;
            p.targetSaveToMissionScriptableObject = so;
            p.FilterTextAsset(null, () => { }, null);
        }
        else
        {
            var p = go.AddComponent<ParseLevels>();
            p.targetTextAsset = asset;
            p.targetSaveToMissionScriptableObject = so;
            p.FilterTextAsset(null, () => { }, null);
        }
        // The returned list belongs to the asset, which outlives the destroyed parser object.
        UnityEngine.Object.DestroyImmediate(go);
        return so.listMissionProfile;
    }
    #endregion

    #region Choice of the day's missions
    /// <summary>
    /// Traced rows: no date moves index 6 to 0. Today keeps index 3 and the saved kills of 2.
    /// Yesterday moves index 3 to 6, clears progress and resets the mission-button flag. An
    /// unreadable date moves index 0 to 3 as a new day.
    /// </summary>
    [Theory]
    [InlineData("none", 6, 0, -1, false)]
    [InlineData("today", 3, 3, 2, false)]
    [InlineData("yesterday", 3, 6, 0, true)]
    [InlineData("unreadable", 0, 3, 0, true)]
    public void FixedMissionsAreTakenThreeADayFromTheSavedIndex(string lastDate, int savedIndex, int expectedIndex, int expectedKills, bool newDay)
    {
        string save = Launch();
        // Each label is turned into a stored date string. "unreadable" stores text that is not a
        // date.
        Prefs.missionsLastDate = lastDate == "none" ? "" : lastDate == "today" ? DateDaysAgo(0) : lastDate == "yesterday" ? DateDaysAgo(1) : "not a date";
        MissionStateDataLoadSaver.indexLastMissionProfile = savedIndex;
        Prefs.isWasPressedMissionButton1 = true;
        var progress = new List<MissionStateData> { NewState(), NewState(), NewState() };
        progress[0].missionProfileCounterGlobal.kills = 2;
        MissionStateDataLoadSaver.SetListCurrentMissionStateData(progress);

        // The first launch only wrote the prefs to the save. This second launch on the same save
        // reads them as a former session.
        Launch(save);

        MissionController mc = MissionController.Instance;
        Assert.True(mc.isInitialized);
        Assert.Equal(expectedIndex, MissionStateDataLoadSaver.indexLastMissionProfile);
        // The day's missions must be the three config entries starting at the expected index.
        Assert.Equal(mc.config.listMissionProfile.Skip(expectedIndex).Take(3), mc.listCurrentMissionProfile);
        Assert.Equal(3, mc.listCurrentMissionStateData.Count);
        if (expectedKills >= 0) Assert.Equal(expectedKills, mc.listCurrentMissionStateData[0].missionProfileCounterGlobal.kills);
        // In every row the last date ends up as today.
        Assert.Equal(0, TimeProvider.GetDifferenceDays(Prefs.missionsLastDate));
        if (newDay) Assert.False(Prefs.isWasPressedMissionButton1);
        else if (lastDate != "none") Assert.True(Prefs.isWasPressedMissionButton1);
    }

    [Fact]
    public void FixedListEndsShortThenRandomMissionsTakeOverForGood()
    {
        Launch();
        // A fixed list of seven missions, with awards 100 to 106.
        var fixedList = Enumerable.Range(0, 7).Select(i => Mission(MissionBasicGoal.KILL, 100 + i)).ToList();
        MissionController mc = NewController(fixedList, TieredRandomList());
        Prefs.missionsLastDate = DateDaysAgo(0);

        // Index 6 leaves one fixed mission, so the day holds only that one and random missions are
        // not switched on.
        MissionStateDataLoadSaver.indexLastMissionProfile = 6;
        mc.InitVars();
        Assert.Equal(new[] { fixedList[6] }, mc.listCurrentMissionProfile);
        Assert.Single(mc.listCurrentMissionStateData);
        Assert.False(MissionStateDataLoadSaver.needUseRandomMissions);

        // Index 7 is past the end of the list, which switches to random missions, one per tier.
        MissionStateDataLoadSaver.indexLastMissionProfile = 7;
        ForgetSavedMissions();
        mc.InitVars();
        Assert.True(MissionStateDataLoadSaver.needUseRandomMissions);
        Assert.Equal(new[] { 500, 1000, 1500 }, mc.listCurrentMissionProfile.Select(p => p.count_award_mission_completed));

        // Resetting the index to 0 does not bring the fixed list back.
        MissionStateDataLoadSaver.indexLastMissionProfile = 0;
        ForgetSavedMissions();
        mc.InitVars();
        Assert.Equal(new[] { 500, 1000, 1500 }, mc.listCurrentMissionProfile.Select(p => p.count_award_mission_completed));
        Assert.Equal(3, mc.listCurrentMissionStateData.Count);
    }

    [Fact]
    public void RandomDayDrawsOnePerTierAtDifferentPositionsAndAtMostTwoOfAGoal()
    {
        Launch();
        MissionController mc = NewController(new MissionProfile[0], TieredRandomList());
        Prefs.missionsLastDate = DateDaysAgo(0);
        // The draw is random, so it is repeated 30 times.
        for (int roll = 0; roll < 30; roll++)
        {
            ForgetSavedMissions();
            mc.InitVars();
            List<MissionProfile> day = mc.listCurrentMissionProfile;
            Assert.Equal(new[] { "500", "1000", "1500" }, day.Select(p => p.text_title_in_card.Split('/')[0]));
            // The three positions must differ. Positions 0 to 2 are KILL, so with at most two KILL
            // missions exactly one tier must draw position 3, the SURVIVE mission.
            Assert.Equal(3, day.Select(p => p.text_title_in_card.Split('/')[1]).Distinct().Count());
            Assert.True(day.Count(p => p.missionBasicGoal == MissionBasicGoal.KILL) <= 2);
            Assert.Equal(3, mc.listCurrentMissionStateData.Count);
        }
    }

    [Fact]
    public void RandomDayIsDrawnWhenALaterTierHasNoFreePosition()
    {
        Launch();
        var goals = new[] { MissionBasicGoal.KILL, MissionBasicGoal.SURVIVE, MissionBasicGoal.EARNMONEY };
        // One profile per tier: KILL at 500, SURVIVE at 1000, EARNMONEY at 1500. Every tier has
        // only position 0.
        MissionController mc = NewController(new MissionProfile[0], goals.Select((goal, tier) => Mission(goal, 500 * (tier + 1))));
        Prefs.missionsLastDate = DateDaysAgo(0);
        ForgetSavedMissions();

        // InitVars runs on a worker task and must return within 5 seconds. Here no tier offers a
        // position other than 0.
        Assert.True(System.Threading.Tasks.Task.Run(() => mc.InitVars()).Wait(5000));
        Assert.Equal(goals, mc.listCurrentMissionProfile.Select(p => p.missionBasicGoal));
    }

    [Fact]
    public void RandomMissionsAndProgressAreKeptWithinTheDayAndRenewedTheNextDay()
    {
        // Index 9 is written with today's date before launching, so the first launch already uses
        // random missions.
        string save = LaunchWith(() =>
        {
            Prefs.missionsLastDate = DateDaysAgo(0);
            MissionStateDataLoadSaver.indexLastMissionProfile = 9;
        });
        MissionController mc = MissionController.Instance;
        string[] titles = mc.listCurrentMissionProfile.Select(p => p.text_title_in_card).ToArray();
        Assert.Equal(new[] { 500, 1000, 1500 }, mc.listCurrentMissionProfile.Select(p => p.count_award_mission_completed));
        mc.listCurrentMissionStateData[1].missionProfileCounterGlobal.survive_time = 40;
        // The changed progress is stored explicitly, so the relaunch can read it back.
        MissionStateDataLoadSaver.SetListCurrentMissionStateData(mc.listCurrentMissionStateData);

        Launch(save);
        mc = MissionController.Instance;
        Assert.Equal(titles, mc.listCurrentMissionProfile.Select(p => p.text_title_in_card));
        Assert.Equal(40, mc.listCurrentMissionStateData[1].missionProfileCounterGlobal.survive_time);

        // Moving the last date back one day makes the next launch a new day.
        Prefs.missionsLastDate = DateDaysAgo(1);
        Launch(save);
        mc = MissionController.Instance;
        Assert.Equal(new[] { 500, 1000, 1500 }, mc.listCurrentMissionProfile.Select(p => p.count_award_mission_completed));
        Assert.All(mc.listCurrentMissionStateData, s => Assert.Equal(0, s.missionProfileCounterGlobal.survive_time));
        // The new day advances the index by three, from 9 to 12.
        Assert.Equal(12, MissionStateDataLoadSaver.indexLastMissionProfile);
    }
    #endregion

    #region Progress in rounds
    /// <summary>
    /// Worked rows: fractional times are truncated, so 7.9 gives 7, 5.5 gives 5 and 3.2 gives 3.
    /// PLAYMODE for ALL adds the three modes, 1 + 2 + 4 = 7. A KING mission read in a CLASSIC
    /// round, or a WINMODE ALL mission in a KING round, stays at 0.
    /// </summary>
    [Theory]
    [InlineData(MissionBasicGoal.KILL, "", GameMode.ALL, GameMode.CLASSIC, 9)]
    [InlineData(MissionBasicGoal.KILL, "kill_with_sprint", GameMode.ALL, GameMode.CLASSIC, 4)]
    [InlineData(MissionBasicGoal.KILL, "kill_without_sprint", GameMode.ALL, GameMode.CLASSIC, 5)]
    [InlineData(MissionBasicGoal.SURVIVE, "", GameMode.ALL, GameMode.CLASSIC, 12)]
    [InlineData(MissionBasicGoal.SURVIVE, "survive_without_kill", GameMode.ALL, GameMode.CLASSIC, 7)]
    [InlineData(MissionBasicGoal.SURVIVE, "survive_without_sprint", GameMode.ALL, GameMode.CLASSIC, 5)]
    [InlineData(MissionBasicGoal.SURVIVE, "survive_without_kill survive_without_sprint", GameMode.ALL, GameMode.CLASSIC, 3)]
    [InlineData(MissionBasicGoal.PLAYMODE, "", GameMode.CLASSIC, GameMode.CLASSIC, 1)]
    [InlineData(MissionBasicGoal.PLAYMODE, "", GameMode.KING, GameMode.KING, 2)]
    [InlineData(MissionBasicGoal.PLAYMODE, "", GameMode.TEAM, GameMode.TEAM, 4)]
    [InlineData(MissionBasicGoal.PLAYMODE, "", GameMode.ALL, GameMode.CLASSIC, 7)]
    [InlineData(MissionBasicGoal.PLAYMODE, "", GameMode.KING, GameMode.CLASSIC, 0)]
    [InlineData(MissionBasicGoal.WINMODE, "", GameMode.KING, GameMode.KING, 6)]
    [InlineData(MissionBasicGoal.WINMODE, "", GameMode.TEAM, GameMode.TEAM, 8)]
    [InlineData(MissionBasicGoal.WINMODE, "", GameMode.ALL, GameMode.KING, 0)]
    [InlineData(MissionBasicGoal.EARNMONEY, "", GameMode.ALL, GameMode.CLASSIC, 250)]
    public void SessionCounterReadsTheRoundCounterOfItsGoalAndCondition(MissionBasicGoal goal, string flags, GameMode missionMode, GameMode currentMode, int expected)
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        MissionProfile p = Mission(goal);
        // Every target is 1000, so no row can complete, and the isCompleted check holds in all
        // rows.
        p.kills = p.survive_time = p.played_game_mode = p.win_game_mode = p.count_earn_money = 1000;
        p.game_mode = missionMode;
        foreach (string flag in flags.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            typeof(MissionProfile).GetField(flag).SetValue(p, true);
        MissionController mc = Track(p);

        CounterManager cm = CounterManager.Instance;
        cm.kills = 9; cm.killsWithSprint = 4; cm.killsWithoutSprint = 5;
        // Distinct values let each row show which counter its goal and flags read.
        cm.time = 12; cm.timeWithoutKills = 7.9f; cm.timeWithoutSprint = 5.5f; cm.timeWithoutKillsAndWithoutSprint = 3.2f;
        cm.playedClassicMode = 1; cm.playedKingMode = 2; cm.playedTeamMode = 4;
        cm.winKingMode = 6; cm.winTeamMode = 8; cm.earnMoney = 250;
        // The current mode is changed after the round started, so mode-dependent rows read it as
        // set here.
        AllGameSceneManager.CurrentMode = currentMode;
        mc.UpdateAll();

        // Only the session counter is checked here. The global counter only moves on
        // OnFinishSession.
        Assert.Equal(expected, Counter(mc.listCurrentMissionStateData[0].missionProfileCounterSession, goal));
        Assert.False(mc.listCurrentMissionStateData[0].isCompleted);
    }

    /// <summary>
    /// Session missions keep the best round: 4 then 7 gives 7, 7 then 4 gives 7, and 10 reaches the
    /// target of 10. Collective missions add rounds: 4 + 3 = 7, and 6 + 6 = 12 completes.
    /// </summary>
    [Theory]
    [InlineData(MissionTypeDuration.Session, 4, 7, 7, false)]
    [InlineData(MissionTypeDuration.Session, 7, 4, 7, false)]
    [InlineData(MissionTypeDuration.Session, 3, 10, 10, true)]
    [InlineData(MissionTypeDuration.Collective, 4, 3, 7, false)]
    [InlineData(MissionTypeDuration.Collective, 6, 6, 12, true)]
    public void SessionMissionsKeepTheBestRoundAndCollectiveMissionsAddRoundsUp(MissionTypeDuration duration, int round1, int round2, int expectedGlobal, bool completed)
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        MissionProfile p = Mission(MissionBasicGoal.KILL);
        p.missionTypeDuration = duration;
        p.kills = 10;
        MissionController mc = Track(p);
        foreach (int kills in new[] { round1, round2 })
        {
            // Each round reopens the session before its kills are written.
            mc.OnStartSession();
            CounterManager.Instance.kills = kills;
            mc.UpdateAll();
            // A won KING or TEAM round finishes twice: victory screen, then results.
            mc.OnFinishSession();
            // Collective 4 + 3 = 7, not 14, so this second call adds nothing.
            mc.OnFinishSession();
        }

        MissionStateData state = mc.listCurrentMissionStateData[0];
        Assert.Equal(expectedGlobal, state.missionProfileCounterGlobal.kills);
        Assert.Equal(completed, state.isCompleted);
        // The saved list must match the in-memory state.
        MissionStateData saved = MissionStateDataLoadSaver.GetListCurrentMissionStateData()[0];
        Assert.Equal(expectedGlobal, saved.missionProfileCounterGlobal.kills);
        Assert.Equal(completed, saved.isCompleted);
    }

    /// <summary>
    /// The first update at time 60 is inside the 60-second limit. The update at 61 is past it: KILL
    /// stays 1, EARNMONEY 100 and WINMODE 1, while SURVIVE follows the time to 61.
    /// </summary>
    [Theory]
    [InlineData(MissionBasicGoal.KILL, GameMode.ALL, 1)]
    [InlineData(MissionBasicGoal.EARNMONEY, GameMode.ALL, 100)]
    [InlineData(MissionBasicGoal.WINMODE, GameMode.KING, 1)]
    [InlineData(MissionBasicGoal.SURVIVE, GameMode.ALL, 61)]
    public void MissionTimeStopsProgressAfterTheLimitExceptSurvival(MissionBasicGoal goal, GameMode missionMode, int expected)
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        // The mode is set to KING after the classic start, so the KING win mission can count
        // winKingMode.
        AllGameSceneManager.CurrentMode = GameMode.KING;
        MissionProfile p = Mission(goal);
        p.kills = p.survive_time = p.win_game_mode = p.count_earn_money = 1000;
        p.game_mode = missionMode;
        p.use_mission_time = true;
        p.mission_time = 60;
        MissionController mc = Track(p);
        CounterManager cm = CounterManager.Instance;

        // These values are at the limit.
        cm.time = 60; cm.kills = 1; cm.earnMoney = 100; cm.winKingMode = 1;
        mc.UpdateAll();
        // These values are one second past the limit.
        cm.time = 61; cm.kills = 3; cm.earnMoney = 300; cm.winKingMode = 2;
        mc.UpdateAll();

        Assert.Equal(expected, Counter(mc.listCurrentMissionStateData[0].missionProfileCounterSession, goal));
    }

    /// <summary>
    /// KILL is tracked when the played character matches or the mission accepts ALL. The other
    /// goals with a mismatch are expected to stay at 0.
    /// </summary>
    [Theory]
    [InlineData(MissionBasicGoal.KILL, Name.PYGMY, Name.PYGMY, true)]
    [InlineData(MissionBasicGoal.KILL, Name.PYGMY, Name.ELF, false)]
    [InlineData(MissionBasicGoal.KILL, Name.ALL, Name.ELF, true)]
    [InlineData(MissionBasicGoal.SURVIVE, Name.PYGMY, Name.ELF, false)]
    [InlineData(MissionBasicGoal.PLAYMODE, Name.PYGMY, Name.ELF, false)]
    [InlineData(MissionBasicGoal.EARNMONEY, Name.PYGMY, Name.ELF, false)]
    public void PlayedCharacterConditionTracksOnlyThatCharacter(MissionBasicGoal goal, Name required, Name played, bool tracked)
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        MissionProfile p = Mission(goal);
        p.kills = p.survive_time = p.played_game_mode = p.count_earn_money = 1000;
        p.use_play_type_character = true;
        p.play_type_character = required;
        MissionController mc = Track(p);
        PlayerManager.Instance.nameSetProfile = played;
        CounterManager cm = CounterManager.Instance;
        cm.kills = 2; cm.time = 5; cm.playedClassicMode = 1; cm.earnMoney = 50;
        mc.UpdateAll();

        // Expected untracked-free values, taken from the counters written above.
        int plain = goal == MissionBasicGoal.KILL ? 2 : goal == MissionBasicGoal.SURVIVE ? 5 : goal == MissionBasicGoal.PLAYMODE ? 1 : 50;
        Assert.Equal(tracked ? plain : 0, Counter(mc.listCurrentMissionStateData[0].missionProfileCounterSession, goal));
    }

    /// <summary>
    /// With kill_only_kill_type_character set, only the player's kills of a PYGMY count toward the
    /// target of 2.
    /// </summary>
    [Fact]
    public void KillsOfACharacterCountOnlyThePlayersVictimsOfThatCharacter()
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        MissionProfile p = Mission(MissionBasicGoal.KILL, 500);
        p.kills = 2;
        p.kill_only_kill_type_character = true;
        p.kill_type_character = Name.PYGMY;
        MissionController mc = Track(p);
        Rider player = PlayerManager.Instance.singleRider;
        Rider pygmy = BotManager.Instance.listBaseRider[0], elf = BotManager.Instance.listBaseRider[1];
        pygmy.riderDataEntity.setProfile.nameSetProfile = Name.PYGMY;
        elf.riderDataEntity.setProfile.nameSetProfile = Name.ELF;
        CounterManager cm = CounterManager.Instance;
        Func<int> counter = () => mc.listCurrentMissionStateData[0].missionProfileCounterSession.kills;

        // The player kills a PYGMY, which counts.
        cm.UpdateKilledCharacters(pygmy, player);
        Assert.Equal(1, counter());
        // The player killing an ELF does not count, and neither does an ELF killing a PYGMY.
        cm.UpdateKilledCharacters(elf, player);
        cm.UpdateKilledCharacters(pygmy, elf);
        Assert.Equal(1, counter());
        Assert.False(mc.listCurrentMissionStateData[0].isCompleted);
        // The second PYGMY kill by the player reaches 2 and completes the mission.
        cm.UpdateKilledCharacters(pygmy, player);
        Assert.Equal(2, counter());
        Assert.True(mc.listCurrentMissionStateData[0].isCompleted);
    }
    #endregion

    #region Completion, award, collect
    /// <summary>
    /// Easy (300, target 2) and hard (700, target 5) track the same kills, so one kill count can
    /// complete only the first.
    /// </summary>
    [Fact]
    public void CompletionAddsTheAwardOnceShowsTheToastAndCollectCreditsTheTotal()
    {
        Launch();
        StartRound(GameMode.CLASSIC);
        CurrencyController.SetBalance(1000);
        MissionProfile easy = Mission(MissionBasicGoal.KILL, 300, "Easy done");
        easy.kills = 2;
        MissionProfile hard = Mission(MissionBasicGoal.KILL, 700, "Hard done");
        hard.kills = 5;
        MissionController mc = Track(easy, hard);
        CounterManager cm = CounterManager.Instance;

        cm.kills = 2;
        mc.UpdateAll();
        // The second update at the same count must not add the award again: the total stays 300,
        // not 600.
        mc.UpdateAll();
        Assert.True(mc.listCurrentMissionStateData[0].isCompleted);
        Assert.False(mc.listCurrentMissionStateData[1].isCompleted);
        // Completion records the award in totalAwardCount and marks the toast as shown.
        Assert.Equal(300, Prefs.totalAwardCount);
        Assert.Equal("Easy done", UiToastMissionComplete.instance.messageTransform.GetComponent<Text>().text);
        Assert.True(mc.listCurrentMissionStateData[0].isShowedMissionCompleted);

        // Collect moves the pending 300 into the balance, 1000 to 1300, and zeroes the total.
        UiMissionPanel.Instance.OnClickCollect();
        Assert.Equal(1300, CurrencyController.GetBalance());
        Assert.Equal(0, Prefs.totalAwardCount);
        Assert.True(mc.listCurrentMissionStateData[0].isAwardCollected);
        // With nothing pending, a second collect leaves the balance at 1300.
        UiMissionPanel.Instance.OnClickCollect();
        Assert.Equal(1300, CurrencyController.GetBalance());

        cm.kills = 5;
        mc.UpdateAll();
        // The hard mission completes on finishing the session. Its 700 is then collected, 1300 to
        // 2000.
        mc.OnFinishSession();
        Assert.True(mc.listCurrentMissionStateData[1].isCompleted);
        Assert.Equal(700, Prefs.totalAwardCount);
        UiMissionPanel.Instance.OnClickCollect();
        Assert.Equal(2000, CurrencyController.GetBalance());
        Assert.True(MissionStateDataLoadSaver.GetListCurrentMissionStateData().All(s => s.isCompleted && s.isAwardCollected));
    }
    #endregion

    #region Mission list tools
    /// <summary>
    /// Worked rows: a non-number gives int.MinValue. A space before the colon or a third part
    /// leaves the field at 0. Only lowercase "true" sets a bool. Unknown enum names read as
    /// Session, KILL or NONE. "game_mode:ALL" gives NONE, while a block without a game_mode line
    /// keeps ALL. A tab and a trailing \r are removed from a value.
    /// </summary>
    [Theory]
    [InlineData("kills:5", "kills", "5")]
    [InlineData("kills:abc", "kills", "-2147483648")]
    [InlineData("kills :5", "kills", "0")]
    [InlineData("kills:5:6", "kills", "0")]
    [InlineData("use_mission_time:true", "use_mission_time", "True")]
    [InlineData("use_mission_time:True", "use_mission_time", "False")]
    [InlineData("missionTypeDuration:Collective", "missionTypeDuration", "Collective")]
    [InlineData("missionTypeDuration:Forever", "missionTypeDuration", "Session")]
    [InlineData("missionBasicGoal:EARNMONEY", "missionBasicGoal", "EARNMONEY")]
    [InlineData("missionBasicGoal:FLY", "missionBasicGoal", "KILL")]
    [InlineData("game_mode:TEAM", "game_mode", "TEAM")]
    [InlineData("game_mode:ALL", "game_mode", "NONE")]
    [InlineData("text_title_in_card:Kill 3", "game_mode", "ALL")]
    [InlineData("text_title_in_card:Mission DAY 2", "text_title_in_card", "Mission DAY 2")]
    [InlineData("kill_type_character:RAGNAROK", "kill_type_character", "RAGNAROK")]
    [InlineData("play_type_character:ORC", "play_type_character", "NONE")]
    [InlineData("\ttext_title_in_card:Kill 3\r", "text_title_in_card", "Kill 3")]
    public void MissionLineSetsItsFieldOrIsRejected(string line, string field, string expected)
    {
        // Every case follows a header line and a SURVIVE goal line.
        string text = "Mission 1\nmissionBasicGoal:SURVIVE\n" + line + "\n";
        foreach (bool random in new[] { false, true })
        {
            List<MissionProfile> parsed = Parse(random, text);
            // The random parser makes three profiles from one block, the fixed parser makes one.
            Assert.Equal(random ? 3 : 1, parsed.Count);
            Assert.All(parsed, p => Assert.Equal(expected, Convert.ToString(typeof(MissionProfile).GetField(field).GetValue(p))));
        }
    }

    [Fact]
    public void ParseLevelsStoresEachMissionBlockOnce()
    {
        // The lines before the first Mission header are ignored, kills:9 among them. So are the
        // blank line and "not a pair", which makes three missions with kills 1, 2 and 3.
        string text = "DAY 1\r\nkills:9\r\nMission 1\r\nkills:1\r\n\r\nMission 2\r\nkills:2\r\nDAY 2\r\nnot a pair\r\nMission 3\r\nkills:3";
        Assert.Equal(new[] { 1, 2, 3 }, Parse(false, text).Select(p => p.kills));
    }

    [Fact]
    public void ParseLevelsRandomMakesThreeVariantsOfEachMissionInPassOrder()
    {
        // Values are split on '|' into variants. The missions are interleaved by pass: each pass
        // emits one variant of Mission 1, then one of Mission 2.
        string text = "Mission 1\nkills:2|4|6\ncount_award_mission_completed:500||1000|1500\ntext_title_in_card:A|B|C\n" +
                      "Mission 2\nsurvive_time:30|45\ntext_title_in_card:S\n";
        List<MissionProfile> parsed = Parse(true, text);
        // The kills variants 2, 4 and 6 fall on the even places. Mission 2 has no kills line, so
        // it reads 0.
        Assert.Equal(new[] { 2, 0, 4, 0, 6, 0 }, parsed.Select(p => p.kills));
        // The empty piece in "500||1000|1500" is skipped, so the awards are 500, 1000 and 1500.
        Assert.Equal(new[] { 500, 0, 1000, 0, 1500, 0 }, parsed.Select(p => p.count_award_mission_completed));
        Assert.Equal(new[] { "A", "S", "B", "S", "C", "S" }, parsed.Select(p => p.text_title_in_card));
        // With two survive_time values, the third pass reuses the last one, 45. A single title
        // such as "S" repeats in every pass.
        Assert.Equal(new[] { 0, 30, 0, 45, 0, 45 }, parsed.Select(p => p.survive_time));
    }
    #endregion
}
