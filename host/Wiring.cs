// The start (host): the scene's objects and the generic wiring of their fields (fresh children named like the fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class GameHost
{
    #region Scene
    /// <summary>
    /// Builds the whole scene in a fixed order. The screens must exist before BuildAlways, whose
    /// AllGameSceneManager preset reads them from Screens. After that, every screen's fields are
    /// wired by Fill, which resolves a game-script field to the first matching component already in
    /// built. So the order of the Build calls decides which instance such a field gets.
    /// </summary>
    static void BuildScene()
    {
        SceneRoot = new GameObject("Scene");
        // The root stays inactive while every field is still being wired; Build activates it only
        // after BuildScene returns.
        SceneRoot.SetActive(false);
        GameObject always = Child(SceneRoot, "Always");
        // Screens is static, so it is emptied first; each Build then refers only to the screens it
        // has just created.
        Screens.Clear();
        foreach (string screen in new[] { "START", "GAME", "SKINS", "CONTROLS" }) Screens[screen] = Child(SceneRoot, screen);
        BuildAlways(always);
        BuildStart(Screens["START"]);
        BuildGame(Screens["GAME"]);
        BuildSkins(Screens["SKINS"]);
        BuildControls(Screens["CONTROLS"]);
        // START is left as the only active screen. Active<T>() and FindComponent prefer active
        // objects, so until a screen switch the GAME joystick and sprint button are not found, and
        // Drag and Sprint fall back to the named axes and button.
        foreach (string screen in new[] { "GAME", "SKINS", "CONTROLS" }) Screens[screen].SetActive(false);
    }

    /// <summary>Scene switching, ads, missions, dialogs, pop-ups, toasts, quit, rate, debug, currency fly, camera, time, player data.</summary>
    static void BuildAlways(GameObject always)
    {
        // Each Add puts its component on its own child named like the type and records it in
        // built. Later fields of these script types then resolve to these instances.
        Add<PlayerInfo>(always);
        Add<PlayerDataManager>(always);
        Add<GoogleGameServices.GSControler>(always);
        Add<IapManager>(always);
        Add<AdsManager>(always);
        Add<DelayManager>(always);
        Add<RateManager>(always);
        // Its own copy of the names: it unloads the asset once read.
        Add<DateBaseNamesManager>(always, n => n.ft = new TextAsset(NamesList.text) { name = NamesList.name });
        // The four screen fields are preset here because a GameObject field left unset would be
        // filled with a fresh empty child named like the field.
        Add<AllGameSceneManager>(always, m =>
        {
            m.startSceneGO = Screens["START"];
            m.gameSceneGO = Screens["GAME"];
            m.skinsSceneGO = Screens["SKINS"];
            m.controlsSceneGO = Screens["CONTROLS"];
        });
        // The game's controller gets the mission lists that LoadSettings parsed from the text
        // files.
        Add<MissionController>(always, m => { m.config = Missions; m.config_Random = MissionsRandom; });
        // A field set in a preset is skipped by FillField, which returns early on any value that
        // is already set.
        Add<DialogController>(always, d => d.dailyRewardDialogPrefab = dailyRewardDialogPrefab);
        Add<DailyRewardController>(always);
        Add<TimeProvider>(always);

        GameObject camera = Child(always, "Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -20);
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5;
        // The camera is made with AddComponent rather than AddTo, so CameraManager is added to
        // built by hand. Make never creates a Camera for a field.
        built.Add(camera.AddComponent<CameraManager>());

        // Pop-ups and panels over the screens.
        var store = Add<UiStore>(always, null, "ShopItemRestore<scrollRect");
        store.gameObject.SetActive(false);
        Label(store.itemNoAds.gameObject, "No ads");
        // storePopUpGO points at the store's own object, so opening the pop-up activates the whole
        // UiStore.
        Add<AllGamePopUpManager>(always, p => p.storePopUpGO = store.gameObject);

        // "rubyBalanceTr!" keeps Fill from making a child for that field. The field is pointed
        // below at the home money object's transform.
        var gems = Add<UiFlyingGemPanel>(always, p => p.rubyFlyPrefab = rubyFlyPrefab, "rubyBalanceTr!");
        // Both money displays get the same content: a ruby image and a Balance text driven by
        // CurrencyBallance.
        foreach (GameObject money in new[] { gems.MoneyGOHome, gems.MoneyGOSkins })
        {
            UiChild(money, "Ruby").AddComponent<Image>();
            GameObject balance = UiChild(money, "Balance");
            balance.AddComponent<Text>();
            balance.AddComponent<CurrencyBallance>();
        }
        gems.MoneyGOHome.tag = "RubyBalance";
        gems.rubyBalanceTr = gems.MoneyGOHome.transform;
        Child(gems.gameObject, "RubyFlyContainer").tag = "RubyFlyContainer";

        // The toast gets an Animator, and its filled messageTransform child gets the Text the
        // message is written into.
        var toast = Add<UiToastMissionComplete>(always);
        toast.gameObject.AddComponent<Animator>();
        toast.messageTransform.gameObject.AddComponent<Text>();

        var quitPanel = Add<UiQuitPanel>(always, null, "targetPanelBgImage<targetPanel");
        Label(quitPanel.targetPanel, "Quit?");

        // The placement chains resolve recursively. For subPanel1, targetPanel is placed first,
        // then subPanel1 under it, then the slider, the button and the five listStartGO entries
        // under subPanel1.
        var rate = Add<UiRatePanel>(always, null,
            "subPanel1<targetPanel subPanel2<targetPanel starsSlider<subPanel1 rateButtonGO<subPanel1 listStartGO<subPanel1 listStartGO=5");
        // The listener is added before the value is set, so setting the first value already runs
        // OnValueChangedStarsSlider.
        rate.starsSlider.onValueChanged.AddListener(v => rate.OnValueChangedStarsSlider());
        rate.starsSlider.value = 1; // five stars lit, as RATE counts them
        Label(rate.subPanel1, "Rate us");
        Label(rate.subPanel2, "Thank you!");
        Label(rate.rateButtonGO, "RATE");
        for (int i = 0; i < rate.listStartGO.Length; i++) Label(rate.listStartGO[i], "*");

        var tutorial = Add<UiTutorialPanel>(always, null, "closeButton<targetPanel modeTutorialPanelsArray<targetPanel modeTutorialPanelsArray=3");
        // The mode values start at 1, so i = 0 labels the panel of GameMode value 1.
        for (int i = 0; i < 3; i++) Label(tutorial.modeTutorialPanelsArray[i], (GameMode)(i + 1) + " tutorial");

        var debug = Add<UiDebugPanel>(always, null, "debugText<targetPanel");
        Label(debug.debugPanelGeneralGO, "DEBUG");
        debug.targetPanel.SetActive(false);
        debug.lockPanel.SetActive(false);
        Add<FPSDisplay>(always);
        Add<GetDataUsage>(always);

        // The editor's tools, as they stand in the scene.
        GameObject tools = Child(always, "Tools");
        // The scene's tools get fresh, empty mission lists. Running them from the scene therefore
        // leaves the Missions and MissionsRandom used by the game as loaded.
        Add<ParseLevels>(tools, p => { p.targetTextAsset = MissionsText; p.targetSaveToMissionScriptableObject = NewMissions("Missions (tool)"); });
        Add<ParseLevels_Random>(tools, p => { p.targetTextAsset = MissionsRandomText; p.targetSaveToMissionScriptableObject = NewMissions("Missions_Random (tool)"); });
        Add<FilterNicknames>(tools, f => { f.targetTextAsset = NamesList; f.filterTextAsset = BadWordsList; f.path = "nicknames.txt"; });
    }

    /// <summary>The home screen: nickname, board, modes, missions.</summary>
    static void BuildStart(GameObject start)
    {
        // This creates three mode panels, plus a lock panel and an animator placed under BoardGO.
        var home = Add<UiHome>(start, null, "modeModPanelsArray=3 LockPanelUnderBoard<BoardGO BoardAnimator<BoardGO");
        // The Set command types into NicknameInputField and invokes onEndEdit, and this listener
        // passes that on to UiHome.OnEndEdit.
        home.NicknameInputField.onEndEdit.AddListener(text => home.OnEndEdit());
        home.StartBiggerButtonGO.AddComponent<Animator>();
        home.LockPanelUnderBoard.SetActive(false);
        Label(home.StartBiggerButtonGO, "START BIGGER");
        for (int i = 0; i < 3; i++)
        {
            Label(home.modeModPanelsArray[i], ((GameMode)(i + 1)).ToString());
            // Only the first mode's panel starts visible.
            home.modeModPanelsArray[i].SetActive(i == 0);
        }

        // The counters sit under the King and Team panels, which sit under UnlockModsPanelGO. The
        // whole chain is placed through FillObject's recursive lookup.
        var modes = Add<GameModeController>(start, null,
            "UnlockModsPanelGO_King<UnlockModsPanelGO UnlockModsPanelGO_Team<UnlockModsPanelGO TextCounter1_King<UnlockModsPanelGO_King " +
            "TextCounter2_King<UnlockModsPanelGO_King TextCounter1_Team<UnlockModsPanelGO_Team");
        foreach (GameObject button in new[] { modes.kingModeButtonGO, modes.teamModeButtonGO }) Label(Child(button, "Lock"), "LOCKED");
        Label(modes.UnlockModsPanelGO_King, "KING: play 50 classic rounds or kill 50 in one round");
        Label(modes.UnlockModsPanelGO_Team, "TEAM: win 20 king rounds");
        // The unlock explanation starts hidden; only the LOCKED captions on the two mode buttons
        // show.
        modes.UnlockModsPanelGO.SetActive(false);

        // CardPanel entries are [Serializable] classes. Each of the three entries gets its own
        // child under targetPanel, and its first GameObject field is that child itself.
        var missions = Add<UiMissionPanel>(start, null,
            "cardPanelsArray=3 cardPanelsArray<targetPanel TotalAwardCountText<targetPanel CountDownText<targetPanel TitleText<targetPanel");
        foreach (UiMissionPanel.CardPanel card in missions.cardPanelsArray) Label(card.CheckmarkImageGO, "DONE");
        Add<UIMissionButtonAnimation>(start);
    }

    /// <summary>The round: its managers, the field's border, the joystick and the HUD, the game-over screens.</summary>
    static void BuildGame(GameObject game)
    {
        Add<CounterManager>(game);
        Add<PlayerManager>(game);
        Add<BotManager>(game);
        Add<FoodManager>(game);
        Add<PowerUpManager>(game);
        Add<BgElementsManager>(game);
        Add<TempElementsManager>(game, t => t.riderDeadPrefab = riderDeadPrefab);
        var box = Add<BorderBoxManager>(game);
        foreach (Transform strip in new[] { box.borderLeftTransform, box.borderRightTransform, box.borderUpTransform, box.borderDownTransform })
            strip.gameObject.AddComponent<MeshRenderer>();
        Add<BorderManager>(game);

        // The sprint button is renamed so it can be told apart in Show's hierarchy paths. Sprint
        // finds it as the first active SimpleButton.
        var sprint = Add<SimpleButton>(game, null);
        sprint.gameObject.name = "SprintButton";
        // Drag presses at this joystick's Stick position and drags by MovementRange × 10 in the
        // given direction.
        var joystick = Add<SimpleJoystick2>(game, null, "arrow<arrowPivod");
        joystick.arrow.gameObject.AddComponent<Image>();
        // The clip is attached to the arrow, which the joystick and the king arrow play by name.
        AddFadeArrow(joystick.arrow.gameObject);
        Add<UiSystem>(game);
        Add<UiSprint>(game);
        Add<UiTop5>(game, null, "NamePlayerList=5 ScorePlayerList=5 NamePlayerMe<PlayerMePanel ScorePlayerMe<PlayerMePanel");
        Add<UiTopKingAndTeam>(game, null, "CounterKingText<TopKingPanel CounterTeamLeftText<TopTeamPanel CounterTeamRightText<TopTeamPanel");
        var arrow = Add<UiArrowKing>(game, null, "arrow<arrowPivod arrowImage<arrow anim<arrow");
        AddFadeArrow(arrow.anim.gameObject);
        Add<UiRadar>(game, r => r.prefabSnakePoint = radarPointPrefab);

        // Each result field is placed under its named panel. For example, BonusResult goes under
        // PanelBonusGO, which itself goes under panel.
        var over = Add<UiGameOver>(game, null,
            "ScoreResult<panel TimeResult<panel KillsResult<panel TotalResult<panel Time<panel Kills<panel PanelBonusGO<panel " +
            "BonusResult<PanelBonusGO PanelBonusPanelVictorySmallGO<PanelBonusGO PanelBonusPanelDefeatSmallGO<PanelBonusGO " +
            "EnemyKilledYouText<panel0 VictoryPanelGO<panel1 DefeatPanelGO<panel1 NameBestRider<CharacterPanelGO " +
            "ScoreResultBestRider<CharacterPanelGO equipmentBestRider<CharacterPanelGO");
        // Each of the three result panels gets a CanvasGroup.
        foreach (RectTransform panel in new[] { over.panel, over.panel0, over.panel1 }) panel.gameObject.AddComponent<CanvasGroup>();
        Label(over.VictoryPanelGO, "VICTORY");
        Label(over.DefeatPanelGO, "DEFEAT");
        Label(over.PanelBonusPanelVictorySmallGO, "Victory bonus");
        Label(over.PanelBonusPanelDefeatSmallGO, "Place bonus");
    }

    /// <summary>The skins screen: the four tabs of items, the character, the buy offer.</summary>
    static void BuildSkins(GameObject skins)
    {
        // Each ScrollRect sits under its view object, and AddTo gives each one its two scrollbars.
        var ui = Add<UiSkin>(skins, null,
            "WeaponScrollRect<WeaponScrollView GarmentScrollRect<GarmentScrollView TattooScrollRect<TattooScrollView ColorScrollRect<ColorScrollView");
        AddItems(ui.WeaponScrollRect, ItemObjectType.WEAPON, "Weapon", Weapons, 500);
        AddItems(ui.GarmentScrollRect, ItemObjectType.GARMENT, "Garment", Garments, 400);
        AddItems(ui.TattooScrollRect, ItemObjectType.TATTO, "Tattoo", Tattoos, 300);
        AddItems(ui.ColorScrollRect, ItemObjectType.COLOUR, "Colour", Colours, 200);

        var equipmentUi = Add<EquipmentUi>(skins, null, "buyPriceText<buyButtonGO");
        Label(equipmentUi.buyButtonGO, "BUY");
        // "^" places lockPanel beside the UiBuyPanel object, under SKINS, instead of under it.
        // Hiding the buy panel therefore does not hide the lock panel, so it is hidden on its own.
        var buy = Add<UiBuyPanel>(skins, null, "lockPanel<^");
        Label(buy.gameObject, "Buy this item?");
        buy.gameObject.SetActive(false);
        buy.lockPanel.SetActive(false);
        // Both panels are placed beside the component's object and start hidden.
        var toStore = Add<UiGoToStorePanel>(skins, null, "lockPanel<^ targetPanel<^");
        Label(toStore.targetPanel, "Not enough gems. Go to the store?");
        toStore.targetPanel.SetActive(false);
        toStore.lockPanel.SetActive(false);
    }

    /// <summary>
    /// One tab's items: index 0 free, the others priced by index; the last weapon is the daily
    /// reward's special item. A colour item's Image has its colour.
    /// </summary>
    static void AddItems(ScrollRect list, ItemObjectType type, string name, int count, int price)
    {
        // One ItemObject is created per index. For weapons, with price 500 and count 13, the
        // prices run 0, 500, … up to 6000 for index 12.
        for (int i = 0; i < count; i++)
        {
            GameObject go = UiChild(list.gameObject, name + i);
            // The index wraps around the palette. With six colours and six colour items, each item
            // gets its own colour.
            go.AddComponent<Image>().color = type == ItemObjectType.COLOUR ? ItemColours[i % ItemColours.Length] : Color.white;
            var item = go.AddComponent<ItemObject>();
            item.type = type;
            item.index = i;
            item.price = i * price;
            item.nameItem = name + " " + i;
            // Only the weapon at index count − 1 (12) is marked special.
            item.isSpecialItem = type == ItemObjectType.WEAPON && i == count - 1;
            // Items are recorded in built, so a non-entry ItemObject field elsewhere resolves to
            // the first of them.
            built.Add(item);
        }
    }

    /// <summary>The control schemes: three toggles of one group, each change handed to OnValueChanged.</summary>
    static void BuildControls(GameObject controls)
    {
        var ui = Add<UiControlSettings>(controls, null, "joystickToggle<joystickRt touchJoystickToggle<touchJoystickRt arrowToggle<arrowRt");
        // All three toggles join one group on the CONTROLS root. The listener ignores the new
        // state and calls OnValueChanged with no argument.
        var group = controls.AddComponent<ToggleGroup>();
        string[] labels = { "Joystick", "Touch joystick", "Arrow" };
        Toggle[] toggles = { ui.joystickToggle, ui.touchJoystickToggle, ui.arrowToggle };
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].group = group;
            toggles[i].onValueChanged.AddListener(on => ui.OnValueChanged());
            Label(toggles[i].gameObject, labels[i]);
        }
    }

    /// <summary>The arrow's fade clip that the joystick and the king arrow play by name.</summary>
    static void AddFadeArrow(GameObject go)
    {
        // An Animation already on the object is reused; otherwise a new one is added.
        var animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "FadeArrow", length = 0.6f };
    }
    #endregion

    #region Wiring
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the new child keeps its default local position, rotation
        // and scale under the parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject UiChild(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>A static text of the scene (a caption), under the object it names.</summary>
    static void Label(GameObject go, string text)
    {
        UiChild(go, "Label").AddComponent<Text>().text = text;
    }

    /// <summary>
    /// A component on its own child object (named like the type): preset sets what the generic
    /// wiring cannot know, then Fill wires the rest.
    /// </summary>
    static T Add<T>(GameObject parent, Action<T> preset = null, string spec = "") where T : Component
    {
        // UI types get a RectTransform object, other types a plain child. Either way the object is
        // named like the type, which FindComponent's "Name/Type" form can match.
        GameObject go = IsUi(typeof(T)) ? UiChild(parent, typeof(T).Name) : Child(parent, typeof(T).Name);
        var c = (T)AddTo(go, typeof(T));
        // The preset runs before Fill, so the fields it sets count as already set and are kept.
        if (preset != null) preset(c);
        return Fill(c, spec);
    }

    static Component AddTo(GameObject go, Type t)
    {
        // Every component made here goes into built, which Make searches to reuse existing
        // scripts.
        Component c = go.AddComponent(t);
        built.Add(c);
        if (c is ScrollRect)
        {
            ((ScrollRect)c).horizontalScrollbar = (Scrollbar)AddTo(UiChild(go, "horizontalScrollbar"), typeof(Scrollbar));
            ((ScrollRect)c).verticalScrollbar = (Scrollbar)AddTo(UiChild(go, "verticalScrollbar"), typeof(Scrollbar));
        }
        // An InputField gets a Text child as its textComponent.
        if (c is InputField) ((InputField)c).textComponent = (Text)AddTo(UiChild(go, "Text"), typeof(Text));
        return c;
    }

    static bool IsUi(Type t) { return typeof(UIBehaviour).IsAssignableFrom(t) || t == typeof(RectTransform); }

    /// <summary>A script of the game or of a package (not the engine's own components).</summary>
    static bool IsScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && !typeof(UIBehaviour).IsAssignableFrom(t); }

    /// <summary>
    /// Fills the component's unset public (and [SerializeField]) fields: a GameObject, Transform,
    /// RectTransform or UI component gets a fresh child named like the field; a script of the
    /// game is the scene's one if there is one, else a new child wired the same way; settings
    /// are the loaded ones. spec: "field=N" gives an array or list N entries (of [Serializable]
    /// classes too, whose first GameObject is the entry's own object); "field&lt;other" puts the
    /// field's object under other's ("^": beside the component's object); "field!" leaves it.
    /// </summary>
    static T Fill<T>(T c, string spec = "") where T : Component
    {
        FillObject(c, c.gameObject, spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        return c;
    }

    static void FillObject(object target, GameObject owner, string[] spec)
    {
        // This returns the rest of the first spec entry that begins with the field name and the
        // operator. For example, for listStartGO and "=", the entry "listStartGO=5" yields "5";
        // with no such entry it returns null.
        Func<string, string, string> rule = (field, op) => spec.Where(s => s.StartsWith(field + op)).Select(s => s.Substring(field.Length + op.Length)).FirstOrDefault();
        var fields = SceneFields(target.GetType()).ToList();
        // Only [Serializable] entries have a self field: their first GameObject field, which is
        // set to the entry's own object.
        string self = target is Component ? null : fields.Where(f => f.FieldType == typeof(GameObject)).Select(f => f.Name).FirstOrDefault();
        var placed = new Dictionary<string, GameObject>();
        Func<FieldInfo, GameObject> place = null;
        place = f =>
        {
            GameObject at;
            if (placed.TryGetValue(f.Name, out at)) return at;
            // The field is marked before recursing into its parent field. A placement chain that
            // leads back to it then gets the owner instead of recursing again.
            placed[f.Name] = owner;
            GameObject parent = owner;
            string under = rule(f.Name, "<");
            if (under == "^") parent = owner.transform.parent.gameObject;
            else if (under != null) parent = place(fields.First(x => x.Name == under)) ?? owner;
            // The spec array must contain exactly "name!". The field is then remembered as null
            // and left unset.
            if (spec.Contains(f.Name + "!")) return placed[f.Name] = null;
            at = f.Name == self ? owner : FillField(target, f, parent, rule(f.Name, "="));
            if (f.Name == self) f.SetValue(target, owner);
            return placed[f.Name] = at;
        };
        // Fields are placed in declaration order, but the memo ensures each one is filled only
        // once, even when it has already been placed as another field's parent.
        foreach (FieldInfo f in fields) place(f);
    }

    static IEnumerable<FieldInfo> SceneFields(Type type)
    {
        // A field is wired if it is public or marked [SerializeField], and it is not readonly,
        // [NonSerialized] or [HideInInspector].
        return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && !f.IsDefined(typeof(HideInInspector), true));
    }

    /// <summary>Fills one field if it is unset; returns the object its value lives on (for children placed under it).</summary>
    static GameObject FillField(object target, FieldInfo f, GameObject parent, string count)
    {
        object value = f.GetValue(target);
        Type t = f.FieldType;
        bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        if (t.IsArray || isList)
        {
            // A collection that already has entries is kept. Collections return null, so nothing
            // can be placed under them.
            if (value != null && ((IList)value).Count > 0) return null;
            Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            // Without an "=N" rule, the collection is set to an empty one with zero entries.
            int n = count == null ? 0 : int.Parse(count);
            IList items = t.IsArray ? (IList)Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < n; i++)
            {
                // Entries are made with entry = true. Each entry therefore gets its own new script
                // rather than the shared one from built.
                object item = Make(element, f.Name + i, parent, true);
                if (t.IsArray) items[i] = item; else items.Add(item);
            }
            f.SetValue(target, items);
            return null;
        }
        // UnityEngine.Object's overloaded == treats a destroyed object as null, so such a field is
        // filled again.
        if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null) return On(value);
        object made = Make(t, f.Name, parent, false);
        if (made != null) f.SetValue(target, made);
        return On(made);
    }

    static GameObject On(object value)
    {
        if (value is GameObject) return (GameObject)value;
        if (value is Component) return ((Component)value).gameObject;
        return null;
    }

    static object Make(Type t, string name, GameObject parent, bool entry)
    {
        if (t == typeof(GameObject)) return Child(parent, name);
        if (t == typeof(Transform)) return Child(parent, name).transform;
        if (t == typeof(RectTransform)) return UiChild(parent, name).transform;
        if (t == typeof(Sprite)) return Blank(name);
        // Settings fields share the single loaded instances rather than getting copies.
        if (t == typeof(RiderScriptableObject)) return RiderData;
        if (t == typeof(SpritesScriptableObject)) return SpritesData;
        // An Equipment made for a field has no Pike triggers; only the rider's own equipment gets
        // colliders.
        if (t == typeof(Equipment)) return BuildEquipment(Child(parent, name), false);
        // Rider and Camera fields are never created and stay null.
        if (t == typeof(Rider) || t == typeof(Camera)) return null;
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (t.IsAbstract) return null;
            if (IsScript(t) && !entry)
            {
                // A non-entry script field reuses the first recorded component of its type. The
                // null check skips components that have been destroyed.
                Component existing = built.FirstOrDefault(c => t.IsInstanceOfType(c) && c != null);
                if (existing != null) return existing;
            }
            Component component = AddTo(IsUi(t) ? UiChild(parent, name) : Child(parent, name), t);
            // Only game scripts are wired recursively. Scripts from other assemblies, such as the
            // CnControls ones, keep their own defaults.
            if (IsScript(t) && t.Assembly == typeof(Rider).Assembly) Fill(component);
            return component;
        }
        // A plain class is created only as a collection entry, and only if it is a [Serializable]
        // game class.
        if (entry && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Rider).Assembly)
        {
            object item = Activator.CreateInstance(t);
            FillObject(item, Child(parent, name), new string[0]);
            return item;
        }
        return null;
    }
    #endregion
}
