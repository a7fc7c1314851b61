using UnityEngine;

/// <summary>
/// Asks for a rating: once timeToShow seconds of rounds are played, the home screen opens
/// UiRatePanel. Closing the panel disables it for good.
/// </summary>
public class RateManager : MonoBehaviour
{
    private static RateManager _instance;

    [Header("Seconds played before the rate panel opens:")]
    public int timeToShow = 600;

    /// <summary>
    /// True while the rate panel is open.
    /// </summary>
    public bool isOn;

    #region Singleton
    public static RateManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RateManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Saved state
    public static int playedTime
    {
        get { return CPlayerPrefs.GetInt("ratePlayedTime", 0); }
        set { CPlayerPrefs.SetInt("ratePlayedTime", value); }
    }

    public static bool isDisabled
    {
        get { return CPlayerPrefs.GetBool("rateIsDisabled", false); }
        set { CPlayerPrefs.SetBool("rateIsDisabled", value); }
    }
    #endregion

    public void AddTime(float seconds)
    {
        if (!isDisabled)
        {
            playedTime += (int)seconds;
        }
    }

    public void TryShowRatePanel()
    {
        if (isDisabled || isOn || playedTime < timeToShow)
        {
            return;
        }
        isOn = true;
        UiRatePanel.Instance.OnOpen();
    }

    /// <summary>
    /// The panel is no longer due: the played time counts from zero again.
    /// </summary>
    public void OffRatePanelState()
    {
        playedTime = 0;
    }

    public void Disable()
    {
        isDisabled = true;
    }

    public void OpenRateURL()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
