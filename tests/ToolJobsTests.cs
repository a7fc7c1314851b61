// Job tests of the editor tools and on-screen diagnostics, each built alone on a fresh engine.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests the two mission parsers, the nickname filter, the frame-time display and the border layout
/// and shrink, resetting the engine at the start of each test. Input text comes from files under
/// Resources beside the test binaries, and the expected mission counts are read from those same
/// files.
/// </summary>
public class ToolJobsTests
{
    static string Data(string file) { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file)); }

    static T Tool<T>(Action<T> setup) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // While the object is inactive, adding the component holds back Unity's Awake and OnEnable
        // until SetActive(true). By then the setup callback has already assigned the fields they
        // may read.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        setup(c);
        go.SetActive(true);
        return c;
    }

    static MissionScriptableObject Missions()
    {
        var list = ScriptableObject.CreateInstance<MissionScriptableObject>();
        // The parsers write into listMissionProfile, so each parser gets its own empty list to
        // fill.
        list.listMissionProfile = new System.Collections.Generic.List<MissionProfile>();
        return list;
    }

    [Fact] // 19
    public void ParseLevelsToolsTurnTheMissionFilesIntoMissionLists()
    {
        Engine.Reset();
        string text = Data("Missions.txt"), randomText = Data("Missions_Random.txt");
        // Each line that begins with "Mission " counts as one entry, giving the expected totals
        // for both files.
        int count = text.Split('\n').Count(l => l.StartsWith("Mission ")), randomCount = randomText.Split('\n').Count(l => l.StartsWith("Mission "));
        bool done = false;
        var parse = Tool<ParseLevels>(p => { p.targetTextAsset = new TextAsset(text); p.targetSaveToMissionScriptableObject = Missions(); });
        // Only the completion callback is given, and done shows it ran before FilterTextAsset
        // returned, since no engine step comes in between.
        parse.FilterTextAsset(null, () => done = true, null);
        var list = parse.targetSaveToMissionScriptableObject.listMissionProfile;
        Assert.True(done);
        Assert.Equal(count, list.Count);
        Assert.Equal("First blood", list[0].text_title_in_card);
        Assert.Equal(MissionBasicGoal.PLAYMODE, list[0].missionBasicGoal);
        Assert.Equal(GameMode.CLASSIC, list[0].game_mode);
        Assert.Equal(1, list[0].played_game_mode);
        Assert.Equal(100, list[0].count_award_mission_completed);
        Assert.Equal(MissionTypeDuration.Collective, list[1].missionTypeDuration);
        Assert.Equal(3, list[1].kills);

        var parseRandom = Tool<ParseLevels_Random>(p => { p.targetTextAsset = new TextAsset(randomText); p.targetSaveToMissionScriptableObject = Missions(); });
        parseRandom.FilterTextAsset(null, () => { }, null);
        var random = parseRandom.targetSaveToMissionScriptableObject.listMissionProfile;
        // The random parser makes three missions per entry, in three blocks of randomCount each.
        // Indexes 0, randomCount and 2*randomCount are the first mission of each block, with kills
        // 2, 4 and 6.
        Assert.Equal(3 * randomCount, random.Count);
        Assert.Equal(new[] { 2, 4, 6 }, new[] { 0, randomCount, 2 * randomCount }.Select(i => random[i].kills));
        Assert.Equal(new[] { "Warrior", "Champion", "Legend" }, new[] { 0, randomCount, 2 * randomCount }.Select(i => random[i].text_title_in_card));
        // Each award, 500, 1000 and 1500, appears exactly randomCount times, once per entry in its
        // block.
        Assert.All(new[] { 500, 1000, 1500 }, award => Assert.Equal(randomCount, random.Count(m => m.count_award_mission_completed == award)));
    }

    [Fact] // 20
    public void FilterNicknamesAppendsTheNamesThatPassTheChecks()
    {
        Engine.Reset();
        // The process id keeps parallel runs from sharing the file, and the file starts with "Old"
        // to show that names are appended rather than overwritten.
        string path = Path.Combine(Path.GetTempPath(), "jobtests-nicknames-" + Environment.ProcessId + ".txt");
        File.WriteAllText(path, "Old\n");
        var filter = Tool<FilterNicknames>(f =>
        {
            f.targetTextAsset = new TextAsset("Bob\nStupidKing\nMario\nAlice\nsexy\n5exy\nBob.com\nAlice\n");
            f.filterTextAsset = new TextAsset(Data("BadWords.txt"));
            f.path = path;
        });
        filter.FilterTextAsset();
        // Of the eight input lines only Bob, Mario and the first Alice pass: the repeated Alice,
        // Bob.com and the other names fail the checks.
        Assert.Equal("Old\nBob\nMario\nAlice\n", File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact] // 21
    public void FpsDisplayLabelAndDataUsageTextShowMsAndFps()
    {
        Engine.Reset();
        Text text = new GameObject("fps").AddComponent<Text>();
        new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
        Tool<GetDataUsage>(g => g.fpsText = text);
        Engine.Run(2);
        // 20.0 ms is 1000 / 50: FPSDisplay draws this string through GUI, and GetDataUsage writes
        // the same string into the Text.
        Assert.Equal("20.0 ms (50 fps)", GUI.lastLabel);
        Assert.Equal("20.0 ms (50 fps)", text.text);
    }

    [Fact] // 22
    public void BorderBoxIsLaidOutForItsRadiusAndBorderShrinksStepByStepToTheMinimum()
    {
        Engine.Reset();
        var config = ScriptableObject.CreateInstance<RiderScriptableObject>();
        config.initialRadius_Border = 50;
        config.minRadius_Border = 25;
        config.amountReduce_Border = 10;
        config.timeDelay_Border = 1;
        Func<string, Transform> part = name => new GameObject(name).transform;
        var box = Tool<BorderBoxManager>(b =>
        {
            b.config = config;
            // Reflection gives every public Transform field of BorderBoxManager its own named
            // object, so no field is left null.
            foreach (var f in typeof(BorderBoxManager).GetFields().Where(f => f.FieldType == typeof(Transform))) f.SetValue(b, part(f.Name));
            foreach (Transform strip in new[] { b.borderLeftTransform, b.borderRightTransform, b.borderUpTransform, b.borderDownTransform })
            {
                // The inner strips are 4 thick and the outer left strip 20 thick before layout
                // runs.
                strip.localScale = new Vector3(4, 1, 1);
                strip.gameObject.AddComponent<MeshRenderer>();
            }
            b.outBorderLeftTransform.localScale = new Vector3(20, 1, 1);
        });
        var border = Tool<BorderManager>(b => { b.config = config; b.borderTransform = part("border"); });
        Engine.Step();
        // Radius 50 puts the left strip at x -50 and the up strip at y 50, and the offsets of 2
        // equal half the strip thickness of 4. The length 100 is twice the radius, and the outer
        // left strip sits half of its 20 further out, at -60.
        Assert.Equal(new Vector3(-50, -2, 0), box.borderLeftTransform.position);
        Assert.Equal(new Vector3(4, 100, 1), box.borderLeftTransform.localScale);
        Assert.Equal(new Vector3(2, 50, 0), box.borderUpTransform.position);
        Assert.Equal(new Vector3(-60, 0, 0), box.outBorderLeftTransform.position);
        Assert.Equal(new Vector3(50, -50, 0), box.cornerRDTransform.position);
        // The border scale is 100 times the radius: 5000 at 50 and 2500 at 25.
        Assert.Equal(5000f, border.borderTransform.localScale.x, 2);

        // The first cut of 10 lands on the next step (50 to 40) and another after one more delay
        // (30). Because 30 minus 10 is below the minimum of 25, the radius then stays at 25.
        border.StartToReduceBorder();
        Engine.Step();
        Assert.Equal(40, border.Radius);
        Engine.Run(1);
        Assert.Equal(30, border.Radius);
        Engine.Run(3);
        Assert.Equal(25, border.Radius);
        Assert.Equal(2500f, border.borderTransform.localScale.x, 2);
    }
}
