using System;
using System.Collections.Generic;
using Equipment;
using UnityEngine;

/// <summary>
/// Each saved random profile is stored as JSON of this wrapper, under its "missionProfile" field.
/// </summary>
[Serializable]
public class MissionProfileClass
{
    public MissionProfile missionProfile;
}

public class MissionProfileLoadSaver
{
    /// <summary>
    /// Returns an empty list when no random set is saved. InitVars takes that as the signal to roll
    /// a new one.
    /// </summary>
    public static List<MissionProfile> GetListCurrentMissionProfile()
    {
        List<MissionProfile> list = new List<MissionProfile>();

        {
            int length = CPlayerPrefs.GetInt("listMissionProfile_Count", 0);
            MissionProfileClass missionProfile = null;
            for (int i = 0; i < length; i++)
            {
                string jsonListMissionProfile = CPlayerPrefs.GetString("listMissionProfile" + i, string.Empty);
                if (!String.IsNullOrEmpty(jsonListMissionProfile))
                {
                    missionProfile = new MissionProfileClass();
                    JsonUtility.FromJsonOverwrite(jsonListMissionProfile, missionProfile);
                    list.Add(missionProfile.missionProfile);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Stores the count first, then one JSON entry per index. The keys mirror the reader above.
    /// </summary>
    public static void SetListCurrentMissionProfile(List<MissionProfile> listMissionProfile)
    {
        CPlayerPrefs.SetInt("listMissionProfile_Count", listMissionProfile.Count);
        for (int i = 0; i < listMissionProfile.Count; i++)
        {
            var missionProfile = listMissionProfile[i];
            string jsonListMissionProfile = JsonUtility.ToJson(new MissionProfileClass() { missionProfile = missionProfile });
            if (!String.IsNullOrEmpty(jsonListMissionProfile))
            {
                UnityEngine.Debug.Log(jsonListMissionProfile);
                CPlayerPrefs.SetString("listMissionProfile" + i, jsonListMissionProfile);
            }
        }
    }

    /// <summary>
    /// Blanks saved random profiles and zeroes the count, so the next InitVars rolls a new set.
    /// </summary>
    public static void SetListCurrentMissionStateDataToClean()
    {
        int length = CPlayerPrefs.GetInt("listMissionProfile_Count", 0);
        for (int i = 0; i < length; i++)
        {
            CPlayerPrefs.SetString("listMissionProfile" + i, string.Empty);
        }
        CPlayerPrefs.SetInt("listMissionProfile_Count", 0);
    }
}
