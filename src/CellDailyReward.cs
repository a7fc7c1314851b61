/*
 * A daily-reward cell stores an id, a zero-based day and a star count, shows them in two Text
 * fields, and picks one of four display states from how many reward days have been reached.
 * Callers set the values with one of the two init methods, then call UpdateStateByDay. That method
 * chooses the state and turns on only the GameObject paired with it in the serialized list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CellDailyReward : MonoBehaviour
{

    public int id;
    public int day;
    public int stars;

    public Transform CenterPointTr;

    public Text DayText;
    public Text StarText;

    [Serializable]
    public class StateDailyRewardCellGameObject
    {
        public CellDailyReward.StateDailyRewardCell stateDailyRewardCell;
        public GameObject gameObject;
    }

    public enum StateDailyRewardCell
    {
        RANDOM,
        CLOSE,
        TODAY,
        OPEN
    }

    public List<StateDailyRewardCellGameObject> stateDailyRewardCellGameObjectList;
    public StateDailyRewardCell stateDailyRewardCell = StateDailyRewardCell.CLOSE;

    public void InitCellsVars(int id, int day, int stars)
    {
        this.id = id;
        this.day = day;
        this.stars = stars;

        UIUpdateVars();
    }

    public void InitCellsVarsForDayPlus(int day, int stars)
    {
        id = day;
        this.day = day;
        this.stars = stars;

        UIUpdateVars();

    }

    private void UIUpdateVars()
    {
        StarText.text = stars.ToString();
        // Day is zero-based, so day 0 shows as DAY 1; the cell whose day equals MAX_DAY_ID also
        // gets a trailing plus.
        DayText.text = "DAY " + (day+1).ToString();
        if (day == DailyRewardDialog.MAX_DAY_ID)
        {
            DayText.text += "+";
        }
    }

    public void UpdateStateByDay(int dailyRewardDays)
    {
        // The branch is chosen by id but compares day. With dailyRewardDays 2, day 1 is OPEN, day
        // 2 is TODAY and day 3 is CLOSE.
        if (id < DailyRewardDialog.MAX_DAY_ID)
        {
            if (day < dailyRewardDays)
            {
                stateDailyRewardCell = StateDailyRewardCell.OPEN;
            }
            else if (day == dailyRewardDays)
            {
                stateDailyRewardCell = StateDailyRewardCell.TODAY;
            }
            else
            {
                stateDailyRewardCell = StateDailyRewardCell.CLOSE;
            }

        }
        else if (id == DailyRewardDialog.MAX_DAY_ID)
        {
            // The last cell turns RANDOM once the day count has passed its id.
            if (dailyRewardDays > id)
            {
                stateDailyRewardCell = StateDailyRewardCell.RANDOM;

            }
            else if (day == dailyRewardDays)
            {
                stateDailyRewardCell = StateDailyRewardCell.TODAY;
            }
            else
            {
                stateDailyRewardCell = StateDailyRewardCell.CLOSE;
            }

            // Once the special item has been received, the last cell stays RANDOM whatever the
            // count. Its star text becomes ? while the count is still below its id.
            if (Prefs.isWasReceivedSpecialItem)
            {
                stateDailyRewardCell = StateDailyRewardCell.RANDOM;

                if (dailyRewardDays < id)
                {
                    StarText.text = "?";
                }
            }
        }
        
        UpdateState();
    }

    private void UpdateState()
    {
        // An object is active only when its state matches, so a state with no list entry shows
        // nothing.
        foreach (StateDailyRewardCellGameObject s in stateDailyRewardCellGameObjectList)
        {
            if (s.stateDailyRewardCell == stateDailyRewardCell)
            {
                s.gameObject.SetActive(true);
            }
            else
            {
                s.gameObject.SetActive(false);
            }
        }

    }

}
