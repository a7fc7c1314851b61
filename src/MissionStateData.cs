/*
 * Holds one mission's progress and saves the current list of entries in CPlayerPrefs. Each entry
 * keeps a per-session counter and a carried-over global counter, both MissionProfile objects, plus
 * completion, toast and award flags. MissionStateDataLoadSaver stores the entries as numbered JSON
 * strings with a count key. It also stores the random-missions switch and the fixed-mission index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionStateData
{
    public MissionProfile missionProfileCounterSession;
    public MissionProfile missionProfileCounterGlobal;
    /// <summary>
    /// Once true, progress updates and completion checks skip this mission.
    /// </summary>
    public bool isCompleted;
    public bool isShowedMissionCompleted;
    public bool isAwardCollected;
}

public class MissionStateDataLoadSaver
{

    public static bool needUseRandomMissions
    {
        get { return CPlayerPrefs.GetBool("needUseRandomMissions", false); }
        set { CPlayerPrefs.SetBool("needUseRandomMissions", value); }
    }

    /// <summary>
    /// Start of the three-mission window in the fixed config; moved forward by three on each new
    /// day.
    /// </summary>
    public static int indexLastMissionProfile
    {
        get { return CPlayerPrefs.GetInt("indexLastMissionProfile"); }
        set { CPlayerPrefs.SetInt("indexLastMissionProfile", value); }
    }

    public static List<MissionStateData> GetListCurrentMissionStateData()
    {
        List<MissionStateData> list = new List<MissionStateData>();
        int length = CPlayerPrefs.GetInt("listCurrentMissionStateData_Count", 0);
        MissionStateData missionStateData = null;
        for (int i = 0; i < length; i++)
        {
            string jsonMissionStateData = CPlayerPrefs.GetString("listCurrentMissionStateData" + i, string.Empty);
            if (!String.IsNullOrEmpty(jsonMissionStateData))
            {
                missionStateData = new MissionStateData();
                // The nested counters are restored too, since MissionProfile is serializable.
                JsonUtility.FromJsonOverwrite(jsonMissionStateData, missionStateData);
                list.Add(missionStateData);
            }
        }
        return list;
    }

    public static void SetListCurrentMissionStateData(List<MissionStateData> listCurrentMissionStateData)
    {
        // The count is written first, and every entry is written again on each call.
        CPlayerPrefs.SetInt("listCurrentMissionStateData_Count", listCurrentMissionStateData.Count);
        for (int i = 0; i < listCurrentMissionStateData.Count; i++)
        {
            MissionStateData missionStateData = listCurrentMissionStateData[i];
            string jsonMissionStateData = JsonUtility.ToJson(missionStateData);
            if (!String.IsNullOrEmpty(jsonMissionStateData))
            {
                CPlayerPrefs.SetString("listCurrentMissionStateData" + i, jsonMissionStateData);
            }
        }
    }

    /// <summary>
    /// Blanks the slots and zeroes the count so the next load is empty and fresh state gets built.
    /// </summary>
    public static void SetListCurrentMissionStateDataToClean()
    {
        int length = CPlayerPrefs.GetInt("listCurrentMissionStateData_Count", 0);
        for (int i = 0; i < length; i++)
        {
            CPlayerPrefs.SetString("listCurrentMissionStateData" + i, string.Empty);
        }
        CPlayerPrefs.SetInt("listCurrentMissionStateData_Count", 0);
    }


}
