/*
 * Runs the end-of-match sequence. CheckGameOver decides per mode when a match has ended and calls
 * GameOver. On its first call, GameOver finishes the session, saves best stats, reports them to
 * leaderboards and bumps play counters. One second later ShowAd routes the panels: KING and TEAM
 * may show the kill panel panel0, then the victory or defeat banner panel1, and all modes end on
 * the results panel. Each hand-off may first show an interstitial ad, and OkClose pays out the
 * total plus a place bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleGameServices;
using UnityEngine;
using UnityEngine.UI;

public class UiGameOver : MonoBehaviour
{
    #region Singleton
    private static UiGameOver instance;
    public static UiGameOver Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UiGameOver>();
            }
            return instance;
        }
    }
    #endregion

    public RectTransform panel;
    private CanvasGroup canvasGroup;

    public Text ScoreResult;
    public Text TimeResult;
    public Text KillsResult;
    public Text TotalResult;
    public Text Time;
    public Text Kills;

    /// <summary>
    /// Set once the kill-panel path has been taken in a match, so later dead calls do not start
    /// that panel again. OnEnable clears it.
    /// </summary>
    private bool panel0_IsOpened = false;
    public RectTransform panel0;
    private CanvasGroup canvasGroup0;

    public Text EnemyKilledYouText;
    public static string EnemyKilledYouString;

    public RectTransform panel1;
    private CanvasGroup canvasGroup1;

    public GameObject VictoryPanelGO;
    public GameObject DefeatPanelGO;

    public Equipment equipmentBestRider;
    public Text NameBestRider;
    public Text ScoreResultBestRider;

    public GameObject CharacterPanelGO;

    public GameObject PanelBonusGO;
    public GameObject PanelBonusPanelVictorySmallGO;
    public GameObject PanelBonusPanelDefeatSmallGO;
    public Text BonusResult;
    /// <summary>
    /// These two fields drive the bonus. GameOver sets place 1 for a surviving player, and
    /// SetStateAllowGiveBonus derives the place from how many bots remain.
    /// </summary>
    private bool StateAllowGiveBonus;
    private int playerPlace;
    /// <summary>
    /// Bonus by finishing place, indexed by playerPlace - 1. Place 1 earns 300 and place 5
    /// earns 25.
    /// </summary>
    private int[] bonusKingArray = new int[] { 300, 200, 100, 50, 25 };
    private int[] bonusTeamArray = new int[] { 300, 200, 100, 50, 25 };
    private int bonusTeamWin = 100;

    void Start()
    {
        canvasGroup = panel.GetComponent<CanvasGroup>();
        canvasGroup0 = panel0.GetComponent<CanvasGroup>();
        canvasGroup1 = panel1.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Hides all three panels whenever the object is enabled, so a new match starts with nothing
    /// showing.
    /// </summary>
    void OnEnable()
    {
        panel.gameObject.SetActive(false);
        panel0.gameObject.SetActive(false);
        panel1.gameObject.SetActive(false);

        panel0_IsOpened = false;
    }

    /// <summary>
    /// True from the first GameOver call until OkClose. It stops the recording block in GameOver
    /// from running twice.
    /// </summary>
    private bool isOpen;
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    void UpdateHomeBoardUI()
    {
        Time.text = CounterManager.Instance.time + " X " + CounterManager.Instance.timeFactor;
        Kills.text = CounterManager.Instance.kills + " X " + CounterManager.Instance.killsFactor;

        ScoreResult.text = CounterManager.Instance.score.ToString();
        TimeResult.text = CounterManager.Instance.TimeResult.ToString();
        KillsResult.text = CounterManager.Instance.KillsResult.ToString();
        TotalResult.text = CounterManager.Instance.TotalResult.ToString();
    }

    /// <summary>
    /// imAlive means the player survived. Only the first call per opening records the session,
    /// while the bonus setup and delayed routing run on every call.
    /// </summary>
    public void GameOver(bool imAlive)
    {
        if (IsOpen == false)
        {
            isOpen = true;

            UiQuitPanel.Instance.OnClose();

            if (imAlive)
            {
                // A survivor's score is copied from the rider before the session is finished. For
                // a dead player, CounterManager keeps the score it already holds.
                CounterManager.Instance.score = PlayerManager.Instance.singleRider.GetScore();
            }

            // Order matters here: the session is finished before the board is filled and saved.
            // ReportData then sends the saved bests.
            StopUpdateUIAndFinishSessionAndAddTimeToCounters();
            UpdateHomeBoardUI();

            SaveDataForHomeBoard();

            ReportData();

            EnemyKilledYouText.text = EnemyKilledYouString + " killed you";

            GameModeController.IncPlayedCountClassicMode();
            CounterManager.Instance.IncCountPlayedMode();
            CounterManager.Instance.IncEarnMoney();
        }

        // A survivor counts as first place. For a dead player these fields keep whatever
        // SetStateAllowGiveBonus last set.
        if (imAlive)
        {
            StateAllowGiveBonus = true;
            playerPlace = 1;
		}

		// This runs even when isOpen was already set, so ShowAd relies on panel0_IsOpened to avoid
		// reopening the kill panel.
		StartCoroutine(IShowAdAndStartCoroutine_With_FadeIn(imAlive));
    }

    IEnumerator IShowAdAndStartCoroutine_With_FadeIn(bool imAlive)
    {
        yield return new WaitForSeconds(1f);

        ShowAd(imAlive);
    }

    /// <summary>
    /// KING: a survivor goes to the banner. A dead player sees the kill panel while more than one
    /// bot remains; otherwise they get the banner and the bots are removed. TEAM: a survivor, or a
    /// match where a team is empty, goes to the banner; otherwise the kill panel shows. Other modes
    /// go straight to results.
    /// </summary>
    void ShowAd(bool imAlive)
    {
        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            if (imAlive)
            {
                UpdateEquipmentBestRider();
                ShowAdAndCallActionFunction(StartCoroutine_FadeIn1);
            }
            else
            {
                // For example, with 3 bots left the kill panel opens. With 1 bot left, the
                // best-rider card is filled from the ranking before RemoveAll runs.
                if (BotManager.Instance.listBaseRider.Count > 1)
                {
                    if (!panel0_IsOpened)
                    {
                        ShowAdAndCallActionFunction(StartCoroutine_FadeIn0);
                    }
                }
                else
                {
                    UpdateEquipmentBestRider();

                    if (!panel0_IsOpened)
                    {
                        ShowAdAndCallActionFunction(StartCoroutine_FadeIn1);
                    }

                    BotManager.Instance.RemoveAll();
                }

                panel0_IsOpened = true;
            }
        }
        else if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            if (imAlive)
            {
                CharacterPanelGO.SetActive(true);
                UpdateEquipmentBestRider();
                ShowAdAndCallActionFunction(StartCoroutine_FadeIn1);
            }
            else
            {
                int countTeam_1 = BotManager.Instance.listBaseRiderTeam_1.Count;
                int countTeam_2 = BotManager.Instance.listBaseRiderTeam_2.Count;

                // An empty team means the match is decided even though the player is dead. The
                // kill panel is hidden and the banner follows.
                if (countTeam_1 == 0 || countTeam_2 == 0)
                {
                    panel0.gameObject.SetActive(false);
                    CharacterPanelGO.SetActive(true);
                    UpdateEquipmentBestRider();
                    ShowAdAndCallActionFunction(StartCoroutine_FadeIn1);
                }
                else
                {
                    if (!panel0_IsOpened)
                    {
                        ShowAdAndCallActionFunction(StartCoroutine_FadeIn0);
                    }
                    panel0_IsOpened = true;
                }
            }
        }
        else
        {
            CharacterPanelGO.SetActive(false);
            ShowAdAndCallActionFunction(StartCoroutine_FadeIn);
        }
    }

    /// <summary>
    /// When DelayManager reports an ad is available, it is reset and AdsManager shows an
    /// interstitial with actionFunction as its callback. Otherwise the action runs at once with
    /// false. Every action passed here ignores its bool.
    /// </summary>
    void ShowAdAndCallActionFunction(Action<bool> actionFunction)
    {
        if (DelayManager.Instance.isAvailable)
        {
            DelayManager.Instance.Reset();
            AdsManager.Instance.ShowInterstitialAdWithCallBack(actionFunction);
        }
        else
        {
            actionFunction.Invoke(false);
        }
    }

    void StartCoroutine_FadeIn(bool cancel)
    {
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Loads the stored board, overwrites the last-match values and keeps each best as the larger
    /// of the old best and the last value. It then stores the board back. For example, best 120
    /// with last 150 becomes 150, while last 90 keeps 120.
    /// </summary>
    void SaveDataForHomeBoard()
    {
        PlayerInfo.Instance.GetDataForHomeBoard();

        PlayerInfo.dataForHomeBoard.lastScore = CounterManager.Instance.score;
        PlayerInfo.dataForHomeBoard.lastTime = CounterManager.Instance.time;
        PlayerInfo.dataForHomeBoard.lastKills = CounterManager.Instance.kills;

        PlayerInfo.dataForHomeBoard.bestScore = PlayerInfo.dataForHomeBoard.lastScore > PlayerInfo.dataForHomeBoard.bestScore ? PlayerInfo.dataForHomeBoard.lastScore : PlayerInfo.dataForHomeBoard.bestScore;
        PlayerInfo.dataForHomeBoard.bestTime = PlayerInfo.dataForHomeBoard.lastTime > PlayerInfo.dataForHomeBoard.bestTime ? PlayerInfo.dataForHomeBoard.lastTime : PlayerInfo.dataForHomeBoard.bestTime;
        PlayerInfo.dataForHomeBoard.bestKills = PlayerInfo.dataForHomeBoard.lastKills > PlayerInfo.dataForHomeBoard.bestKills ? PlayerInfo.dataForHomeBoard.lastKills : PlayerInfo.dataForHomeBoard.bestKills;

        PlayerInfo.Instance.SetDataForHomeBoard();
    }

    /// <summary>
    /// Fills the bonus panel, then raises alpha from 0 to 1 in 21 steps of 0.05. Each step waits at
    /// least 0.01 s and one frame. At the end it tells MissionController the session ended.
    /// </summary>
    IEnumerator FadeIn()
	{
        SetBonusResult();

        panel.gameObject.SetActive(true);

        var countFrames = 100;
        var delta = 1f / countFrames;

        for (var i = 0; i <= countFrames; i += 5)
        {
            float f = (float)i / countFrames;
            canvasGroup.alpha = f;
            yield return new WaitForSeconds(delta);
        }

        MissionController.Instance.OnFinishSession();
    }

    /// <summary>
    /// The payout is TotalResult plus the mode bonus, computed before the scene switch. With
    /// showClaimEffect the amount is passed to the flying ruby effect; otherwise it is credited
    /// directly. For example, KING at place 2 with TotalResult 500 pays 700.
    /// </summary>
    public void OkClose(bool showClaimEffect = true)
    {
        panel.gameObject.SetActive(false);
        canvasGroup.alpha = 0f;

        // Stops this panel's coroutines before the scene switch, so a fade still running cannot
        // reopen a panel.
        RemoveHardPlayerAndStopAllCoroutines();

        isOpen = false;

        var totalResult = CounterManager.Instance.TotalResult + GetBonusResultByCurrentMode();

        if (showClaimEffect)
        {
            UiFlyingGemPanel.Instance.ClaimEffect(totalResult);
        }
        else
        {
            CurrencyController.CreditBalance(totalResult);
        }

        AllGameSceneManager.Instance.SwitchScene(AllGameSceneManager.NameScene.START);
    }

    public void OnRestart()
    {
        OkClose(false);
        UiHome.Instance.OnClickPlay();
    }

    public void GoToStartScene()
    {
        AllGameSceneManager.Instance.SwitchScene(AllGameSceneManager.NameScene.START);
    }

    /// <summary>
    /// Ends a match without the panel chain. It finishes the session, removes the player, stops
    /// coroutines and notifies missions, but leaves isOpen unchanged.
    /// </summary>
    public void StopGame()
    {
		StopUpdateUIAndFinishSessionAndAddTimeToCounters();

        RemoveHardPlayerAndStopAllCoroutines();

        MissionController.Instance.OnFinishSession();
    }

    public void StopUpdateUIAndFinishSessionAndAddTimeToCounters()
    {
        UiSystem.Instance.StopUpdateUI();
        CounterManager.Instance.FinishSession();

        if (RateManager.Instance != null)
        {
            RateManager.Instance.AddTime(CounterManager.Instance.time);
        }
    }

    public void RemoveHardPlayerAndStopAllCoroutines()
    {
        StopAllCoroutines();

        if (PlayerManager.Instance != null)
        {
            PlayerManager.Instance.RemoveHard();
        }
        FoodManager.Instance.OnExit();
    }

    /// <summary>
    /// Shows the kill message and fades panel0 in over the same 21 steps. It holds for one second,
    /// hides the message and then continues as if skip were pressed.
    /// </summary>
    IEnumerator FadeIn0()
    {
        EnemyKilledYouText.gameObject.SetActive(true);
        panel0.gameObject.SetActive(true);

        var countFrames = 100;
        var delta = 1f / countFrames;

        for (var i = 0; i <= countFrames; i += 5)
        {
            float f = (float)i / countFrames;
            canvasGroup0.alpha = f;
            yield return new WaitForSeconds(delta);
        }

        yield return new WaitForSeconds(1f);
        EnemyKilledYouText.gameObject.SetActive(false);

        OnClickSkipButton();
    }

    void StartCoroutine_FadeIn0(bool cancel)
    {
        UpdateEquipmentBestRider();
        StartCoroutine(FadeIn0());
    }

    /// <summary>
    /// Reached both from the button and from the end of FadeIn0. CLASSIC and KING go on to the
    /// banner. TEAM hides the kill, character and results panels and goes straight to results.
    /// </summary>
    public void OnClickSkipButton()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.CLASSIC 
            || AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            panel0.gameObject.SetActive(false);
            StartCoroutine_FadeIn1(false);
        }
        if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            panel0.gameObject.SetActive(false);
            CharacterPanelGO.SetActive(false);
            panel.gameObject.SetActive(false);
            StartCoroutine_FadeIn(false);
        }
    }

	IEnumerator FadeIn1()
	{
        // IsVictory is true only in KING or TEAM; each win counter counts only in its own mode.
        if (IsVictory())
        {
            GameModeController.IncWinCountKingMode();
            GameModeController.IncWinCountTeamMode();

            CounterManager.Instance.IncCountWinMode();
            MissionController.Instance.OnFinishSession();
            VictoryPanelGO.SetActive(true);
            DefeatPanelGO.SetActive(false);
        }
        else
        {
            VictoryPanelGO.SetActive(false);
            DefeatPanelGO.SetActive(true);
        }

        // The banner fades in over 21 steps, holds for 0.7 s and fades out over 21 steps. It is
        // then hidden and the results fade starts.
        panel1.gameObject.SetActive(true);

        var countFrames = 100;
        var delta = 1f / countFrames;

        for (var i = 0; i <= countFrames; i += 5)
        {
            float f = (float)i / countFrames;
            canvasGroup1.alpha = f;
            yield return new WaitForSeconds(delta);
        }

        yield return new WaitForSeconds(0.7f);

        for (var i = countFrames; i >= 0; i -= 5)
        {
            float f = (float)i / countFrames;
            canvasGroup1.alpha = f;
            yield return new WaitForSeconds(delta);
        }

        panel1.gameObject.SetActive(false);

        StartCoroutine_FadeIn(false);
    }

    void StartCoroutine_FadeIn1(bool cancel)
    {
        StartCoroutine(FadeIn1());
    }

    /// <summary>
    /// Takes entry 0 of UiTop5's ranking and finds its Rider: the player if the ids match,
    /// otherwise the bot with that id in listBaseRider. The id has to match one of these, or rider
    /// stays null. In KING, the character panel shows only on a win or when exactly one bot
    /// remains.
    /// </summary>
    public void UpdateEquipmentBestRider()
    {
        var playersList = UiTop5.CalculateRankForAllRiders();
        var topPlayer = playersList[0];
        ulong idTopPlayer = topPlayer.riderDataEntity.id;

        Rider rider = null;

        if (PlayerManager.Instance.singleRider != null
            && PlayerManager.Instance.singleRider.riderDataEntity.id == idTopPlayer)
        {
            rider = PlayerManager.Instance.singleRider;
        }
        else
        {
            rider = BotManager.Instance.listBaseRider.Find(item => item.riderDataEntity.id == idTopPlayer);
        }

        equipmentBestRider.Init(rider);

        NameBestRider.text = rider.riderDataEntity.name;
        ScoreResultBestRider.text = topPlayer.score.ToString();

        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            if (IsVictory() || BotManager.Instance.listBaseRider.Count == 1)
            {
                CharacterPanelGO.SetActive(true);
            }
            else
            {
                CharacterPanelGO.SetActive(false);
            }
        }
    }

    /// <summary>
    /// KING counts as a win only when the player is alive and no bots remain. In TEAM, a living
    /// player is added to their own team's count, so a win means the other team is empty. A dead
    /// player can still win when the opposing team is empty. Every other case returns false.
    /// </summary>
    public bool IsVictory()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            if (PlayerManager.Instance.singleRider != null
                        && !PlayerManager.Instance.singleRider.dieing)
            {
                if (BotManager.Instance.listBaseRider.Count == 0)
                {
                    return true;
                }
            }
            else
            {
                if (BotManager.Instance.listBaseRider.Count > 0)
                {
                    return false;
                }
            }
        }
        if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            if (PlayerManager.Instance.singleRider != null
                        && !PlayerManager.Instance.singleRider.dieing)
            {
                //player is live
                int countTeam_1 = BotManager.Instance.listBaseRiderTeam_1.Count;
                int countTeam_2 = BotManager.Instance.listBaseRiderTeam_2.Count;

                if (PlayerManager.Instance.singleRider.riderDataEntity.riderTeamId == 1)
                {
                    countTeam_1++;
                }
                else
                {
                    countTeam_2++;
                }

                if (countTeam_1 == 0 && PlayerManager.Instance.singleRider.riderDataEntity.riderTeamId == 2)
                {
                    return true;
                }
                if (countTeam_2 == 0 && PlayerManager.Instance.singleRider.riderDataEntity.riderTeamId == 1)
                {
                    return true;
                }
            }
            else
            {
                //player is dead
                int countTeam_1 = BotManager.Instance.listBaseRiderTeam_1.Count;
                int countTeam_2 = BotManager.Instance.listBaseRiderTeam_2.Count;

                // This branch also covers a null singleRider, so the team comes from
                // singleRiderTeamId.
                if (countTeam_1 == 0 && PlayerManager.Instance.singleRiderTeamId == 2)
                {
                    return true;
                }
                if (countTeam_2 == 0 && PlayerManager.Instance.singleRiderTeamId == 1)
                {
                    return true;
                }

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// CLASSIC ends once, when the player is missing or dying. KING ends as a win when a living
    /// player has no bots left, and as a loss whenever the player is dead or missing. TEAM adds a
    /// living player to their team and ends as a win when either side is empty. Only CLASSIC checks
    /// IsOpen, so KING and TEAM reach GameOver on every call while the condition holds.
    /// </summary>
    public void CheckGameOver()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.CLASSIC)
        {
            if (IsOpen)
            {
                return;
            }

            if (PlayerManager.Instance.singleRider != null)
            {
                if (PlayerManager.Instance.singleRider.dieing == true)
                {
                    GameOver(false);
                }
            }
            else
            {
                GameOver(false);
            }
        }

        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            if (PlayerManager.Instance.singleRider != null
                        && !PlayerManager.Instance.singleRider.dieing)
            {
                if (BotManager.Instance.listBaseRider.Count == 0)
                {
                    GameOver(true);
                }
            }
            else
            {
                GameOver(false);
            }
        }

        if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            int countTeam_1 = BotManager.Instance.listBaseRiderTeam_1.Count;
            int countTeam_2 = BotManager.Instance.listBaseRiderTeam_2.Count;

            if (PlayerManager.Instance.singleRider != null && !PlayerManager.Instance.singleRider.dieing)
            {
                if (PlayerManager.Instance.singleRider.riderDataEntity.riderTeamId == 1)
                {
                    countTeam_1++;
                }
                else
                {
                    countTeam_2++;
                }

                if (countTeam_1 == 0 || countTeam_2 == 0)
                {
                    GameOver(true);
                }
            }
            else
            {
                GameOver(false);
            }
        }
    }

    /// <summary>
    /// With fewer than 5 bots left, the place is count + 1. For example, 2 bots left gives place 3
    /// and a KING bonus of 100. Place 5 maps to the last array index, and 5 or more bots gives no
    /// bonus.
    /// </summary>
    public void SetStateAllowGiveBonus()
    {
        if (BotManager.Instance.listBaseRider.Count < 5)
        {
            StateAllowGiveBonus = true;
            playerPlace = BotManager.Instance.listBaseRider.Count + 1;
        }
        else
        {
            StateAllowGiveBonus = false;
            playerPlace = 0;
        }
    }

    /// <summary>
    /// When a bonus is allowed, shows the amount with a victory or defeat variant chosen by
    /// IsVictory. Otherwise the bonus panel is hidden.
    /// </summary>
    public void SetBonusResult()
    {
        if (StateAllowGiveBonus)
        {
            BonusResult.text = string.Empty + GetBonusResultByCurrentMode();

            PanelBonusGO.SetActive(true);

            if (IsVictory())
            {
                PanelBonusPanelVictorySmallGO.SetActive(true);
                PanelBonusPanelDefeatSmallGO.SetActive(false);
            }
            else
            {
                PanelBonusPanelVictorySmallGO.SetActive(false);
                PanelBonusPanelDefeatSmallGO.SetActive(true);
            }
        }
        else
        {
            PanelBonusGO.SetActive(false);
        }
    }

    /// <summary>
    /// playerPlace 0 gives no place bonus. TEAM adds bonusTeamWin on a win, so first place
    /// plus a win gives 400. CLASSIC returns 0.
    /// </summary>
    int GetBonusResultByCurrentMode()
    {
        int res = 0;

        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        {
            if (playerPlace > 0)
            {
                res = bonusKingArray[playerPlace - 1];
            }
        }

        if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        {
            if (playerPlace > 0)
            {
                res = bonusTeamArray[playerPlace - 1];
            }

            // For example, TEAM at place 3 with a win gives 100 + 100 = 200.
            if (IsVictory())
            {
                res += bonusTeamWin;
            }
        }

        return res;
    }

    /// <summary>
    /// Sends the saved bests rather than this match's values, so it must run after
    /// SaveDataForHomeBoard. Nothing is sent when GSControler has no instance.
    /// </summary>
    void ReportData()
    {
        if (GSControler.instance != null)
        {
            GSControler.instance.ReportScore(PlayerInfo.dataForHomeBoard.bestScore, LeaderboardType.HIGHSCORE);
            GSControler.instance.ReportScore(PlayerInfo.dataForHomeBoard.bestKills, LeaderboardType.KILLS);
            GSControler.instance.ReportScore(PlayerInfo.dataForHomeBoard.bestTime, LeaderboardType.TIME);
        }
    }
}
