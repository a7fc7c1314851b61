/*
 * Writes a former session's streak, last reward date and special-item flag into a fresh save
 * through LaunchAfter, launches on it, and then reads the dialog found in the scene. The theories
 * check when the dialog is offered and how the streak moves, which state each of the seven cells
 * shows, whether the special-item flag changes, and what the last cell's star text shows. They
 * also check that calling Claim twice credits the day's gems only once and closes the dialog.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Cell = CellDailyReward.StateDailyRewardCell;

/// <summary>
/// The daily reward: the dialog offered at launch on a new day, the streak of consecutive days,
/// the cells' states, the last day's special item flag, Claim crediting the day's gems.
/// </summary>
[Collection("Rules")]
public class RulesDailyRewardTests : RulesTestBase
{
    /// <summary>Launches on a save whose last reward was daysAgo days ago (-1: never) after a streak of savedDays.</summary>
    DailyRewardDialog LaunchAfter(int daysAgo, int savedDays, bool specialReceived = false)
    {
        LaunchWith(() =>
        {
            Prefs.dailyRewardDays = savedDays;
            // An empty date stands for "never rewarded". Any other date is written by DateDaysAgo.
            Prefs.dailyRewardLastDate = daysAgo < 0 ? "" : DateDaysAgo(daysAgo);
            Prefs.isWasReceivedSpecialItem = specialReceived;
        });
        // FindObjectOfType returns null when no dialog was opened, and the theories treat that as
        // "not offered".
        return Object.FindObjectOfType<DailyRewardDialog>();
    }

    /// <summary>
    /// Case by case: never rewarded is offered with a streak of 0. Yesterday with a streak of 2
    /// grows it to 3. Three days ago resets it to 0. Today offers nothing and leaves the streak at
    /// 2.
    /// </summary>
    [Theory]
    [InlineData(-1, 2, true, 0)]
    [InlineData(1, 2, true, 3)]
    [InlineData(3, 2, true, 0)]
    [InlineData(0, 2, false, 2)]
    public void NewDayOffersTheDialogAndTheStreakGrowsOnlyOnConsecutiveDays(int daysAgo, int savedDays, bool offered, int expectedDays)
    {
        DailyRewardDialog dialog = LaunchAfter(daysAgo, savedDays);

        Assert.Equal(offered, dialog != null);
        Assert.Equal(expectedDays, Prefs.dailyRewardDays);
        if (offered)
        {
            Assert.Equal(expectedDays, dialog.dailyRewardDays);
            // Offering the dialog rewrites the last date to today, a difference of 0 days.
            Assert.Equal(0, TimeProvider.GetDifferenceDays(Prefs.dailyRewardLastDate));
        }
    }

    [Theory]
    [InlineData(1, false, "OOTCCCC", false, "1000")]
    [InlineData(5, false, "OOOOOOT", true, "1000")]
    [InlineData(6, false, "OOOOOOR", false, "random")]
    [InlineData(1, true, "OOTCCCR", true, "?")]
    public void CellsShowPastTodayAndLaterDaysAndTheLastDayGivesTheSpecialItemOnce(int savedDays, bool specialBefore, string states, bool specialAfter, string lastStars)
    {
        DailyRewardDialog dialog = LaunchAfter(1, savedDays, specialBefore);
        Assert.NotNull(dialog);

        // Each cell is reduced to the first character of its state name, in order, so the row
        // reads as one seven-letter string.
        string shown = string.Concat(dialog.cellDailyRewardList.Select(c => c.stateDailyRewardCell.ToString()[0]));
        Assert.Equal(states, shown);
        // In every cell only the child object matching its current state may be active.
        foreach (CellDailyReward cell in dialog.cellDailyRewardList)
            foreach (CellDailyReward.StateDailyRewardCellGameObject s in cell.stateDailyRewardCellGameObjectList)
                Assert.Equal(s.stateDailyRewardCell == cell.stateDailyRewardCell, s.gameObject.activeSelf);
        Assert.Equal(specialAfter, Prefs.isWasReceivedSpecialItem);

        string stars = dialog.cellDailyRewardList.Last().StarText.text;
        // A random last cell must parse as an integer from minStarsForRandom up to
        // maxStarsForRandom - 1, so the upper bound is exclusive.
        if (lastStars == "random") Assert.InRange(int.Parse(stars), dialog.minStarsForRandom, dialog.maxStarsForRandom - 1);
        else Assert.Equal(lastStars, stars);
    }

    [Theory]
    [InlineData(-1, 0, 100)]
    [InlineData(1, 4, 700)]
    public void ClaimCreditsExactlyTheDaysGemsOnce(int daysAgo, int savedDays, int gems)
    {
        DailyRewardDialog dialog = LaunchAfter(daysAgo, savedDays);
        CurrencyController.SetBalance(50);

        // Claim is called twice. For a streak of 4 rewarded yesterday the balance must go from 50
        // to 750, not 1450.
        dialog.Claim();
        dialog.Claim();
        Engine.Run(5f);

        Assert.Equal(50 + gems, CurrencyController.GetBalance());
        // After 5 seconds of engine time the dialog must be destroyed, which Unity's == reports as
        // null.
        Assert.True(dialog == null);
    }
}
