using System;
using Xunit;

/// <summary>
/// The day count that the daily reward and the missions rest on.
/// </summary>
[Collection("Rules")]
public class RulesPrefsTests : RulesTestBase
{
    [Theory]
    [InlineData(0, 0, 0, 1, 0)]
    [InlineData(1, 23, 59, 59, 1)]
    [InlineData(1, 0, 0, 0, 1)]
    [InlineData(3, 12, 0, 0, 3)]
    public void DifferenceIsInWholeCalendarDays(int daysBack, int hour, int minute, int second, int expected)
    {
        DateTime saved = DateTime.UtcNow.Date.AddDays(-daysBack).Add(new TimeSpan(hour, minute, second));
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
