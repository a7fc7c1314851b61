// The start (host): the settings from src/Resources, the prefabs and the one scene, wired the way the engine's editor would have saved them (blank placeholder art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>The scene: Always (the always-on part) and one root per screen (START, GAME, SKINS, CONTROLS).</summary>
    public static GameObject SceneRoot;
    public static readonly Dictionary<string, GameObject> Screens = new Dictionary<string, GameObject>();

    public static RiderScriptableObject RiderData;
    public static SpritesScriptableObject SpritesData;
    public static MissionScriptableObject Missions, MissionsRandom;
    public static TextAsset NamesList, BadWordsList, MissionsText, MissionsRandomText;

    /// <summary>Sizes of the rider's equipment lists (SetCaseAddition reads weapon 12, garment and tattoo 8, four additions).</summary>
    public const int Weapons = 13, Garments = 9, Tattoos = 9, Additions = 4, Colours = 6;
    static readonly Color[] ItemColours = { Color.white, new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.95f), new Color(0.2f, 0.8f, 0.3f), new Color(0.95f, 0.8f, 0.1f), new Color(0.7f, 0.3f, 0.9f) };

    static GameObject riderPrefab, rubyFlyPrefab, radarPointPrefab, riderDeadPrefab, dailyRewardDialogPrefab;
    static readonly List<Component> built = new List<Component>();

    #region Settings
    static void LoadSettings(string dir)
    {
        Func<string, TextAsset> text = file => new TextAsset(File.ReadAllText(Path.Combine(dir, file))) { name = Path.GetFileNameWithoutExtension(file) };

        RiderData = ScriptableObject.CreateInstance<RiderScriptableObject>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(dir, "RiderData.json")), RiderData);
        RiderData.name = "RiderData";
        Resources.Register("RiderData", RiderData);

        SpritesData = ScriptableObject.CreateInstance<SpritesScriptableObject>();
        SpritesData.name = "SpritesData";
        SpritesData.PowerUpSprites = Sprites("PowerUp", 3);
        SpritesData.DiamondsAndCoinsSprites = Sprites("Coin", 2);
        SpritesData.FoodSprites = Sprites("Food", 5);
        SpritesData.BgElements = Sprites("Stone", 3);
        Resources.Register("SpritesData", SpritesData);

        NamesList = text("Names.txt");
        BadWordsList = text("BadWords.txt");
        MissionsText = text("Missions.txt");
        MissionsRandomText = text("Missions_Random.txt");
        Resources.Register("Names", NamesList);
        Resources.Register("BadWords", BadWordsList);

        // The mission lists are made as the editor makes them: the tools parse the text files
        // (their log goes to the editor's console, not the game's).
        Missions = NewMissions("Missions");
        MissionsRandom = NewMissions("Missions_Random");
        var tool = new GameObject("ParseTools");
        Engine.MakeAsset(tool);
        var parse = tool.AddComponent<ParseLevels>();
        parse.targetTextAsset = MissionsText;
        parse.targetSaveToMissionScriptableObject = Missions;
        var parseRandom = tool.AddComponent<ParseLevels_Random>();
        parseRandom.targetTextAsset = MissionsRandomText;
        parseRandom.targetSaveToMissionScriptableObject = MissionsRandom;
        TextWriter console = Console.Out;
        Console.SetOut(TextWriter.Null);
        try
        {
            parse.FilterTextAsset(null, () => { }, null);
            parseRandom.FilterTextAsset(null, () => { }, null);
        }
        finally { Console.SetOut(console); }
        UnityEngine.Object.DestroyImmediate(tool);
        Resources.Register("Missions", Missions);
        Resources.Register("Missions_Random", MissionsRandom);
    }

    static MissionScriptableObject NewMissions(string name)
    {
        var missions = ScriptableObject.CreateInstance<MissionScriptableObject>();
        missions.name = name;
        missions.listMissionProfile = new List<MissionProfile>();
        return missions;
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Blank(name + i)).ToArray();
    }

    static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
    #endregion

    #region Prefabs
    static GameObject Asset(string name, string tag = null)
    {
        var go = new GameObject(name);
        Engine.MakeAsset(go);
        if (tag != null) go.tag = tag;
        return go;
    }

    static void BuildPrefabs()
    {
        built.Clear();

        // Rider: Head (its trail, body, equipment) and NameText; the factory adds the scripts.
        riderPrefab = Asset("Rider");
        GameObject head = Child(riderPrefab, "Head");
        head.tag = "Head";
        head.AddComponent<TrailRenderer>();
        Child(head, "Body").AddComponent<SpriteRenderer>();
        BuildEquipment(head, true);
        GameObject nameText = Child(riderPrefab, "NameText");
        nameText.AddComponent<TextMesh>();
        nameText.AddComponent<MeshRenderer>();
        Resources.Register("Rider", riderPrefab);

        // Food, power-ups and stones: a sprite; the factories add the colliders and scripts.
        foreach (string name in new[] { "Food", "PowerUp", "BgElement" })
        {
            GameObject prefab = Asset(name, name == "BgElement" ? null : name);
            prefab.AddComponent<SpriteRenderer>();
            Resources.Register(name, prefab);
        }

        riderDeadPrefab = Asset("RiderDead");
        riderDeadPrefab.AddComponent<SpriteRenderer>();

        rubyFlyPrefab = Asset("RubyFly");
        rubyFlyPrefab.AddComponent<RectTransform>();
        rubyFlyPrefab.AddComponent<Image>();
        rubyFlyPrefab.AddComponent<RubyFly>();

        radarPointPrefab = Asset("RadarPoint");
        radarPointPrefab.AddComponent<RectTransform>();
        radarPointPrefab.AddComponent<Image>();

        // The daily reward dialog: seven cells (each with its four state pictures) and the prices.
        dailyRewardDialogPrefab = Asset("DailyRewardDialog");
        var dialog = dailyRewardDialogPrefab.AddComponent<DailyRewardDialog>();
        dialog.rubyFly = rubyFlyPrefab;
        dialog.Prices = new[] { 100, 200, 300, 400, 500, 700, 1000 };
        Fill(dialog, "cellDailyRewardList=7");
        Label(dialog.claimButton, "CLAIM");
        foreach (CellDailyReward cell in dialog.cellDailyRewardList)
        {
            Fill(cell, "stateDailyRewardCellGameObjectList=4");
            var states = (CellDailyReward.StateDailyRewardCell[])Enum.GetValues(typeof(CellDailyReward.StateDailyRewardCell));
            for (int i = 0; i < states.Length; i++)
            {
                var state = cell.stateDailyRewardCellGameObjectList[i];
                state.stateDailyRewardCell = states[i];
                state.gameObject.name = states[i].ToString();
                Label(state.gameObject, states[i].ToString());
            }
        }
    }

    /// <summary>
    /// The character's equipment under a head: the pikes (each with its tip, shaft and grip; the
    /// rider's tips are the "Pike" triggers), garments, tattoos, additions and colours.
    /// </summary>
    static Equipment BuildEquipment(GameObject head, bool colliders)
    {
        var equipment = head.AddComponent<Equipment>();
        equipment.pikesList = new List<Transform>();
        for (int i = 0; i < Weapons; i++)
        {
            // The pike points ahead of the head: its local -y (where the tip moves as it grows)
            // is the head's up.
            GameObject item = Child(head, "Pike" + i);
            item.transform.localPosition = new Vector3(0, 3, 0);
            item.transform.localRotation = Quaternion.Euler(0, 0, 180);
            item.transform.localScale = new Vector3(3, 3, 3);
            GameObject tip = Part(item, "pike1"), shaft = Part(item, "pike2"), grip = Part(item, "pike3");
            if (colliders)
            {
                tip.tag = "Pike";
                var box = tip.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                box.size = Vector2.one;
            }
            var pike = item.AddComponent<Pike>();
            pike.pike1 = tip.transform;
            pike.pike2 = shaft.transform;
            pike.pike3 = grip.transform;
            pike.weaponIndex = i;
            equipment.pikesList.Add(item.transform);
        }
        equipment.garmentsList = Parts(head, "Garment", Garments);
        equipment.tattosList = Parts(head, "Tattoo", Tattoos);
        equipment.additionsList = Parts(head, "Addition", Additions);
        equipment.coloursList = Enumerable.Range(0, Colours).Select(i => new ColourSprites
            { head = Part(head, "ColourHead" + i).transform, hand = Part(head, "ColourHand" + i).transform }).ToList();
        return equipment;
    }

    static GameObject Part(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static List<Transform> Parts(GameObject parent, string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Part(parent, name + i).transform).ToList();
    }
    #endregion
}
