using UnityEngine;

/// <summary>
/// Paces the interstitials: one is allowed once delayTime seconds of game time have passed since
/// the last Reset (or since launch), and never after no-ads was bought.
/// </summary>
public class DelayManager : MonoBehaviour
{
    private static DelayManager _instance;

    [Header("Seconds between two interstitials:")]
    public float delayTime = 60f;

    private float lastResetTime;

    #region Singleton
    public static DelayManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DelayManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        lastResetTime = Time.time;
    }
    #endregion

    public bool isAvailable
    {
        get { return !Prefs.noads && Time.time - lastResetTime >= delayTime; }
    }

    /// <summary>
    /// Called when an interstitial is shown; the next one waits delayTime again.
    /// </summary>
    public void Reset()
    {
        lastResetTime = Time.time;
    }
}
