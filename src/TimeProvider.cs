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
    /// Whole calendar days from a date saved with Convert.ToString(DateTime) to now, e.g. 1 for
    /// yesterday at any hour. int.MinValue when the date cannot be read (nothing saved yet).
    /// </summary>
    public static int GetDifferenceDays(string savedDate)
    {
        DateTime dateTime;
        if (String.IsNullOrEmpty(savedDate) || !DateTime.TryParse(savedDate, out dateTime)) return int.MinValue;

        return (LastReceovedDateTime.Date - dateTime.Date).Days;
    }

    private void Start()
    {
        DailyRewardController.Instance.DayCheck();
        MissionController.Instance.InitVars();
    }
}
