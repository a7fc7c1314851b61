/*
 * Reads a text asset of mission definitions and appends one MissionProfile per mission to a
 * MissionScriptableObject's list. FilterTextAsset splits the text into lines and walks them with a
 * small state value. A line starting "Mission " opens a new profile, a line starting "DAY " only
 * prints its number, and any other line is a key:value pair written into the current profile by
 * SetMissionProfile. A profile is stored when the next header arrives or when the text ends. The
 * value helpers turn text into ints, bools and enums, printing an error and returning a fallback
 * for text they don't recognise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class ParseLevels : MonoBehaviour
{
    //------------------------------------------------------
    public static ParseLevels Instance
    {
        // Falls back to a scene search when Awake has not yet set the field. ExecuteInEditMode
        // makes Awake run in the editor as well.
        get
        {
            if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType<ParseLevels>();
            }
            return _instance;
        }
    }
    private static ParseLevels _instance;
    //------------------------------------------------------

    public string path = "Assets/Resources/";
    /// <summary>
    /// Must be set before FilterTextAsset, since LoadLines reads its text directly.
    /// </summary>
    public TextAsset targetTextAsset;
    /// <summary>
    /// Receives every parsed profile. Its listMissionProfile must already exist, because entries
    /// are added to it directly.
    /// </summary>
    public MissionScriptableObject targetSaveToMissionScriptableObject;

    /// <summary>
    /// Filled anew by LoadLines on each parse.
    /// </summary>
    private List<string> Lines;
    
   void Awake()
    {
        _instance = this; 
    }
    
    /// <summary>
    /// Splits on "\n" only. Example: "Mission 1\r\n\r\nkills:5" gives "Mission 1\r", "\r" and
    /// "kills:5". FilterTextAsset later strips the "\r", so the middle entry becomes empty and is
    /// skipped.
    /// </summary>
    public void LoadLines()
    {
        Lines = targetTextAsset.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>
    /// Appends to the existing list without clearing it, so each run adds the file's missions
    /// again. onFinished runs after the last mission is stored.
    /// </summary>
    public void FilterTextAsset(Action<string> callBack, Action onFinished, Action<MissionScriptableObject> callBack1)
    {
        Debug.Log("Start Load text files");
        LoadLines();
        Debug.Log("Start Parse");


        // A placeholder. Key lines before the first "Mission " header write into it, but it is
        // never stored, because newmission stays false until a Mission header.
        MissionProfile mission_profile = new MissionProfile();
        bool newmission = false;
        string str = string.Empty;
        // 1 is a DAY header, 2 is a Mission header, 3 is a key:value line. It is set again for
        // every non-blank line.
        int stage = 0;
        for (int l = 0; l < Lines.Count; l++)
        {
            str = Lines[l];
            // Tabs are removed anywhere in the line, values included, so "text_title_in_card:A\tB"
            // stores "AB".
            str = str.Replace("\r", string.Empty).Replace("\t", string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                // A header starts with "DAY " or "Mission ". A value line whose text contains
                // either word elsewhere stays a value.
                if (str.StartsWith("DAY "))
                {
                    stage = 1;
                }
                else if (str.StartsWith("Mission "))
                {
                    stage = 2;
                }
                else
                {
                    stage = 3;
                }

                // Any header closes the mission being built. newmission stops a second store of
                // the same profile; for example, in "Mission 1", "DAY 2", "Mission 2", the DAY
                // line stores mission 1 and the next header adds nothing.
                if (stage == 1 || stage == 2)
                {
                    if (newmission)
                    {
                        targetSaveToMissionScriptableObject.listMissionProfile.Add(mission_profile);
                        newmission = false;
                    }
                }

                if (stage == 2)
                {
                    // A fresh profile with defaults, so keys missing from this mission's block do
                    // not carry values over from the previous mission.
                    mission_profile = new MissionProfile();
                    newmission = true;
                }
                if (stage == 1)
                {
                    string dayText = str;
                    // Removes every "DAY" and every space, so "DAY 12" gives 12. The number is
                    // only printed and never reaches a profile.
                    dayText = dayText.Replace("DAY", string.Empty).Replace(" ",string.Empty);
                    int day_number = 0;
                    if (int.TryParse(dayText, out day_number))
                    {
                        print($"dayNumber = [{day_number}]");
                    }else
                    {
                        print("ERROR dayNumber String could not be parsed.");
                    }
                }

                if (stage == 3)
                {
                    // Splits on every ':' and drops empty pieces, so a line needs exactly one
                    // colon with text on both sides. "kills:5" gives two pieces;
                    // "text_title_in_card:Note: go" gives three and "kills:" gives one, and both
                    // of those are rejected. Pieces are not trimmed, so "kills :5" matches no key.
                    var keyAndValue = str.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    if (keyAndValue.Count == 2)
                    {
                        mission_profile = SetMissionProfile(mission_profile,keyAndValue[0],keyAndValue[1]);
                    }
                    else
                    {
                        // l indexes Lines after empty entries were removed, so it can be lower
                        // than the line's place in the file.
                        print($"Error in line: {l}.\n"+str);
                    }
                }
            }
        }

        // The last mission has no following header to close it, so it is stored here.
        if(newmission)
        {
            targetSaveToMissionScriptableObject.listMissionProfile.Add(mission_profile);
        }
        onFinished.Invoke();
        Debug.Log("Finish Parse!");
    }
    

    /// <summary>
    /// Keys must match exactly, including case. An unknown key changes nothing and prints nothing.
    /// A key given twice in one mission keeps its last value. The same profile is returned, so the
    /// caller keeps working on it.
    /// </summary>
    private MissionProfile SetMissionProfile(MissionProfile missionProfile, string keyStr, string valueStr)
    {
        switch (keyStr)
        {
            case "missionTypeDuration":
                missionProfile.missionTypeDuration = GetMissionTypeDurationByStringName(valueStr);
                break;
            case "missionBasicGoal":
                missionProfile.missionBasicGoal = GetMissionBasicGoalByStringName(valueStr);
                break;
            case "mission_time":
                missionProfile.mission_time = ParseInt(valueStr);
                break;
            case "use_mission_time":
                missionProfile.use_mission_time = ParseBool(valueStr);
                break;
            case "survive_time":
                missionProfile.survive_time = ParseInt(valueStr);
                break;
            case "survive_without_sprint":
                missionProfile.survive_without_sprint = ParseBool(valueStr);
                break;
            case "survive_without_kill":
                missionProfile.survive_without_kill = ParseBool(valueStr);
                break;
            case "kills":
                missionProfile.kills = ParseInt(valueStr);
                break;
            case "kill_type_character":
                missionProfile.kill_type_character = GetNameSetProfileByStringName(valueStr);
                break;
            case "kill_only_kill_type_character":
                missionProfile.kill_only_kill_type_character = ParseBool(valueStr);
                break;
            case "kill_with_sprint":
                missionProfile.kill_with_sprint = ParseBool(valueStr);
                break;
            case "kill_without_sprint":
                missionProfile.kill_without_sprint = ParseBool(valueStr);
                break;
            case "win_game_mode":
                missionProfile.win_game_mode = ParseInt(valueStr);
                break;
            case "played_game_mode":
                missionProfile.played_game_mode = ParseInt(valueStr);
                break;
            case "count_earn_money":
                missionProfile.count_earn_money = ParseInt(valueStr);
                break;
            case "game_mode":
                missionProfile.game_mode = GetGameModeByStringName(valueStr);
                break;
            case "play_type_character":
                missionProfile.play_type_character = GetNameSetProfileByStringName(valueStr);
                break;
            case "use_play_type_character":
                missionProfile.use_play_type_character = ParseBool(valueStr);
                break;
            case "text_mission_completed":
                // Text values are stored as written, after tab removal and without trimming.
                missionProfile.text_mission_completed = valueStr;
                break;
            case "text_title_in_card":
                missionProfile.text_title_in_card = valueStr;
                break;
            case "text_description_in_card":
                missionProfile.text_description_in_card = valueStr;
                break;
            case "count_award_mission_completed":
                missionProfile.count_award_mission_completed = ParseInt(valueStr);
                break;
        }

        return missionProfile;
    }

    /// <summary>
    /// Returns Int32.MinValue on text that doesn't parse, so a failed number differs from a written
    /// 0. Example: "5" gives 5, while "five" gives -2147483648. int.TryParse accepts leading and
    /// trailing spaces, so " 5" also gives 5.
    /// </summary>
    private int ParseInt(string str)
    {
        int outValueInt = 0;
        if (int.TryParse(str, out outValueInt))
        {
            return outValueInt;
        }
        else
        {
            print("ERROR ParseValue String could not be parsed.");
            return Int32.MinValue;
        }
    }
    /// <summary>
    /// Accepts only lowercase "true" and "false". Anything else, such as "True", prints an error
    /// and yields false.
    /// </summary>
    private bool ParseBool(string str)
    {
        bool result = false;

        if (str == "true")
        {
            result = true;
        }
        else if (str == "false")
        {
            result = false;
        }
        else
        {
            print("ERROR ParseBool String could not be parsed.");
        }

        return result;
    }

    
    /// <summary>
    /// Unknown text prints an error and falls back to Session, the same value a valid "Session"
    /// gives.
    /// </summary>
    private MissionTypeDuration GetMissionTypeDurationByStringName(string keyStr)
    {
        MissionTypeDuration result = MissionTypeDuration.Session;

        switch (keyStr)
        {
            case "Session":
                result = MissionTypeDuration.Session;
                break;
            case "Collective":
                result = MissionTypeDuration.Collective;
                break;
            default:
                print("ERROR GetMissionTypeDurationByStringName String could not be parsed.");
                print("keyStr=" + keyStr);
                break;
        }
        return result;
    }

    /// <summary>
    /// Unknown text prints an error and falls back to KILL, the same as a valid "KILL".
    /// </summary>
    private MissionBasicGoal GetMissionBasicGoalByStringName(string keyStr)
    {
        MissionBasicGoal result = MissionBasicGoal.KILL;

        switch (keyStr)
        {
            case "KILL":
                result = MissionBasicGoal.KILL;
                break;
            case "SURVIVE":
                result = MissionBasicGoal.SURVIVE;
                break;
            case "PLAYMODE":
                result = MissionBasicGoal.PLAYMODE;
                break;
            case "WINMODE":
                result = MissionBasicGoal.WINMODE;
                break;
            case "EARNMONEY":
                result = MissionBasicGoal.EARNMONEY;
                break;
            default:
                print("ERROR GetMissionBasicGoalByStringName String could not be parsed.");
                print("keyStr="+keyStr);
                break;
        }
        return result;
    }

    /// <summary>
    /// Unknown text prints an error and yields NONE, which no input text maps to directly.
    /// </summary>
    private Equipment.NameSetProfile GetNameSetProfileByStringName(string keyStr)
    {
        Equipment.NameSetProfile targetProfile = Equipment.NameSetProfile.NONE;

        switch (keyStr)
        {
            case "PYGMY":
                targetProfile = Equipment.NameSetProfile.PYGMY;
                break;
            case "INDIAN":
                targetProfile = Equipment.NameSetProfile.INDIAN;
                break;
            case "DARK_LORD":
                targetProfile = Equipment.NameSetProfile.DARK_LORD;
                break;
            case "ELF":
                targetProfile = Equipment.NameSetProfile.ELF;
                break;
            case "KNIGHT":
                targetProfile = Equipment.NameSetProfile.KNIGHT;
                break;
            case "VIKING":
                targetProfile = Equipment.NameSetProfile.VIKING;
                break;
            case "ANGEL":
                targetProfile = Equipment.NameSetProfile.ANGEL;
                break;
            case "SAMURAI":
                targetProfile = Equipment.NameSetProfile.SAMURAI;
                break;
            case "RAGNAROK":
                targetProfile = Equipment.NameSetProfile.RAGNAROK;
                break;
            default:
                print("ERROR GetNameSetProfileByStringName String could not be parsed.");
                print("keyStr=" + keyStr);
                break;
        }
        return targetProfile;
    }

    /// <summary>
    /// Unknown text prints an error and yields NONE. Only "CLASSIC", "KING" and "TEAM" set a mode.
    /// </summary>
    private GameMode GetGameModeByStringName(string keyStr)
    {
        GameMode result = GameMode.NONE;

        switch (keyStr)
        {
            case "CLASSIC":
                result = GameMode.CLASSIC;
                break;
            case "KING":
                result = GameMode.KING;
                break;
            case "TEAM":
                result = GameMode.TEAM;
                break;
            default:
                print("ERROR GetGameModeByStringName String could not be parsed.");
                print("keyStr=" + keyStr);
                break;
        }
        return result;
    }
}
