using System;
using UnityEngine;

/// <summary>
/// The player's saved progress that is kept as JSON: the home board and the skins. It also loads
/// the gem balance at launch and saves it on every change.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    private static PlayerInfo _instance;

    public static PlayerInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerInfo>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Last and best results shown on the home board.
    /// </summary>
    [Serializable]
    public class DataForHomeBoard
    {
        public int lastScore;
        public int bestScore;
        public int lastTime;
        public int bestTime;
        public int lastKills;
        public int bestKills;
    }

    public static DataForHomeBoard dataForHomeBoard = new DataForHomeBoard();

    /// <summary>
    /// The next round starts bigger (rewarded video).
    /// </summary>
    public static bool startBigger;

    private const string KEY_BALANCE = "balance";
    private const string KEY_DATA_FOR_HOME_BOARD = "dataForHomeBoard";
    private const string KEY_SKINS_STATES = "skinStateData";

    private void Awake()
    {
        _instance = this;

        // Before any screen reads the balance; the handler is static, so a second launch in the
        // same process does not add it twice.
        CurrencyController.SetBalance(CPlayerPrefs.GetInt(KEY_BALANCE, 0));
        CurrencyController.onBalanceChanged -= SaveBalance;
        CurrencyController.onBalanceChanged += SaveBalance;
    }

    private static void SaveBalance()
    {
        CPlayerPrefs.SetInt(KEY_BALANCE, CurrencyController.GetBalance());
    }

    #region Home board

    public void GetDataForHomeBoard()
    {
        dataForHomeBoard = new DataForHomeBoard();
        string json = CPlayerPrefs.GetString(KEY_DATA_FOR_HOME_BOARD, string.Empty);
        if (!String.IsNullOrEmpty(json))
        {
            JsonUtility.FromJsonOverwrite(json, dataForHomeBoard);
        }
    }

    public void SetDataForHomeBoard()
    {
        CPlayerPrefs.SetString(KEY_DATA_FOR_HOME_BOARD, JsonUtility.ToJson(dataForHomeBoard));
    }

    #endregion

    #region Skins

    /// <summary>
    /// Null when nothing is saved yet.
    /// </summary>
    public SkinStateData GetSkinsStates()
    {
        string json = CPlayerPrefs.GetString(KEY_SKINS_STATES, string.Empty);
        if (String.IsNullOrEmpty(json)) return null;

        SkinStateData skinStateData = new SkinStateData();
        JsonUtility.FromJsonOverwrite(json, skinStateData);
        return skinStateData;
    }

    public void SetSkinsStates(SkinStateData skinStateData)
    {
        CPlayerPrefs.SetString(KEY_SKINS_STATES, JsonUtility.ToJson(skinStateData));
    }

    #endregion
}
