/// <summary>
/// The player's saved progress and settings, one key per property, over CPlayerPrefs.
/// </summary>
public static class Prefs
{
    #region Settings

    /// <summary>
    /// Control scheme: 0 joystick, 1 touch joystick, 2 arrow.
    /// </summary>
    public static int controlerId
    {
        // Each getter reads its key on every access, so a value written elsewhere is seen at once;
        // while no key is saved, the default given here is returned (0 here, the joystick).
        get { return CPlayerPrefs.GetInt("controlerId", 0); }
        // Each setter writes straight through to CPlayerPrefs; the key string must stay as
        // written, since values saved under an older key are no longer found.
        set { CPlayerPrefs.SetInt("controlerId", value); }
    }

    public static string playerNickname
    {
        // Defaults to empty, and PlayerManager gives this string to the player's rider as its name
        // as it stands.
        get { return CPlayerPrefs.GetString("playerNickname", string.Empty); }
        set { CPlayerPrefs.SetString("playerNickname", value); }
    }

    public static bool noads
    {
        // DelayManager.isAvailable reads this on each check, so once it is true no further
        // interstitial is allowed.
        get { return CPlayerPrefs.GetBool("noads", false); }
        set { CPlayerPrefs.SetBool("noads", value); }
    }

    #endregion

    #region Daily reward

    public static int dailyRewardDays
    {
        get { return CPlayerPrefs.GetInt("dailyRewardDays", 0); }
        set { CPlayerPrefs.SetInt("dailyRewardDays", value); }
    }

    /// <summary>
    /// Written with Convert.ToString(DateTime); empty until the first reward.
    /// </summary>
    public static string dailyRewardLastDate
    {
        get { return CPlayerPrefs.GetString("dailyRewardLastDate", string.Empty); }
        set { CPlayerPrefs.SetString("dailyRewardLastDate", value); }
    }

    public static bool isWasReceivedSpecialItem
    {
        // EquipmentUi.IsBought counts every item marked as special as owned once this is true,
        // whatever the bought lists hold.
        get { return CPlayerPrefs.GetBool("isWasReceivedSpecialItem", false); }
        set { CPlayerPrefs.SetBool("isWasReceivedSpecialItem", value); }
    }

    #endregion

    #region Missions

    /// <summary>
    /// Written with Convert.ToString(DateTime); empty before the first launch.
    /// </summary>
    public static string missionsLastDate
    {
        get { return CPlayerPrefs.GetString("missionsLastDate", string.Empty); }
        set { CPlayerPrefs.SetString("missionsLastDate", value); }
    }

    public static bool isWasPressedMissionButton1
    {
        get { return CPlayerPrefs.GetBool("isWasPressedMissionButton1", false); }
        set { CPlayerPrefs.SetBool("isWasPressedMissionButton1", value); }
    }

    public static bool isWasPressedMissionButton2
    {
        get { return CPlayerPrefs.GetBool("isWasPressedMissionButton2", false); }
        set { CPlayerPrefs.SetBool("isWasPressedMissionButton2", value); }
    }

    /// <summary>
    /// Gems of completed missions not yet collected.
    /// </summary>
    public static int totalAwardCount
    {
        get { return CPlayerPrefs.GetInt("totalAwardCount", 0); }
        set { CPlayerPrefs.SetInt("totalAwardCount", value); }
    }

    #endregion

    #region Modes

    public static bool kingModeButtonUnockState
    {
        // The key keeps the property's own spelling; saved states are looked up by exactly this
        // string.
        get { return CPlayerPrefs.GetBool("kingModeButtonUnockState", false); }
        set { CPlayerPrefs.SetBool("kingModeButtonUnockState", value); }
    }

    public static bool teamModeButtonUnlockState
    {
        get { return CPlayerPrefs.GetBool("teamModeButtonUnlockState", false); }
        set { CPlayerPrefs.SetBool("teamModeButtonUnlockState", value); }
    }

    public static int playedCountClassicMode
    {
        // Counters default to 0 for a fresh profile; the setter stores whatever it is given, so
        // callers read, add and write back.
        get { return CPlayerPrefs.GetInt("playedCountClassicMode", 0); }
        set { CPlayerPrefs.SetInt("playedCountClassicMode", value); }
    }

    public static int winCountKingMode
    {
        get { return CPlayerPrefs.GetInt("winCountKingMode", 0); }
        set { CPlayerPrefs.SetInt("winCountKingMode", value); }
    }

    public static int winCountTeamMode
    {
        get { return CPlayerPrefs.GetInt("winCountTeamMode", 0); }
        set { CPlayerPrefs.SetInt("winCountTeamMode", value); }
    }

    /// <summary>
    /// Set once the balance first reaches 8000 gems; bots then wear richer sets.
    /// </summary>
    public static bool firstMoneyN
    {
        get { return CPlayerPrefs.GetBool("firstMoneyN", false); }
        set { CPlayerPrefs.SetBool("firstMoneyN", value); }
    }

    /// <summary>
    /// True once the tutorial of that mode has been shown.
    /// </summary>
    public static bool GetTutorialStateByType(GameMode gameMode)
    {
        // The enum's name forms the key, so GameMode.KING gives "tutorialState_KING"; renaming a
        // GameMode member loses that mode's flag, while changing its number does not.
        return CPlayerPrefs.GetBool("tutorialState_" + gameMode, false);
    }

    public static void SetTutorialStateByType(GameMode gameMode, bool value)
    {
        // Builds the same key as GetTutorialStateByType, so the two must change together.
        CPlayerPrefs.SetBool("tutorialState_" + gameMode, value);
    }

    #endregion
}
