/*
 * Parses the same mission text format as ParseLevels, but runs the whole parse three times to
 * build three variants of every mission. FilterTextAsset calls FilterTextAssetVariant with pass
 * indexes 0, 1 and 2. Each pass reloads the lines, walks headers and key:value lines with the same
 * state machine, and appends its profiles to the target MissionScriptableObject's list. A value
 * may list alternatives separated by '|', and the pass index picks which one a pass uses. Shared
 * helpers turn the chosen text into ints, bools and enums, printing an error and returning a
 * fallback for text they don't recognise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class ParseLevels_Random : MonoBehaviour
{
    //------------------------------------------------------
    public static ParseLevels_Random Instance
    {
        // Falls back to a scene search when Awake has not yet set the field. ExecuteInEditMode
        // makes Awake run in the editor as well.
        get
        {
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
    /// <summary>
    /// Must be set before FilterTextAsset. It is read once per pass, so three times per call.
    /// </summary>
    public TextAsset targetTextAsset;
    /// <summary>
    /// Receives the profiles of all three passes. Its listMissionProfile must already exist,
    /// because entries are added to it directly.
    /// </summary>
    public MissionScriptableObject targetSaveToMissionScriptableObject;

    /// <summary>
    /// Filled anew at the start of every pass. No pass reads lines left by an earlier one.
    /// </summary>
    private List<string> Lines;
    
     void Awake()
    {
        _instance = this; 
    }

    /// <summary>
    /// Splits on "\n" only. A trailing "\r" from Windows line ends is stripped per line during the
    /// pass, and the entry is skipped if nothing else is left.
    /// </summary>
    public void LoadLines()
    {
        Lines = targetTextAsset.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }
    /// <summary>
    /// A file with N missions adds 3N profiles, in pass order: all pass-0 missions, then all
    /// pass-1, then all pass-2. The list is never cleared first. onFinished runs once after all
    /// passes.
    /// </summary>
    public void FilterTextAsset(Action<string> callBack, Action onFinished, Action<MissionScriptableObject> callBack1)
    {
        
        // The pass index is used as the variant index. A value that lists fewer variants keeps
        // its last one for the later passes.
        for(int i=0; i<3;i++)
        {
            FilterTextAssetVariant(i);
        }

        // Runs once, after the third pass, not once per pass.
        onFinished.Invoke();

    }
    /// <summary>
    /// Each pass starts with its own placeholder profile and newmission set to false. Between
    /// passes, only the target list carries over.
    /// </summary>
    private void FilterTextAssetVariant(int variantIndex)
    {
        Debug.Log("Start Load text files");
        LoadLines();
        Debug.Log("Start Parse");

        // A placeholder. Key lines before the first "Mission " header write into it, but it is
        // never stored, because newmission is still false.
        MissionProfile mission_profile = new MissionProfile();
        bool newmission = false;
        string str = string.Empty;
        // 1 is a DAY header, 2 is a Mission header, 3 is a key:value line. It is set again for
        // every non-blank line.
        int stage = 0;
        for (int l = 0; l < Lines.Count; l++)
        {
            str = Lines[l];
            // Tabs are removed anywhere in the line, including inside '|'-separated variants, so
            // "kills:5\t|10" gives the variants "5" and "10".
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

                // Any header closes the mission being built. newmission stops a second store when
                // a DAY line and a Mission line follow each other.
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
                    // not carry values over from the previous mission on the same pass.
                    mission_profile = new MissionProfile();
                    newmission = true;
                }
                if (stage == 1)
                {
                    string dayText = str;
                    // Removes every "DAY" and every space, so "DAY 3" gives 3. The number is only
                    // printed, on each of the three passes.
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
                    // The colon split comes first, so a value may contain '|' but not ':'.
                    // Example: "kills:5|10" gives two pieces, while "text_title_in_card:A:B" gives
                    // three and is rejected. Pieces are not trimmed, so "kills :5" matches no key.
                    var keyAndValue = str.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    if (keyAndValue.Count == 2)
                    {
                        // Text values can vary by pass as well: "text_title_in_card:Easy|Hard"
                        // stores "Easy" on pass 0 and "Hard" on passes 1 and 2.
                        string newValueStr = keyAndValue[1];
                            // A value without '|' is used unchanged on every pass. Empty variants
                            // are dropped, so "5||10" counts as two. Example: "kills:5|10|15"
                            // gives 5 on pass 0, 10 on pass 1 and 15 on pass 2; "kills:5|10" gives
                            // 10 on pass 2.
                            var variants = newValueStr.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            // Only two or more pieces trigger selection. "5|" splits into one
                            // piece, so the value stays "5|" with the '|' included.
                            if(variants.Count > 1)
                            {
                                newValueStr = variants[Math.Min(variantIndex, variants.Count - 1)];
                            }
                        mission_profile = SetMissionProfile(mission_profile,keyAndValue[0],newValueStr);
                    }
                    else
                    {
                        // l indexes Lines after empty entries were removed, so it can be lower
                        // than the line's place in the file. The same line is reported once per
                        // pass.
                        print($"Error in line: {l}.\n"+str);
                    }
                }
            }
        }

        // The last mission has no following header to close it, so it is stored here, once per
        // pass.
        if(newmission)
        {
            targetSaveToMissionScriptableObject.listMissionProfile.Add(mission_profile);
        }
        Debug.Log("Finish Parse!");
    }
    

    /// <summary>
    /// Receives a value that has already been narrowed to this pass's variant. Keys must match
    /// exactly, including case. An unknown key changes nothing and prints nothing, and a repeated
    /// key keeps its last value.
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
                // A variant that doesn't parse gives Int32.MinValue through ParseInt. Only that
                // pass's profile gets it, while the other passes keep their own values.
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
                // Example: "kills:3|6|9" gives kills of 3, 6 and 9 on the three copies of this
                // mission.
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
                // Text values are stored as the chosen variant, after tab removal and without
                // trimming.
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
    /// 0. int.TryParse accepts leading and trailing spaces, so "5| 10" still gives 5 and 10.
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
    /// Accepts only lowercase "true" and "false". Any other text prints an error and yields false.
    /// Example: "true|false" gives true on pass 0 and false on passes 1 and 2.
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
