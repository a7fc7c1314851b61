/*
 * Checks TimeProvider.GetDifferenceDays, which turns a saved date string into whole elapsed days
 * and returns int.MinValue for an empty, null or unparsable string.
 */
using System;
using Xunit;

/// <summary>
/// The day count that the daily reward and the missions rest on.
/// </summary>
[Collection("Rules")]
public class RulesPrefsTests : RulesTestBase
{
    /// <summary>
    /// Days are floored: 1439 minutes gives 0, and 4321 minutes (72 h 1 min) gives 3.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(23 * 60 + 59, 0)]
    [InlineData(24 * 60 + 1, 1)]
    [InlineData(47 * 60 + 59, 1)]
    [InlineData(72 * 60 + 1, 3)]
    public void DifferenceIsInFull24HourPeriods(int minutesBack, int expected)
    {
        DateTime saved = DateTime.UtcNow.AddMinutes(-minutesBack);
        Assert.Equal(expected, TimeProvider.GetDifferenceDays(Convert.ToString(saved)));
    }

    [Theory]
    [InlineData("")]
    [InlineData(null)]
    [InlineData("not a date")]
    public void UnreadableDateGivesMinValue(string saved)
    {
        Assert.Equal(int.MinValue, TimeProvider.GetDifferenceDays(saved));
    }
}
