using System;
using UnityEngine;

/// <summary>
/// The time the daily reward and the missions count days by (UTC, from this machine's clock).
/// Once the time is had at launch, it starts the day checks that need it.
/// </summary>
public class TimeProvider : MonoBehaviour
{
    public static DateTime LastReceovedDateTime
    {
        get { return DateTime.UtcNow; }
    }

    /// <summary>
    /// Whole days (full 24 h) from a time saved with Convert.ToString(DateTime) to now, so a new
    /// day comes when the missions' countdown to that time + 1 day runs out. int.MinValue when the
    /// date cannot be read (nothing saved yet).
    /// </summary>
    public static int GetDifferenceDays(string savedDate)
    {
        DateTime dateTime;
        if (String.IsNullOrEmpty(savedDate) || !DateTime.TryParse(savedDate, out dateTime)) return int.MinValue;

        return (LastReceovedDateTime - dateTime).Days;
    }

    private void Start()
    {
        DailyRewardController.Instance.DayCheck();
        MissionController.Instance.InitVars();
    }
}
