using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The day count that the daily reward and the missions rest on, and the control point of the
/// gems' curved flight.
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

    [Theory]
    [InlineData(0f, 2f, 0f, 3f)]
    [InlineData(0.5f, 2f, 2f, 3f)]
    [InlineData(-0.4f, 2f, -1.6f, 3f)]
    public void MiddlePointIsTheMidpointMovedSidewaysByOffsetTimesDistance(float offset, float x, float y, float z)
    {
        Vector3 middle = CUtils.GetMiddlePoint(new Vector3(0, 0, 2), new Vector3(4, 0, 4), offset);
        Assert.Equal(x, middle.x, 3);
        Assert.Equal(y, middle.y, 3);
        Assert.Equal(z, middle.z, 3);
    }
}
