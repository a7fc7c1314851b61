using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Same format as ParseLevels, except a value may list variants separated by '|'. The file is
/// parsed three times, taking variant 0, 1 and 2 in turn, so every mission is stored three times.
/// </summary>
[ExecuteInEditMode]
public class ParseLevels_Random : MonoBehaviour
{
    //------------------------------------------------------
    public static ParseLevels_Random Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not run or the object was destroyed.
            if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType<ParseLevels_Random>();
            }
            return _instance;
        }
    }
    private static ParseLevels_Random _instance;
    //------------------------------------------------------

    public string path = "Assets/Resources/";
    public TextAsset targetTextAsset;
    public MissionScriptableObject targetSaveToMissionScriptableObject;

    private List<string> Lines;
    
     void Awake()
    {
        _instance = this; 
    }

    public void LoadLines()
    {
        var text = targetTextAsset.text;
        text.Replace("\r", string.Empty);

        // Blank lines are dropped, so Lines indices do not match file line numbers. "\r" is
        // stripped per line later.
        Lines = targetTextAsset.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }
    /// <summary>
    /// A file with N missions adds 3N profiles, in pass order: all pass-0 missions, then all
    /// pass-1, then all pass-2. The list is never cleared first. callBack0 runs once after all
    /// passes.
    /// </summary>
    public void FilterTextAsset(Action<string> callBack, Action callBack0, Action<MissionScriptableObject> callBack1)
    {
        
        // The pass index is used as the variant index. A value that lists fewer variants keeps
        // its last one for the later passes.
        for(int i=0; i<3;i++)
        {
            FilterTextAsset0(i);
        }

        callBack0.Invoke();

    }
    private void FilterTextAsset0(int iterator)
    {
        Debug.Log("Start Load text files");
        // The asset is reloaded each pass, so every pass sees the same lines.
        LoadLines();
        Debug.Log("Start Parse");

        MissionProfile mission_profile = new MissionProfile();
        bool newmission = false;
        string str = string.Empty;
        int stage = 0;
        for (int l = 0; l < Lines.Count; l++)
        {
            str = Lines[l];
            str = str.Replace("\r", string.Empty).Replace("\t", string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                // A header starts with "DAY " or "Mission "; value text containing either word
                // elsewhere stays a value.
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

                // A header stores the mission in progress exactly once for this pass.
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
                    // Lines before the first "Mission " header fill a profile that is never
                    // stored.
                    mission_profile = new MissionProfile();
                    newmission = true;
                }
                if (stage == 1)
                {
                    string temporally_buffer = str;
                    // The day number is only logged.
                    temporally_buffer = temporally_buffer.Replace("DAY", string.Empty).Replace(" ",string.Empty);
                    int day_number = 0;
                    if (int.TryParse(temporally_buffer, out day_number))
                    {
                        print($"dayNumber = [{day_number}]");
                    }else
                    {
                        print("ERROR dayNumber String could not be parsed.");
                    }
                }

                if (stage == 3)
                {
                    str = str.Replace("\r", string.Empty).Replace("\t",string.Empty);
                    // A value containing ':' splits into extra parts and rejects the line. That
                    // includes a variant containing ':', since the split on ':' happens before the
                    // split on '|'.
                    var splitStr = str.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    if (splitStr.Count == 2)
                    {
                        string newValueStr = splitStr[1];
                            // A value without '|' is used unchanged on every pass. Empty variants
                            // are dropped, so "5||10" counts as two. Example: "kills:5|10|15"
                            // gives 5 on pass 0, 10 on pass 1 and 15 on pass 2; "kills:5|10" gives
                            // 10 on pass 2.
                            var splitStr1 = newValueStr.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            if(splitStr1.Count > 1)
                            {
                                newValueStr = splitStr1[Math.Min(iterator, splitStr1.Count - 1)];
                            }
                        mission_profile = SetMissionProfile(mission_profile,splitStr[0],newValueStr);
                    }
                    else
                    {
                        // l is the index after blank lines were removed, and the message repeats
                        // once per pass.
                        print($"Error in line: {l}.\n"+str);
                    }
                }
            }
        }

        // The last mission of each pass is stored here.
        if(newmission)
        {
            targetSaveToMissionScriptableObject.listMissionProfile.Add(mission_profile);
        }
        Debug.Log("Finish Parse!");
    }
    

    /// <summary>
    /// Keys are case-sensitive. Unknown keys leave the profile unchanged, and the caller assigns
    /// the result back.
    /// </summary>
    private MissionProfile SetMissionProfile(MissionProfile missionProfile, string keyStr, string valueStr)
    {
        var target = missionProfile;

        bool bufBool = false;
        int  bufInt = 0;

        switch (keyStr)
        {
            case "missionTypeDuration":
                 var mtd = GetMissionTypeDurationByStringName(valueStr);
                target.missionTypeDuration = mtd;
                break;
            case "missionBasicGoal":
                var mbg = GetMissionBasicGoalByStringName(valueStr);
                target.missionBasicGoal = mbg;
                break;
            case "mission_time":
                bufInt = ParseInt(valueStr);
                target.mission_time = bufInt;
                
                break;
            case "use_mission_time":
                bufBool = ParseBool(valueStr);
                target.use_mission_time = bufBool;
                break;
            case "survive_time":
                bufInt = ParseInt(valueStr);
                target.survive_time = bufInt;
                break;
            case "survive_without_sprint":
                bufBool = ParseBool(valueStr);
                target.survive_without_sprint = bufBool;
                break;
            case "survive_without_kill":
                bufBool = ParseBool(valueStr);
                target.survive_without_kill = bufBool;
                break;
            case "kills":
                bufInt = ParseInt(valueStr);
                target.kills = bufInt;

                break;
            case "kill_type_character":
                var kill_type_character = GetNameSetProfileByStringName(valueStr);
                target.kill_type_character = kill_type_character;
                break;
            case "kill_only_kill_type_character":
                bufBool = ParseBool(valueStr);
                target.kill_only_kill_type_character = bufBool;
                break;
            case "kill_with_sprint":
                bufBool = ParseBool(valueStr);
                target.kill_with_sprint = bufBool;
                break;
            case "kill_without_sprint":
                bufBool = ParseBool(valueStr);
                target.kill_without_sprint = bufBool;
                break;
            case "win_game_mode":
                bufInt = ParseInt(valueStr);
                target.win_game_mode = bufInt;
                break;
            case "played_game_mode":
                bufInt = ParseInt(valueStr);
                target.played_game_mode = bufInt;
                break;
            case "count_earn_money":
                bufInt = ParseInt(valueStr);
                target.count_earn_money = bufInt;
                break;
            case "game_mode":
                var game_mode = GetGameModeByStringName(valueStr);
                target.game_mode = game_mode;
                break;
            case "play_type_character":
                var play_type_character = GetNameSetProfileByStringName(valueStr);
                target.play_type_character = play_type_character;
                break;
            case "use_play_type_character":
                bufBool = ParseBool(valueStr);
                target.use_play_type_character = bufBool;
                break;
            case "text_mission_completed":
                target.text_mission_completed = valueStr;
                break;
            case "text_title_in_card":
                target.text_title_in_card = valueStr;
                break;
            case "text_description_in_card":
                target.text_description_in_card = valueStr;
                break;
            case "count_award_mission_completed":
                bufInt = ParseInt(valueStr);
                target.count_award_mission_completed = bufInt;
                break;
        }

        return target;
    }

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
            // Int32.MinValue is stored for an unparsable number.
            return Int32.MinValue;
        }
    }
    /// <summary>
    /// Only lowercase "true" and "false" are accepted; anything else yields false.
    /// </summary>
    private bool ParseBool(string str)
    {
        bool outVBool;
        outVBool = false;

        if (str == "true")
        {
            outVBool = true;
        }
        else if (str == "false")
        {
            outVBool = false;
        }
        else
        {
            print("ERROR ParseBool String could not be parsed.");
        }

        return outVBool;
    }

    
    /// <summary>
    /// Unknown names fall back to Session.
    /// </summary>
    private MissionTypeDuration GetMissionTypeDurationByStringName(string keyStr)
    {
        MissionTypeDuration targetProfile = MissionTypeDuration.Session;

        switch (keyStr)
        {
            case "Session":
                targetProfile = MissionTypeDuration.Session;
                break;
            case "Collective":
                targetProfile = MissionTypeDuration.Collective;
                break;
            default:
                print("ERROR GetMissionTypeDurationByStringName String could not be parsed.");
                print("keyStr=" + keyStr);
                break;
        }
        return targetProfile;
    }

    private MissionBasicGoal GetMissionBasicGoalByStringName(string keyStr)
    {
        // Unknown names fall back to KILL.
        MissionBasicGoal targetProfile = MissionBasicGoal.KILL;

        switch (keyStr)
        {
            case "KILL":
                targetProfile = MissionBasicGoal.KILL;
                break;
            case "SURVIVE":
                targetProfile = MissionBasicGoal.SURVIVE;
                break;
            case "PLAYMODE":
                targetProfile = MissionBasicGoal.PLAYMODE;
                break;
            case "WINMODE":
                targetProfile = MissionBasicGoal.WINMODE;
                break;
            case "EARNMONEY":
                targetProfile = MissionBasicGoal.EARNMONEY;
                break;
            default:
                print("ERROR GetMissionBasicGoalByStringName String could not be parsed.");
                print("keyStr="+keyStr);
                break;
        }
        return targetProfile;
    }

    private Equipment.NameSetProfile GetNameSetProfileByStringName(string keyStr)
    {
        // Unknown names fall back to NONE.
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

    private GameMode GetGameModeByStringName(string keyStr)
    {
        // Unknown names fall back to NONE.
        GameMode targetProfile = GameMode.NONE;

        switch (keyStr)
        {
            case "CLASSIC":
                targetProfile = GameMode.CLASSIC;
                break;
            case "KING":
                targetProfile = GameMode.KING;
                break;
            case "TEAM":
                targetProfile = GameMode.TEAM;
                break;
            default:
                print("ERROR GetGameModeByStringName String could not be parsed.");
                print("keyStr=" + keyStr);
                break;
        }
        return targetProfile;
    }
}
