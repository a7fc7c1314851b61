/*
 * Keeps one round's counters: StartSession zeroes them and notifies MissionController, Update adds
 * frame time while timeUpdateState is set, and the kill, mode and gem methods add to them. Only
 * the player's kills are counted. FinishSession stops the clock and gives missions a last update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The round's counters: time, kills, score, rounds played and won, gems earned. Every change that
/// a mission reads is handed on to MissionController.UpdateAll.
/// </summary>
public class CounterManager : MonoBehaviour
{
    #region Fields
    private static CounterManager _instance;

    /// <summary>
    /// Update adds time only while this is true; FinishSession clears it.
    /// </summary>
    public bool timeUpdateState;

    public int time;
    public float timeWithoutKills;
    public float timeWithoutSprint;
    public float timeWithoutKillsAndWithoutSprint;
    /// <summary>
    /// Running seconds; time is its whole part, so 2.7 gives 2.
    /// </summary>
    private float timeExact;

    public int kills;
    public int killsWithSprint;
    public int killsWithoutSprint;
    /// <summary>
    /// Kills per character profile; kills holds the total.
    /// </summary>
    private Dictionary<Equipment.NameSetProfile, int> killedCharacters = new Dictionary<Equipment.NameSetProfile, int>();

    public int score;

    [Header("Results: score + time X timeFactor + kills X killsFactor")]
    public int timeFactor = 1;
    public int killsFactor = 10;
    /// <summary>
    /// A kill adds this much to a rider's score.
    /// </summary>
    public int scorePerKill = 10;

    public int earnMoney;

    public int playedClassicMode;
    public int playedKingMode;
    public int playedTeamMode;
    public int winKingMode;
    public int winTeamMode;
    #endregion

    #region Singleton
    public static CounterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CounterManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Results
    public int TimeResult { get { return time * timeFactor; } }
    public int KillsResult { get { return kills * killsFactor; } }
    public int TotalResult { get { return score + TimeResult + KillsResult; } }

    /// <summary>
    /// The kills parameter hides the field. For example, points 25 and kills 3 give 25 + 3×10 = 55.
    /// </summary>
    public int GetScoreResult(int points, int kills)
    {
        return points + kills * scorePerKill;
    }

    public int GetCountKilledCharacters(Equipment.NameSetProfile nameSetProfile)
    {
        // ALL answers with the total, not with a dictionary entry.
        if (nameSetProfile == Equipment.NameSetProfile.ALL) return kills;
        int count;
        // A profile never killed counts as 0.
        return killedCharacters.TryGetValue(nameSetProfile, out count) ? count : 0;
    }
    #endregion

    #region Session
    public void StartSession()
    {
        time = 0;
        timeExact = timeWithoutKills = timeWithoutSprint = timeWithoutKillsAndWithoutSprint = 0;
        kills = killsWithSprint = killsWithoutSprint = 0;
        killedCharacters.Clear();
        score = 0;
        earnMoney = 0;
        // The mode counters are zeroed too, so they count within one session.
        playedClassicMode = playedKingMode = playedTeamMode = winKingMode = winTeamMode = 0;

        MissionController.Instance.OnStartSession();
    }

    public void FinishSession()
    {
        timeUpdateState = false;
        MissionController.Instance.UpdateAll();
    }

    private void Update()
    {
        if (!timeUpdateState) return;

        float dt = Time.deltaTime;
        timeExact += dt;
        timeWithoutKills += dt;
        timeWithoutSprint += dt;
        timeWithoutKillsAndWithoutSprint += dt;

        Rider player = PlayerManager.Instance.singleRider;
        // Each frame the player sprints restarts both without-sprint timers.
        if (player != null && player.jump)
        {
            timeWithoutSprint = 0;
            timeWithoutKillsAndWithoutSprint = 0;
        }

        // Missions hear of the time once a whole second has passed.
        if ((int)timeExact != time)
        {
            // Going from 2.98 to 3.01 gives time 3 and one UpdateAll; frames inside the same
            // second send nothing.
            time = (int)timeExact;
            MissionController.Instance.UpdateAll();
        }
    }

    /// <summary>
    /// Only the player's kills count here; a bot's kills stay on its rider.
    /// </summary>
    public void UpdateKills(Rider killer)
    {
        if (!IsPlayer(killer)) return;

        kills++;
        if (killer.jump) killsWithSprint++;
        else killsWithoutSprint++;

        // A kill restarts both without-kills timers.
        timeWithoutKills = 0;
        timeWithoutKillsAndWithoutSprint = 0;
        MissionController.Instance.UpdateAll();
    }

    public void UpdateKilledCharacters(Rider victim, Rider killer)
    {
        if (!IsPlayer(killer)) return;

        Equipment.NameSetProfile name = victim.riderDataEntity.setProfile.nameSetProfile;
        // Reads through GetCountKilledCharacters, so a profile's first kill stores 1.
        killedCharacters[name] = GetCountKilledCharacters(name) + 1;
        MissionController.Instance.UpdateAll();
    }

    public void IncCountPlayedMode()
    {
        switch (AllGameSceneManager.CurrentMode)
        {
            // A mode not listed here is not counted.
            case GameMode.CLASSIC: playedClassicMode++; break;
            case GameMode.KING: playedKingMode++; break;
            case GameMode.TEAM: playedTeamMode++; break;
        }
        MissionController.Instance.UpdateAll();
    }

    public void IncCountWinMode()
    {
        // CLASSIC has no win counter.
        switch (AllGameSceneManager.CurrentMode)
        {
            case GameMode.KING: winKingMode++; break;
            case GameMode.TEAM: winTeamMode++; break;
        }
        MissionController.Instance.UpdateAll();
    }

    /// <summary>
    /// The round's gems are its total result.
    /// </summary>
    public void IncEarnMoney()
    {
        // Each call adds the current total again, so two calls in one round add it twice.
        earnMoney += TotalResult;
        MissionController.Instance.UpdateAll();
    }

    private bool IsPlayer(Rider rider)
    {
        // A null rider counts as not the player.
        return rider != null && rider.riderDataEntity.riderType.Equals(BaseRiderType.ENEMY_PLAYER_RIDER);
    }
    #endregion
}
