/*
 * Holds one static score shared by all callers. SetBalance replaces the score and fires
 * onBalanceChanged. CreditBalance adds to the score, fires the same event and also reports the
 * added amount through onBallanceIncreased.
 */
using System;

public class ScoreController
{
    public static Action<int> onBallanceIncreased;

    private static int CurrentScore;

    public static int GetBalance()
    {
        return CurrentScore;
    }

    public static void SetBalance(int value)
    {
        CurrentScore = value;
        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }
    }

    public static void CreditBalance(int value)
    {
        CurrentScore += value;

        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }

        if (onBallanceIncreased != null)
        {
            onBallanceIncreased(value);
        }
    }

    public static Action onBalanceChanged = null;

}
