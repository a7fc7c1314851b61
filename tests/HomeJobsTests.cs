// Job tests of the home screen and the always-on panels, through GameHost's typed commands.
using System;
using System.Linq;
using CnControls;
using UnityEngine;
using Xunit;
using Scene = AllGameSceneManager.NameScene;

/// <summary>
/// Each test begins with Jobs.Launch on a save file named for it, which deletes any earlier file of
/// that name, so its saved progress starts empty. The tests run one at a time because
/// parallelization is disabled for the assembly, and they share the game's static singletons and
/// Prefs.
/// </summary>
public class HomeJobsTests
{
    /// <summary>
    /// Inside this class the name Screen means this property, the current scene of the scene
    /// manager, and hides UnityEngine.Screen.
    /// </summary>
    static Scene Screen { get { return AllGameSceneManager.Instance.currentNameScene; } }

    [Fact] // 1
    public void LaunchShowsBoardBalanceModeMissionsAndOffersDailyRewardOnNewDay()
    {
        // A fresh save starts with weapon index 0 and garment index -1 and offers the daily reward
        // at once.
        string save = Jobs.Launch("launch");
        SkinStateData skin = PlayerInfo.Instance.GetSkinsStates();
        Assert.Equal(0, skin.skinItemsSelected.weaponIndex);
        Assert.Equal(-1, skin.skinItemsSelected.garmentIndex);
        Assert.NotNull(Jobs.Find<DailyRewardDialog>());
        // The expected text holds a backslash followed by n, not a line break, so it must match
        // the show output character for character.
        Assert.Contains("START/UiMissionPanel/CloudText: NEW\\nMISSIONS!", Jobs.Run("wait 2.5", "show"));

        // These values are set in the running game and then read back after Relaunch on the same
        // save, so each of them has to be written to the save and loaded again at start.
        Prefs.playerNickname = "Ann";
        PlayerInfo.dataForHomeBoard = new PlayerInfo.DataForHomeBoard { lastScore = 40, bestScore = 120, lastTime = 9, bestTime = 31, lastKills = 2, bestKills = 5 };
        PlayerInfo.Instance.SetDataForHomeBoard();
        CurrencyController.SetBalance(750);
        Jobs.Relaunch(save);
        // A restart on the same day offers no reward. Moving the stored date back one day at 561
        // makes the next restart offer it again.
        Assert.Null(Jobs.Find<DailyRewardDialog>());
        string screen = Jobs.Run("show");
        foreach (string shown in new[] { "LastScore: 40", "BestScore: 120", "LastTime: 9", "BestTime: 31", "LastKills: 2", "BestKills: 5",
            "MoneyGOHome/Balance: 750", "modeModPanelsArray0/Label: CLASSIC" })
            Assert.Contains(shown, screen);
        Assert.Equal("Ann", UiHome.Instance.NicknameInputField.text);

        Prefs.dailyRewardLastDate = Convert.ToString(DateTime.UtcNow.AddDays(-1));
        Jobs.Relaunch(save);
        Assert.NotNull(Jobs.Find<DailyRewardDialog>());
    }

    [Fact] // 2
    public void NicknameIsSavedShownAfterRestartAndNamesThePlayerInRoundAndTop5()
    {
        string save = Jobs.Launch("nickname");
        // The nickname is typed through the set command rather than assigned in code, so it passes
        // through the field's own handling before the restart.
        Jobs.Run("set UiHome.NicknameInputField Zorro");
        Jobs.Relaunch(save);
        Assert.Equal("Zorro", UiHome.Instance.NicknameInputField.text);

        Rider player = Jobs.Play(GameMode.CLASSIC);
        Assert.Equal("Zorro", player.riderDataEntity.name);
        Assert.Equal("Zorro", player.NameTextTextMesh.text);
        UiTop5 top = UiTop5.Instance;
        // Append adds the player's own row to the top rows, so the check passes whether the player
        // is listed among the top five or only in that row. A row reads as the rank, two spaces
        // and the name, for example "3  Zorro".
        Assert.Contains(top.NamePlayerList.Append(top.NamePlayerMe).Select(t => t.text), s => s == player.riderDataEntity.rank + "  Zorro");
    }

    [Fact] // 3
    public void PagesClampLockedModeShowsCountersAndKingUnlocksAfterTheFiftiethClassicRound()
    {
        string save = Jobs.Launch("modes");
        // With three mode panels, two clicks reach the last page; the third shows that paging
        // stops there instead of wrapping. The three clicks on PreviousPage check the same at the
        // first page.
        Jobs.Run("click UiHome.NextPage", "click UiHome.NextPage", "click UiHome.NextPage");
        Assert.Equal(GameMode.TEAM, AllGameSceneManager.CurrentMode);
        Assert.Equal(new[] { false, false, true }, UiHome.Instance.modeModPanelsArray.Select(p => p.activeSelf));
        Jobs.Run("click UiHome.PreviousPage", "click UiHome.PreviousPage", "click UiHome.PreviousPage");
        Assert.Equal(GameMode.CLASSIC, AllGameSceneManager.CurrentMode);

        // One round short of the 50 classic rounds: the unlock panel shows the counter as (49/50)
        // and the king mode keeps its lock.
        Prefs.playedCountClassicMode = 49;
        Jobs.Run("click GameModeController.OnClickUnlockModeButton 1");
        GameModeController modes = GameModeController.Instance;
        Assert.True(modes.UnlockModsPanelGO_King.activeInHierarchy);
        Assert.Equal("(49/50)", modes.TextCounter1_King.text);
        Assert.True(modes.kingModeButtonGO.transform.Find("Lock").gameObject.activeSelf);

        // Ending one more classic round (death, the game-over wait, then OkClose) is expected to
        // reach the count and remove the lock from the king mode only. Relaunch then checks that
        // the unlock was saved.
        Jobs.Play(GameMode.CLASSIC);
        Jobs.KillPlayer();
        Jobs.Run("wait 2", "click UiGameOver.OkClose");
        Assert.False(modes.kingModeButtonGO.transform.Find("Lock").gameObject.activeSelf);
        Assert.True(GameModeController.Instance.teamModeButtonGO.transform.Find("Lock").gameObject.activeSelf);
        Jobs.Relaunch(save);
        Assert.False(GameModeController.Instance.kingModeButtonGO.transform.Find("Lock").gameObject.activeSelf);
    }

    [Fact] // 4
    public void FirstPlayInAModeOpensItsTutorialAndClosingItStartsTheRound()
    {
        Jobs.Launch("tutorial");
        // Jobs.Play is not used here because it marks the tutorial as seen. On a fresh save Play
        // opens the first mode's tutorial and stays on START.
        Jobs.Run("click UiHome.OnClickPlay");
        UiTutorialPanel tutorial = UiTutorialPanel.Instance;
        Assert.True(tutorial.targetPanel.activeSelf);
        Assert.True(tutorial.modeTutorialPanelsArray[0].activeSelf);
        Assert.Equal(Scene.START, Screen);

        // Closing the tutorial starts the round; the 0.1 s wait gives it time to spawn the rider.
        Jobs.Run("click UiTutorialPanel.OnClose", "wait 0.1");
        Assert.False(tutorial.targetPanel.activeSelf);
        Assert.Equal(Scene.GAME, Screen);
        Assert.NotNull(PlayerManager.Instance.singleRider);

        // The tutorial of the first mode now counts as seen, so Play goes straight to the game. On
        // the next page the second mode's tutorial opens instead.
        Jobs.Run("click UiGameOver.GoToStartScene", "click UiHome.OnClickPlay");
        Assert.False(tutorial.targetPanel.activeSelf);
        Assert.Equal(Scene.GAME, Screen);
        Jobs.Run("click UiGameOver.GoToStartScene", "click UiHome.NextPage", "click UiHome.OnClickPlay");
        Assert.Equal(new[] { false, true, false }, tutorial.modeTutorialPanelsArray.Select(p => p.activeSelf));
        Assert.Equal(Scene.START, Screen);
    }

    [Fact] // 14
    public void ChosenControlSchemeIsSavedUsedByTheRoundsJoystickAndSwitchedInGame()
    {
        Jobs.Launch("controls");
        Jobs.Run("click UiHome.OnClickControls");
        UiControlSettings settings = UiControlSettings.Instance;
        Assert.Equal(Scene.CONTROLS, Screen);
        Assert.True(settings.joystickToggle.isOn);
        // Switching on the arrow toggle and pressing OK stores scheme 2 and turns the joystick
        // toggle off.
        Jobs.Run("set UiControlSettings.arrowToggle true", "click UiControlSettings.OnClickOk");
        Assert.Equal(2, Prefs.controlerId);
        Assert.False(settings.joystickToggle.isOn);
        Assert.Equal(Scene.START, Screen);

        Rider player = Jobs.Play(GameMode.CLASSIC);
        SimpleJoystick2 joystick = UiSystem.Instance.joystick;
        Assert.True(joystick.isArrowJoystick);
        // The first press through a camera-rendered canvas moves the stick as a later one does.
        var press = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(300, 200), pressEventCamera = Camera.main };
        Vector2[] axes = new Vector2[2];
        // The same press is made twice, with a release after each, and the axes read during the
        // first and the second press must be equal.
        for (int i = 0; i < 2; i++)
        {
            joystick.OnPointerDown(press);
            axes[i] = new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
            joystick.OnPointerUp(press);
        }
        Assert.Equal(axes[0], axes[1]);
        // Dragging down for a second must give a negative vertical axis and turn the head until
        // its up vector has a y below -0.5, that is, within 60 degrees of straight down.
        Jobs.Run("drag 0 -1", "wait 1");
        Assert.True(CnInputManager.GetAxis("Vertical") < 0);
        Assert.True(player.Head.tr.up.y < -0.5f);

        Jobs.Run("release", "click UiSystem.ChangeControls");
        Assert.True(joystick.isSimpleJoystick);
        Assert.False(joystick.isArrowJoystick);
    }

    [Fact] // 15
    public void AfterEnoughPlayTheHomeOpensRatePanelStarsFollowSliderGoodRatingOpensStoreAndCloseIsForGood()
    {
        string save = Jobs.Launch("rate");
        // Lowering the threshold to 2 lets the 2.5 s wait inside one round exceed it, so the rate
        // panel opens on the way home after that round.
        Jobs.Run("set RateManager.timeToShow 2");
        Jobs.Play(GameMode.CLASSIC);
        Jobs.Run("wait 2.5");
        Jobs.KillPlayer();
        Jobs.Run("wait 2", "click UiGameOver.OkClose");
        UiRatePanel rate = UiRatePanel.Instance;
        Assert.True(rate.targetPanel.activeSelf);

        Assert.Equal(5, rate.listStartGO.Count(s => s.activeSelf));
        Assert.True(rate.rateButtonGO.activeSelf);
        Assert.Contains("OpenURL: market://", Jobs.Run("click UiRatePanel.OnRate", "wait 1"));
        Assert.True(rate.subPanel2.activeSelf);
        // A slider value of 0.1 leaves one of the five stars lit.
        Jobs.Run("set UiRatePanel.starsSlider 0.1");
        Assert.Equal(1, rate.listStartGO.Count(s => s.activeSelf));

        Jobs.Run("click UiRatePanel.OnClose");
        Assert.False(rate.targetPanel.activeSelf);
        // Played time far above any threshold checks that the panel stays closed after a restart,
        // so OnClose must be saved as final.
        RateManager.playedTime = 100000;
        Jobs.Relaunch(save);
        Assert.False(UiRatePanel.Instance.targetPanel.activeSelf);
    }

    [Fact] // 16
    public void QuitPanelStopsTheRoundAndGoesHomeThenQuitsFromHome()
    {
        Jobs.Launch("quit");
        Jobs.Play(GameMode.CLASSIC);
        // Quitting during a round goes home: the rider is removed, the counter stops and the app
        // keeps running. Only a second OnQuit, made from home, requests Application.Quit.
        Jobs.Run("click UiQuitPanel.OnOpen");
        Assert.True(UiQuitPanel.Instance.targetPanel.activeSelf);
        Jobs.Run("click UiQuitPanel.OnQuit");
        Assert.Equal(Scene.START, Screen);
        Assert.Null(PlayerManager.Instance.singleRider);
        Assert.False(CounterManager.Instance.timeUpdateState);
        Assert.False(UiQuitPanel.Instance.targetPanel.activeSelf);
        Assert.False(GameHost.QuitRequested);

        Assert.Contains("Application.Quit", Jobs.Run("click UiQuitPanel.OnOpen", "click UiQuitPanel.OnQuit"));
        Assert.True(GameHost.QuitRequested);
    }

    [Fact] // 17
    public void DebugPanelTogglesAddsGemsAndShowsAdEventLog()
    {
        Jobs.Launch("debug");
        UiDebugPanel debug = UiDebugPanel.Instance;
        Jobs.Run("click UiDebugPanel.OnClickDebugButton");
        Assert.True(debug.targetPanel.activeSelf);
        Assert.Contains("HandleRewardBasedVideoLoaded event received.", debug.debugText.text);
        // From a fresh save one press brings the balance to 10000.
        Jobs.Run("click UiDebugPanel.OnClickAddMoneyButton");
        Assert.Equal(10000, CurrencyController.GetBalance());
        Jobs.Run("click UiDebugPanel.OnClickDebugButton");
        Assert.False(debug.targetPanel.activeSelf);
    }

    [Fact] // 18
    public void EveryBalanceTextFollowsEachChange()
    {
        string save = Jobs.Launch("balance");
        Jobs.Run("click UiDebugPanel.OnClickAddMoneyButton");
        Assert.Contains("MoneyGOHome/Balance: 10000", Jobs.Run("show"));
        Jobs.Run("click UiHome.OnClickSkins");
        Assert.Contains("MoneyGOSkins/Balance: 10000", Jobs.Run("show"));
        // Buying Weapon1 takes 500, so the skins balance drops from 10000 to 9500. That value must
        // then appear on the home screen and again after Relaunch.
        Jobs.Run("click Weapon1/ItemObject.OnClickItem", "click UiBuyPanel.OnClickBuyYes");
        Assert.Contains("MoneyGOSkins/Balance: 9500", Jobs.Run("show"));
        Jobs.Run("click UiSkin.OnClickHome");
        Assert.Contains("MoneyGOHome/Balance: 9500", Jobs.Run("show"));
        Jobs.Relaunch(save);
        Assert.Contains("MoneyGOHome/Balance: 9500", Jobs.Run("show"));
    }
}
