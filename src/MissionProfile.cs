/*
 * Defines the mission description and stores the current random mission list in CPlayerPrefs.
 * MissionProfileLoadSaver writes a count key plus one JSON string per slot, each holding a profile
 * inside a MissionProfileClass. It reads the slots back in order. Cleaning blanks the slots and
 * zeroes the count, so the next read returns an empty list.
 */
using System;
using System.Collections.Generic;
using static Equipment;
using UnityEngine;

/// <summary>
/// One mission as ParseLevels reads it: goal, duration kind, targets (a target of 0 is not
/// checked), conditions, card texts and award. Also used as a counter holder by MissionStateData.
/// </summary>
[Serializable]
public class MissionProfile
{
    public MissionTypeDuration missionTypeDuration;
    public MissionBasicGoal missionBasicGoal;

    /// <summary>
    /// Time limit compared with CounterManager's session time; read only when use_mission_time is
    /// set.
    /// </summary>
    public int mission_time;
    public bool use_mission_time;

    public int survive_time;
    public bool survive_without_sprint;
    public bool survive_without_kill;

    public int kills;
    public NameSetProfile kill_type_character;
    /// <summary>
    /// The kill-source flags are read in the order with sprint, without sprint, then this character
    /// set only; the first set flag wins.
    /// </summary>
    public bool kill_only_kill_type_character;
    public bool kill_with_sprint;
    public bool kill_without_sprint;

    public int win_game_mode;
    public int played_game_mode;
    public int count_earn_money;

    // The parser has no name for ALL, so a mission without a game_mode line tracks in every mode.
    public GameMode game_mode = GameMode.ALL;
    public NameSetProfile play_type_character;
    public bool use_play_type_character;

    public string text_mission_completed;
    public string text_title_in_card;
    public string text_description_in_card;

    /// <summary>
    /// Also the key that sorts random-config profiles into award tiers.
    /// </summary>
    public int count_award_mission_completed;
}

[Serializable]
public class MissionProfileClass
{
    public MissionProfile missionProfile;
}

public class MissionProfileLoadSaver
{
    public static List<MissionProfile> GetListCurrentMissionProfile()
    {
        List<MissionProfile> list = new List<MissionProfile>();

        // Slots are read up to the saved count and empty ones are skipped, so the result can be
        // shorter than the count.
        int length = CPlayerPrefs.GetInt("listMissionProfile_Count", 0);
        MissionProfileClass wrapper = null;
        for (int i = 0; i < length; i++)
        {
            string jsonListMissionProfile = CPlayerPrefs.GetString("listMissionProfile" + i, string.Empty);
            if (!String.IsNullOrEmpty(jsonListMissionProfile))
            {
                wrapper = new MissionProfileClass();
                JsonUtility.FromJsonOverwrite(jsonListMissionProfile, wrapper);
                list.Add(wrapper.missionProfile);
            }
        }

        return list;
    }

    public static void SetListCurrentMissionProfile(List<MissionProfile> listMissionProfile)
    {
        // Slots past the new count keep their old text but are not read, since reading stops at
        // the count.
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

    public static void SetListCurrentMissionStateDataToClean()
    {
        int length = CPlayerPrefs.GetInt("listMissionProfile_Count", 0);
        for (int i = 0; i < length; i++)
        {
            // Blanked rather than deleted; the zero count below is what makes the next read empty.
            CPlayerPrefs.SetString("listMissionProfile" + i, string.Empty);
        }
        CPlayerPrefs.SetInt("listMissionProfile_Count", 0);
    }
}
