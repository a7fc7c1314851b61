/*
 * A scene singleton whose DayCheck shows the daily reward dialog on the stack when the day
 * difference is int.MinValue or positive, then destroys itself.
 */
using UnityEngine;

public class DailyRewardController : MonoBehaviour
{
    private static DailyRewardController _instance;

    public static DailyRewardController Instance
    {
        get
        {
            if(_instance== null)
            {
                _instance = FindObjectOfType<DailyRewardController>();
            }
            return _instance;
        }

    }

    private void Awake()
    {
        _instance = this;
    }

    public void DayCheck()
    {
        int diff = TimeProvider.GetDifferenceDays(Prefs.dailyRewardLastDate);
        if (diff == int.MinValue)
        {
            DialogController.instance.ShowDialog(DialogType.DailyReward, DialogShow.STACK);
        }
        else if (diff > 0)
        {
            DialogController.instance.ShowDialog(DialogType.DailyReward, DialogShow.STACK);
        }
        // The controller removes itself whether or not the dialog was shown.
        Destroy(gameObject);
    }
}
