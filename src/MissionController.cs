/*
 * Runs daily missions: chooses a mission set, tracks its progress during a game session and marks
 * missions complete. When TimeProvider reports a new day, InitVars takes the next three missions
 * from the fixed config in order. Once that list is used up, it draws one mission from each award
 * tier of the random config instead. Profiles and per-mission state live in two parallel lists
 * that must keep the same length and order. UpdateAll copies CounterManager figures into session
 * counters and checks targets; OnFinishSession folds session counters into global ones, saves them
 * and checks again. Completion shows a toast once and adds the award to Prefs.totalAwardCount.
 */
using System;
using System.Collections.Generic;
using static Equipment;
using UnityEngine;

public class MissionController : MonoBehaviour
{
    private static MissionController _instance;

    public MissionScriptableObject config;
    public MissionScriptableObject config_Random;

    /// <summary>
    /// Award amounts that sort random-config missions into tiers; a profile whose award matches
    /// none of the three is never drawn.
    /// </summary>
    public int config_Random_Count_Award_Easy = 500;
    public int config_Random_Count_Award_Medium = 1000;
    public int config_Random_Count_Award_Hard = 1500;

    /// <summary>
    /// Filled once by InitConfigVars from Awake.
    /// </summary>
    private List<MissionProfile> config_Random_Award_Easy = new List<MissionProfile>();
    private List<MissionProfile> config_Random_Award_Medium = new List<MissionProfile>();
    private List<MissionProfile> config_Random_Award_Hard = new List<MissionProfile>();

    /// <summary>
    /// Tiers in easy, medium, hard order; the random draw takes one mission from each, in that
    /// order.
    /// </summary>
    private List<List<MissionProfile>> config_Random_Award_List = new List<List<MissionProfile>>();


    /// <summary>
    /// Parallel to listCurrentMissionStateData: entry i of each belongs to the same mission, and
    /// the loops below index both by the state list's count.
    /// </summary>
    public List<MissionProfile> listCurrentMissionProfile = new List<MissionProfile>();
    public List<MissionStateData> listCurrentMissionStateData = new List<MissionStateData>();

    /// <summary>
    /// Set only after InitVars loads a mission set; the session and check entry points return early
    /// until then.
    /// </summary>
    public bool isInitialized = false;
    /// <summary>
    /// These two flags bracket one game: UpdateAll works only after OnStartSession and before
    /// OnFinishSession.
    /// </summary>
    public bool isStartedSession = false;
    public bool isFinishedSession = false;

    public static MissionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionController>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        // The tiers must exist before InitVars can draw random missions.
        InitConfigVars();
    }

    /// <summary>
    /// Builds the list from one accepted draw per tier in config_Random_Award_List.
    /// </summary>
    private List<MissionProfile> GetNewListCurrentMissionProfile_Random(int count)
    {
        List<MissionProfile> list = new List<MissionProfile>();

        List<int> takenIndices = new List<int>();
        Dictionary<MissionBasicGoal, int> goalCounts = new Dictionary<MissionBasicGoal, int>();

        for (int k = 0; k < config_Random_Award_List.Count; k++)
        {
            List<MissionProfile> listAward = config_Random_Award_List[k];
            while (true)
            {
                // A rejected draw only tries another index from the same tier.
                int index = UnityEngine.Random.Range(0, listAward.Count);

                // Positions taken in earlier tiers are refused in later tiers too, while this tier
                // still has a position that is not taken.
                if (takenIndices.Contains(index) && takenIndices.FindAll(i => i < listAward.Count).Count < listAward.Count) continue;

                MissionProfile missionProfile = listAward[index];

                // Draws are counted per goal across all tiers, and a draw whose goal count passes
                // two is rejected. E.g. KILL taken in the easy and medium tiers makes a KILL draw
                // in the hard tier the third, so it is redrawn.
                if (goalCounts.ContainsKey(missionProfile.missionBasicGoal))
                {
                    goalCounts[missionProfile.missionBasicGoal]++;
                }
                else
                {
                    goalCounts.Add(missionProfile.missionBasicGoal, 1);
                }

                if (goalCounts[missionProfile.missionBasicGoal] > 2) continue;

                list.Add(missionProfile);
                // Remembered so later tiers avoid the same position, following the rule above.
                takenIndices.Add(index);

                break;
            }
        }
        return list;
    }
    /// <summary>
    /// Copies up to count profiles starting at fromIndex and returns fewer near the end of the
    /// config; e.g. 10 profiles with fromIndex 9 give one.
    /// </summary>
    private List<MissionProfile> GetNewListCurrentMissionProfile(int fromIndex, int count)
    {
        List<MissionProfile> list = new List<MissionProfile>();
        for (int i = 0, k = fromIndex; i < count && k < config.listMissionProfile.Count; k++, i++)
        {
            MissionProfile missionProfile = config.listMissionProfile[k];
            list.Add(missionProfile);
        }
        return list;
    }
    /// <summary>
    /// Fresh entries with zeroed session and global counters, one per profile.
    /// </summary>
    private List<MissionStateData> GetNewListCurrentMissionStateData(int count)
    {
        List<MissionStateData> list = new List<MissionStateData>();
        for (int i = 0; i < count; i++)
        {
            MissionStateData missionStateData = new MissionStateData();
            missionStateData.isCompleted = false;
            missionStateData.isShowedMissionCompleted = false;
            missionStateData.missionProfileCounterSession = new MissionProfile();
            missionStateData.missionProfileCounterGlobal = new MissionProfile();
            list.Add(missionStateData);
        }
        return list;
    }

    /// <summary>
    /// Decides which mission set is current and with what progress, then refreshes the mission
    /// panel texts.
    /// </summary>
    public void InitVars()
    {
        if (!String.IsNullOrEmpty(Prefs.missionsLastDate))
        {
            // A positive day difference or Int32.MinValue starts a new set; zero keeps the current
            // missions and their saved progress.
            int difDays = TimeProvider.GetDifferenceDays(Prefs.missionsLastDate);
            if (difDays == Int32.MinValue || difDays > 0)
            {
                // Moves the fixed-config window forward by three, e.g. index 6 becomes 9.
                MissionStateDataLoadSaver.indexLastMissionProfile += 3;
                Prefs.missionsLastDate = Convert.ToString(TimeProvider.LastReceovedDateTime);
                Prefs.isWasPressedMissionButton1 = false;
                Prefs.isWasPressedMissionButton2 = false;

                

                // Clearing both saved lists makes the loads below return empty, which leads to new
                // missions and zeroed state.
                MissionStateDataLoadSaver.SetListCurrentMissionStateDataToClean();
                MissionProfileLoadSaver.SetListCurrentMissionStateDataToClean();
            }
        }
        else
        {
            // With no saved date, missions start at the first fixed profile and the current date
            // is stored.
            MissionStateDataLoadSaver.indexLastMissionProfile = 0;
            Prefs.missionsLastDate = Convert.ToString(TimeProvider.LastReceovedDateTime);
        }

        // Once the fixed list is exhausted, the switch to random missions is saved, and nothing
        // here sets it back.
        if (!MissionStateDataLoadSaver.needUseRandomMissions && MissionStateDataLoadSaver.indexLastMissionProfile >= config.listMissionProfile.Count)
        {
            MissionStateDataLoadSaver.needUseRandomMissions = true;
        }

        if (MissionStateDataLoadSaver.needUseRandomMissions)
        {
            // Random missions are stored as profiles because, unlike fixed ones, they cannot be
            // rebuilt from an index.
            listCurrentMissionProfile = MissionProfileLoadSaver.GetListCurrentMissionProfile();
            if (listCurrentMissionProfile.Count == 0)
            {
                listCurrentMissionProfile = GetNewListCurrentMissionProfile_Random(3);
                MissionProfileLoadSaver.SetListCurrentMissionProfile(listCurrentMissionProfile);
            }


            listCurrentMissionStateData = MissionStateDataLoadSaver.GetListCurrentMissionStateData();
            if (listCurrentMissionStateData.Count == 0)
            {
                // New state is held in memory only until UpdateCurrentMissions or OnFinishSession
                // saves the list.
                listCurrentMissionStateData = GetNewListCurrentMissionStateData(listCurrentMissionProfile.Count);
            }
            isInitialized = true;
        }
        else
        {
            int lastIndex = MissionStateDataLoadSaver.indexLastMissionProfile;
            if (lastIndex < config.listMissionProfile.Count)
            {
                // Fixed missions are not saved; they are rebuilt from the saved index on each
                // call.
                listCurrentMissionProfile = GetNewListCurrentMissionProfile(lastIndex, 3);

                listCurrentMissionStateData = MissionStateDataLoadSaver.GetListCurrentMissionStateData();
                if (listCurrentMissionStateData.Count == 0)
                {
                    listCurrentMissionStateData = GetNewListCurrentMissionStateData(listCurrentMissionProfile.Count);
                }
                isInitialized = true;
            }
        }

        UiMissionPanel.Instance.UpdateTexts();
    }
    /// <summary>
    /// Both outputs are 0 when no state is loaded.
    /// </summary>
    public void GetCountMissionStates(out int countMissionCompleted, out int countMissionAll)
    {
        List<MissionStateData> completedStates = listCurrentMissionStateData.FindAll(item => item.isCompleted);
        countMissionCompleted = completedStates.Count;
        countMissionAll = listCurrentMissionStateData.Count;
    }
    public void OnStartSession()
    {
        isStartedSession = false;
        isFinishedSession = false;

        if (!isInitialized) return;

        // Session counters restart at zero for every mission, while global counters carry over
        // between sessions.
        for (var i = 0; i < listCurrentMissionStateData.Count; i++)
        {
            MissionStateData missionStateData = listCurrentMissionStateData[i];
            missionStateData.missionProfileCounterSession = new MissionProfile();

        }
        isStartedSession = true;
    }
    public void OnFinishSession()
    {
        if (!isInitialized) return;
        // Ignored unless OnStartSession marked a session as started.
        if (!isStartedSession) return;

        isFinishedSession = true;

        for (int i = 0; i < listCurrentMissionStateData.Count; i++)
        {
            MissionProfile missionProfile = listCurrentMissionProfile[i];
            MissionStateData missionStateData = listCurrentMissionStateData[i];

            // WinOne keeps the best single session per field: global kills 7 with session kills 10
            // leave 10, while 12 with 10 leave 12.
            if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
            {
                missionStateData.missionProfileCounterGlobal.kills = missionStateData.missionProfileCounterGlobal.kills < missionStateData.missionProfileCounterSession.kills ? missionStateData.missionProfileCounterSession.kills : missionStateData.missionProfileCounterGlobal.kills;
                missionStateData.missionProfileCounterGlobal.survive_time = missionStateData.missionProfileCounterGlobal.survive_time < missionStateData.missionProfileCounterSession.survive_time ? missionStateData.missionProfileCounterSession.survive_time : missionStateData.missionProfileCounterGlobal.survive_time;
                missionStateData.missionProfileCounterGlobal.win_game_mode = missionStateData.missionProfileCounterGlobal.win_game_mode < missionStateData.missionProfileCounterSession.win_game_mode ? missionStateData.missionProfileCounterSession.win_game_mode : missionStateData.missionProfileCounterGlobal.win_game_mode;
                missionStateData.missionProfileCounterGlobal.played_game_mode = missionStateData.missionProfileCounterGlobal.played_game_mode < missionStateData.missionProfileCounterSession.played_game_mode ? missionStateData.missionProfileCounterSession.played_game_mode : missionStateData.missionProfileCounterGlobal.played_game_mode;
                missionStateData.missionProfileCounterGlobal.count_earn_money = missionStateData.missionProfileCounterGlobal.count_earn_money < missionStateData.missionProfileCounterSession.count_earn_money ? missionStateData.missionProfileCounterSession.count_earn_money : missionStateData.missionProfileCounterGlobal.count_earn_money;
            }
            else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
            {
                // Collective adds every session: 15 global kills plus 6 this session give 21.
                missionStateData.missionProfileCounterGlobal.kills += missionStateData.missionProfileCounterSession.kills;
                missionStateData.missionProfileCounterGlobal.survive_time += missionStateData.missionProfileCounterSession.survive_time;
                missionStateData.missionProfileCounterGlobal.win_game_mode += missionStateData.missionProfileCounterSession.win_game_mode;
                missionStateData.missionProfileCounterGlobal.played_game_mode += missionStateData.missionProfileCounterSession.played_game_mode;
                missionStateData.missionProfileCounterGlobal.count_earn_money += missionStateData.missionProfileCounterSession.count_earn_money;
            }

            // Zeroed after merging so these session figures are not merged again.
            missionStateData.missionProfileCounterSession = new MissionProfile();
        }

        // Saved before the checks below, which see the merged totals only.
        MissionStateDataLoadSaver.SetListCurrentMissionStateData(listCurrentMissionStateData);

        CheckFinishStateCurrentMissions();
        ShowMissionCompletedPanel();
    }

    /// <summary>
    /// Sorts random-config profiles into the three tiers by exact award amount and appends the
    /// tiers to the list; a second call would append them again.
    /// </summary>
    public void InitConfigVars()
    {
        for (int i = 0, k = config_Random.listMissionProfile.Count; i < k; i++)
        {
            MissionProfile missionProfile = config_Random.listMissionProfile[i];

            if (missionProfile.count_award_mission_completed == config_Random_Count_Award_Easy)
            { config_Random_Award_Easy.Add(missionProfile); }
            else if (missionProfile.count_award_mission_completed == config_Random_Count_Award_Medium)
            { config_Random_Award_Medium.Add(missionProfile); }
            else if (missionProfile.count_award_mission_completed == config_Random_Count_Award_Hard)
            { config_Random_Award_Hard.Add(missionProfile); }

        }

        config_Random_Award_List.Add(config_Random_Award_Easy);
        config_Random_Award_List.Add(config_Random_Award_Medium);
        config_Random_Award_List.Add(config_Random_Award_Hard);
    }

    /// <summary>
    /// Copies counters, checks completion and shows toasts in that order, so a mission completed by
    /// this update is announced in the same call.
    /// </summary>
    public void UpdateAll()
    {
        if (!isInitialized) return;

        if (!isStartedSession) return;

        if (isFinishedSession) return;

        UpdateCurrentMissions();
        CheckFinishStateCurrentMissions();
        ShowMissionCompletedPanel();
    }
    private void UpdateCurrentMissions()
    {
        for (int i = 0; i < listCurrentMissionStateData.Count; i++)
        {
            MissionProfile missionProfile = listCurrentMissionProfile[i];
            MissionStateData missionStateData = listCurrentMissionStateData[i];

            // Completed missions stop tracking, so their counters keep the values that completed
            // them.
            if (missionStateData.isCompleted) continue;

            // A mission tied to one mode ignores sessions in other modes; ALL matches every mode.
            if (missionProfile.game_mode == GameMode.ALL || missionProfile.game_mode == AllGameSceneManager.CurrentMode)
            {
                SaveSession(i);
                // The whole state list is saved after each matching mission.
                MissionStateDataLoadSaver.SetListCurrentMissionStateData(listCurrentMissionStateData);
            }
        }
    }

    /// <summary>
    /// Dispatches on the mission's goal; a goal outside these five leaves the counters unchanged.
    /// </summary>
    private void SaveSession(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];

        switch (missionProfile.missionBasicGoal)
        {
            case MissionBasicGoal.KILL:
                {
                    SaveKills(i);
                    break;
                }
            case MissionBasicGoal.SURVIVE:
                {
                    SaveSurviveTime(i);
                    break;
                }
            case MissionBasicGoal.PLAYMODE:
                {
                    SavePlayMode(i);
                    break;
                }
            case MissionBasicGoal.WINMODE:
                {
                    SaveWinMode(i);
                    break;
                }
            case MissionBasicGoal.EARNMONEY:
                {
                    SaveEarnMoney(i);
                    break;
                }
        }
    }

    /// <summary>
    /// Session values are replaced with CounterManager's running totals, not added, so repeated
    /// updates in one session do not double-count.
    /// </summary>
    private void SaveKills(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];
        MissionStateData missionStateData = listCurrentMissionStateData[i];

        //  Check mission_time on cancel.
        if (missionProfile.use_mission_time)
        {
            // Past the time limit the counter is no longer updated and keeps the value reached in
            // time; with mission_time 60, kills freeze once session time passes 60.
            if (missionProfile.mission_time < CounterManager.Instance.time) return;
        }

        //  Check played_type_character.
        if (missionProfile.use_play_type_character)
        {
            // NameSetProfile.ALL accepts any character; otherwise the player's set must match or
            // nothing is recorded.
            if (missionProfile.play_type_character != NameSetProfile.ALL)
            {
                if (missionProfile.play_type_character != PlayerManager.Instance.nameSetProfile) return;
            }
        }



        //  Сохранение состояния миссии: ЧТО ЗАДАВЕНО:
        if (missionProfile.kill_with_sprint)
        {
            // The kill sources exclude each other and the first set flag wins, so setting both
            // sprint flags counts only kills with sprint.
            missionStateData.missionProfileCounterSession.kills = CounterManager.Instance.killsWithSprint;
        }
        else if (missionProfile.kill_without_sprint)
        {
            missionStateData.missionProfileCounterSession.kills = CounterManager.Instance.killsWithoutSprint;
        }
        else if (missionProfile.kill_only_kill_type_character)
        {
            NameSetProfile nameSetProfile = missionProfile.kill_type_character;
            missionStateData.missionProfileCounterSession.kills = CounterManager.Instance.GetCountKilledCharacters(nameSetProfile);
        }
        else
        {
            missionStateData.missionProfileCounterSession.kills = CounterManager.Instance.kills;
        }
    }

    /// <summary>
    /// Checks the character condition only; there is no time-limit check here.
    /// </summary>
    private void SaveSurviveTime(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];
        MissionStateData missionStateData = listCurrentMissionStateData[i];

        //  Check play_type_character:
        if (missionProfile.use_play_type_character)
        {
            if (missionProfile.play_type_character != NameSetProfile.ALL)
            {
                if (missionProfile.play_type_character != PlayerManager.Instance.nameSetProfile) return;
            }
        }



        //  Сохранение состояния миссии: ЧТО ЗАДАВЕНО:
        if (missionProfile.survive_without_kill && missionProfile.survive_without_sprint)
        {
            // With both flags set, the combined counter is used in place of either single one.
            missionStateData.missionProfileCounterSession.survive_time = (int)CounterManager.Instance.timeWithoutKillsAndWithoutSprint;
        }
        else if (missionProfile.survive_without_kill)
        {
            missionStateData.missionProfileCounterSession.survive_time = (int)CounterManager.Instance.timeWithoutKills;
        }
        else if (missionProfile.survive_without_sprint)
        {
            missionStateData.missionProfileCounterSession.survive_time = (int)CounterManager.Instance.timeWithoutSprint;
        }
        else
        {
            missionStateData.missionProfileCounterSession.survive_time = CounterManager.Instance.time;
        }
    }

    /// <summary>
    /// Only KING and TEAM missions record wins; for any other game_mode the session win count stays
    /// at the zero set at session start.
    /// </summary>
    private void SaveWinMode(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];
        MissionStateData missionStateData = listCurrentMissionStateData[i];

        //  Check mission_time on cancel.
        if (missionProfile.use_mission_time)
        {
            if (missionProfile.mission_time < CounterManager.Instance.time) return;
        }

        //  Check played_type_character:
        if (missionProfile.use_play_type_character)
        {
            if (missionProfile.play_type_character != NameSetProfile.ALL)
            {
                if (missionProfile.play_type_character != PlayerManager.Instance.nameSetProfile) return;
            }
        }


        //  Сохранение состояния миссии: ЧТО ЗАДАВЕНО:
        if (missionProfile.game_mode == GameMode.KING)
        {
            missionStateData.missionProfileCounterSession.win_game_mode = CounterManager.Instance.winKingMode;
        }
        else if (missionProfile.game_mode == GameMode.TEAM)
        {
            missionStateData.missionProfileCounterSession.win_game_mode = CounterManager.Instance.winTeamMode;
        }
    }

    private void SavePlayMode(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];
        MissionStateData missionStateData = listCurrentMissionStateData[i];

        //  Check played_type_character:
        if (missionProfile.use_play_type_character)
        {
            if (missionProfile.play_type_character != NameSetProfile.ALL)
            {
                if (missionProfile.play_type_character != PlayerManager.Instance.nameSetProfile) return;
            }
        }


        //  Сохранение состояния миссии: ЧТО ЗАДАВЕНО:
        if (missionProfile.game_mode == GameMode.KING)
        {
            missionStateData.missionProfileCounterSession.played_game_mode = CounterManager.Instance.playedKingMode;
        }
        else if (missionProfile.game_mode == GameMode.TEAM)
        {
            missionStateData.missionProfileCounterSession.played_game_mode = CounterManager.Instance.playedTeamMode;
        }
        else if (missionProfile.game_mode == GameMode.CLASSIC)
        {
            missionStateData.missionProfileCounterSession.played_game_mode = CounterManager.Instance.playedClassicMode;
        }
        else
        {
            // A mission for every mode counts games from all three together, e.g. 2 classic, 1
            // king and 0 team give 3.
            missionStateData.missionProfileCounterSession.played_game_mode = CounterManager.Instance.playedClassicMode +
                                                                             CounterManager.Instance.playedKingMode +
                                                                             CounterManager.Instance.playedTeamMode;
        }
    }

    /// <summary>
    /// Earnings follow the same time-limit and character checks as kills.
    /// </summary>
    private void SaveEarnMoney(int i)
    {
        MissionProfile missionProfile = listCurrentMissionProfile[i];
        MissionStateData missionStateData = listCurrentMissionStateData[i];


        //  Check mission_time on cancel.
        if (missionProfile.use_mission_time)
        {
            if (missionProfile.mission_time < CounterManager.Instance.time) return;
        }

        //  Check played_type_character:
        if (missionProfile.use_play_type_character)
        {
            if (missionProfile.play_type_character != NameSetProfile.ALL)
            {
                if (missionProfile.play_type_character != PlayerManager.Instance.nameSetProfile) return;
            }
        }

        //  Сохранение состояния миссии: ЧТО ЗАДАВЕНО:
        missionStateData.missionProfileCounterSession.count_earn_money = CounterManager.Instance.earnMoney;
    }


    /// <summary>
    /// Every nonzero target of a profile must be met for completion, so a profile with no nonzero
    /// target counts as completed on its first check.
    /// </summary>
    private void CheckFinishStateCurrentMissions()
    {
        if (!isInitialized) return;

        int targetedParameters = 0, countFinishedParameters = 0;
        int countListCurrentMissionStateData = listCurrentMissionStateData.Count;

        for (int k = 0; k < countListCurrentMissionStateData; k++)
        {
            MissionProfile missionProfile = listCurrentMissionProfile[k];
            MissionStateData missionStateData = listCurrentMissionStateData[k];

            if (missionStateData.isCompleted) continue;

            MissionProfile missionProfileCounterSession = missionStateData.missionProfileCounterSession;
            MissionProfile missionProfileCounterGlobal = missionStateData.missionProfileCounterGlobal;

            targetedParameters = 0;
            countFinishedParameters = 0;

            //  СЧИТАЕМ КОЛИЧЕСТВО ИЗМЕНЯЕМЫХ ПАРАМЕТРОВ.
            //  Если время работы миссии истекло, какие-бы значения не были бы, они не учитываются !
            if (missionProfile.kills > 0)
            {
                targetedParameters++;
                if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
                {
                    // WinOne targets must be reached by the session counter alone.
                    if (missionProfileCounterSession.kills >= missionProfile.kills)
                    {
                        countFinishedParameters++;
                    }
                }
                else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
                {
                    // Collective targets compare the combined total: target 20 with global 15 and
                    // session 6 gives 21, which meets it.
                    if (missionProfileCounterGlobal.kills + missionProfileCounterSession.kills >= missionProfile.kills)
                    {
                        countFinishedParameters++;
                    }
                }
            }

            if (missionProfile.survive_time > 0)
            {
                targetedParameters++;
                if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
                {
                    if (missionProfileCounterSession.survive_time >= missionProfile.survive_time) countFinishedParameters++;
                }
                else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
                {
                    if (missionProfileCounterGlobal.survive_time + missionProfileCounterSession.survive_time >= missionProfile.survive_time) countFinishedParameters++;
                }
            }

            if (missionProfile.win_game_mode > 0)
            {
                targetedParameters++;
                if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
                {
                    if (missionProfileCounterSession.win_game_mode >= missionProfile.win_game_mode) countFinishedParameters++;
                }
                else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
                {
                    if (missionProfileCounterGlobal.win_game_mode + missionProfileCounterSession.win_game_mode >= missionProfile.win_game_mode) countFinishedParameters++;
                }
            }

            if (missionProfile.played_game_mode > 0)
            {
                targetedParameters++;
                if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
                {
                    if (missionProfileCounterSession.played_game_mode >= missionProfile.played_game_mode) countFinishedParameters++;
                }
                else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
                {
                    if (missionProfileCounterGlobal.played_game_mode + missionProfileCounterSession.played_game_mode >= missionProfile.played_game_mode) countFinishedParameters++;
                }
            }

            if (missionProfile.count_earn_money > 0)
            {
                targetedParameters++;
                if (missionProfile.missionTypeDuration == MissionTypeDuration.WinOne)
                {
                    if (missionProfileCounterSession.count_earn_money >= missionProfile.count_earn_money) countFinishedParameters++;
                }
                else if (missionProfile.missionTypeDuration == MissionTypeDuration.Collective)
                {
                    if (missionProfileCounterGlobal.count_earn_money + missionProfileCounterSession.count_earn_money >= missionProfile.count_earn_money) countFinishedParameters++;
                }
            }



            // Recomputed only for missions not yet complete, so a completed mission stays
            // complete.
            missionStateData.isCompleted = targetedParameters == countFinishedParameters;

            // Runs in the same pass that sets isCompleted, and later passes skip completed
            // missions, so the award is added when the mission completes.
            AddTotalAwardCount(missionProfile, missionStateData);
        } // For All CurrentMissions.
    }
    private void ShowMissionCompletedPanel()
    {
        int countListCurrentMissionStateData = listCurrentMissionStateData.Count;

        for (int i = 0; i < countListCurrentMissionStateData; i++)
        {
            MissionStateData missionStateData = listCurrentMissionStateData[i];
            if (missionStateData.isCompleted && !missionStateData.isShowedMissionCompleted)
            {
                // The flag stops a mission from being announced twice; it reaches storage with the
                // next state save.
                missionStateData.isShowedMissionCompleted = true;
                MissionProfile missionProfile = listCurrentMissionProfile[i];
                UiToastMissionComplete.instance.ShowMessage(missionProfile.text_mission_completed, 1.5f);

            }
        }
    }

    /// <summary>
    /// Adds the mission's award to the saved total when the mission is complete and its award is
    /// not yet collected.
    /// </summary>
    public void AddTotalAwardCount(MissionProfile missionProfile, MissionStateData missionStateData)
    {
        if (missionStateData.isCompleted && !missionStateData.isAwardCollected)
        {
            Prefs.totalAwardCount += missionProfile.count_award_mission_completed;
        }
    }
}
