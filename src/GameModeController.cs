/*
 * Tracks progress toward unlocking the King and Team mode buttons on the home screen and shows the
 * panel listing their unlock conditions. Gameplay raises counters in Prefs through the static
 * methods, which count only in the matching mode. UpdateModeButtons compares those counters with
 * the inspector thresholds and saves each unlock in Prefs. Unlocking a button hides its Lock
 * child. Start re-applies the saved unlocks, so opened buttons stay open across sessions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameModeController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, or found in the scene on first access if Awake has not run yet.
    /// </summary>
    private static GameModeController _instance;
    [Space(3)]
    [Header("UI ModeButtons in HomeScreen:")]
    public GameObject kingModeButtonGO;
    public GameObject teamModeButtonGO;

    [Header("UI UnlockModsPanel in HomeScreen:")]
    public GameObject UnlockModsPanelGO;
    public GameObject UnlockModsPanelGO_King;
    public GameObject UnlockModsPanelGO_Team;
    public Text TextCounter1_King;
    public Text TextCounter2_King;
    public Text TextCounter1_Team;


    [Header("Open Condition KING:")]
    public int playedCountClassicModeForKingMode = 50;
    public int bestKillsForKingMode = 50;

    [Header("Open Condition TEAM:")]
    public int winCountKingModeForTeamMode = 20;

    #region Singlton

    public static GameModeController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameModeController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Replaces any instance the getter found earlier, so the last controller to wake becomes the
    /// singleton.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }
    #endregion

    void Start()
    {
        InitUnlockModeButtonGO();
    }

    // THis is a Static methods:
    public static void IncPlayedCountClassicMode()
    {
        // Does nothing outside CLASSIC mode; the King and Team counters below follow the same rule
        // for their own modes.
        if (AllGameSceneManager.CurrentMode == GameMode.CLASSIC)
        { ++Prefs.playedCountClassicMode; }
    }
    public static void IncWinCountKingMode()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.KING)
        { ++Prefs.winCountKingMode; }
    }
    public static void IncWinCountTeamMode()
    {
        if (AllGameSceneManager.CurrentMode == GameMode.TEAM)
        { ++Prefs.winCountTeamMode; }
    }
    // End Static methods



    public void UpdateModeButtons()
    {
        // Saved unlocks are applied first, so a button opened earlier stays open even if its
        // condition is no longer met.
        InitUnlockModeButtonGO();

        // Prefs.playedCountClassicMode:
        int playedCountClassicMode = Prefs.playedCountClassicMode;
        // PlayerInfo.dataForHomeBoard.bestKills:
        int bestKills = PlayerInfo.dataForHomeBoard.bestKills;
        // Prefs.winCountKingMode:
        int winCountKingMode = Prefs.winCountKingMode;

        // Try Unlock KING MODE:
        if (playedCountClassicMode >= playedCountClassicModeForKingMode || bestKills >= bestKillsForKingMode)
        {
            // The saved flag keeps the unlock from running twice; because the test is an OR, 50
            // classic plays with 3 best kills still unlocks King at the default thresholds.
            if (!Prefs.kingModeButtonUnockState)
            {
                UnlockModeButtonGOByMode(GameMode.KING);
            }
        }
        // Try Unlock TEAM MODE:
        if (winCountKingMode >= winCountKingModeForTeamMode)
        {
            if (!Prefs.teamModeButtonUnlockState)
            {
                UnlockModeButtonGOByMode(GameMode.TEAM);
            }
        }
    }

    /// <summary>
    /// The unlock flag is saved before the UI changes; CLASSIC and ALL fall through the switch
    /// without effect.
    /// </summary>
    public void UnlockModeButtonGOByMode(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.KING:
                Prefs.kingModeButtonUnockState = true;
                UnlockModeButtonGO(kingModeButtonGO);
                break;
            case GameMode.TEAM:
                Prefs.teamModeButtonUnlockState = true;
                UnlockModeButtonGO(teamModeButtonGO);
                break;
        }
    }

    private void UnlockModeButtonGO(GameObject modeButtonGO)
    {
        // Transform.Find with a plain name searches only direct children, so the button needs an
        // immediate child named Lock.
        Transform lockTransform = modeButtonGO.transform.Find("Lock");
        lockTransform.gameObject.SetActive(false);
    }

    public void InitUnlockModeButtonGO()
    {
        if (Prefs.kingModeButtonUnockState)
        {
            UnlockModeButtonGO(kingModeButtonGO);
        }
        if (Prefs.teamModeButtonUnlockState)
        {
            UnlockModeButtonGO(teamModeButtonGO);
        }
    }

    public void OnClickUnlockModeButton(int index)
    {
        // index selects the sub-panel: 1 for King, 2 for Team.
        UnlockModsPanelGO.SetActive(true);
        ShowPanelById(index);
    }

    public void OnClickCloseUnlockModsPanelButton()
    {
        UnlockModsPanelGO.SetActive(false);
    }

    public void ShowPanelById(int id)
    {
        // Both sub-panels are hidden first so only the selected one shows; an id other than 1 or 2
        // leaves both hidden.
        UnlockModsPanelGO_King.SetActive(false);
        UnlockModsPanelGO_Team.SetActive(false);
        switch (id)
        {
            case 1:
                UnlockModsPanelGO_King.SetActive(true);
                // Progress reads as "(current/required)", e.g. 12 classic games against a
                // threshold of 50 shows "(12/50)".
                TextCounter1_King.text = "(" + Prefs.playedCountClassicMode + "/" + Instance.playedCountClassicModeForKingMode + ")";
                TextCounter2_King.text = "(" + PlayerInfo.dataForHomeBoard.bestKills + "/" + Instance.bestKillsForKingMode + ")";
                break;
            case 2:
                UnlockModsPanelGO_Team.SetActive(true);
                TextCounter1_Team.text = "(" + Prefs.winCountKingMode + "/" + Instance.winCountKingModeForTeamMode + ")";
                break;
        }
    }

}
