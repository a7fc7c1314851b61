/*
 * Spawns and drives the bots of a round. StartRound clears the previous bots, spawns them by mode
 * and then starts the once-a-second coroutine, while Update calls UpdateMe on each bot in list
 * order every frame. The four lists are kept in step: every spawned bot enters listBaseRider and
 * listBotRiderDataEntity, plus team list 1 or 2 when its team id matches, and RemoveById and
 * RemoveAll drop it from all of them. SetTeamColour reads the colours drawn in a TEAM StartRound,
 * so it needs such a round to have begun. RemoveAll, also called from OnDisable, stops the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bots of a round. CLASSIC keeps count_Bots alive and replaces the dead; KING spawns a random
/// number once; TEAM makes two teams in team colours. Once a second it refreshes the top 5, the
/// KING/TEAM counters and the radar's leader.
/// </summary>
public class BotManager : MonoBehaviour
{
    #region Fields
    private static BotManager _instance;

    public RiderScriptableObject config;

    public List<Rider> listBaseRider = new List<Rider>();
    public List<RiderDataEntity> listBotRiderDataEntity = new List<RiderDataEntity>();
    public List<Rider> listBaseRiderTeam_1 = new List<Rider>();
    public List<Rider> listBaseRiderTeam_2 = new List<Rider>();

    public int countSpawnedBotsRandom;

    public Color teamColor1;
    public Color teamColor2;
    private SetColourIndexAndColor teamColour1;
    private SetColourIndexAndColor teamColour2;

    /// <summary>
    /// A single entity is filled in again on each leader update and passed to UiRadar.SetLeader,
    /// instead of a new one being made every second.
    /// </summary>
    private RuntimeDataEntity leaderDataEntity = new RuntimeDataEntity();

    public float Radius
    {
        get
        {
            return config.radiusSpawn_Bot;
        }
    }
    #endregion

    #region Singleton
    public static BotManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BotManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Round
    /// <summary>
    /// Called by PlayerManager when a round starts, after the player's team is drawn and before
    /// the player is spawned.
    /// </summary>
    public void StartRound()
    {
        RemoveAll();

        switch (AllGameSceneManager.CurrentMode)
        {
            case GameMode.KING:
                // The int overload of Random.Range excludes its upper bound, so the +1 lets the
                // maximum be drawn; with min 3 and max 6 the count is 3, 4, 5 or 6.
                countSpawnedBotsRandom = Random.Range(config.countSpawnedBotsRandomMin, config.countSpawnedBotsRandomMax + 1);
                SpawnBots(countSpawnedBotsRandom, 0);
                break;
            case GameMode.TEAM:
                // Two different colours; each side has teamSize riders, the player included.
                List<SetColourIndexAndColor> colours = config.listSetColourIndexAndColorForTeams;
                int index1 = Random.Range(0, colours.Count);
                // With at least two colours, adding an offset from 1 to Count-1 and wrapping means
                // index2 never equals index1; with Count 4, index1 3 and offset 2, index2 is 1.
                int index2 = (index1 + Random.Range(1, colours.Count)) % colours.Count;
                teamColour1 = colours[index1];
                teamColour2 = colours[index2];
                teamColor1 = teamColour1.color;
                teamColor2 = teamColour2.color;

                int teamSize = config.teamSizeRandomArray[Random.Range(0, config.teamSizeRandomArray.Length)];
                int playerTeamId = PlayerManager.Instance.singleRiderTeamId;
                // The player's side gets one bot fewer: with teamSize 5 and the player on team 1,
                // team 1 gets 4 bots and team 2 gets 5.
                SpawnBots(teamSize - (playerTeamId == 1 ? 1 : 0), 1);
                SpawnBots(teamSize - (playerTeamId == 2 ? 1 : 0), 2);
                break;
            default:
                SpawnBots(config.count_Bots, 0);
                break;
        }

        // RemoveAll at the top has already stopped any earlier coroutine, so only one of these
        // loops runs per round.
        StartCoroutine(IUpdateEverySecond());
    }

    private void SpawnBots(int count, int teamId)
    {
        for (int i = 0; i < count; i++)
        {
            SpawnBot(MathUtils.PosAvailableToSpawnSingle(false), teamId);
        }
    }

    private void SpawnBot(Vector2 pos, int teamId)
    {
        RiderDataEntity riderDataEntity = new RiderDataEntity(pos.x, pos.y);
        riderDataEntity.name = DateBaseNamesManager.Instance.GetRandomNameForTop5();
        riderDataEntity.riderType = BaseRiderType.BOT_PLAYER_RIDER;
        riderDataEntity.direction = Random.insideUnitCircle.normalized;
        riderDataEntity.setProfile = config.listSetProfile[Random.Range(0, config.listSetProfile.Count)];
        riderDataEntity.riderTeamId = teamId;
        if (teamId != 0)
        {
            // Team bots keep their randomly chosen profile but take the colour index and colour of
            // their side.
            SetTeamColour(ref riderDataEntity.setProfile, teamId);
        }
        // The ranking leaves out the starting points, as the player's score does.
        riderDataEntity.scoreAddition = -config.startingPoints;

        GameObject riderGo = Factory.riderFactory.Create(riderDataEntity);
        riderGo.transform.parent = transform;
        Rider rider = riderGo.GetComponent<Rider>();

        // Every list entry is matched by riderDataEntity.id later, so RemoveById can clear the bot
        // from each list.
        listBaseRider.Add(rider);
        listBotRiderDataEntity.Add(riderDataEntity);
        if (teamId == 1) listBaseRiderTeam_1.Add(rider);
        if (teamId == 2) listBaseRiderTeam_2.Add(rider);
    }

    public void SetTeamColour(ref Equipment.SetProfile setProfile, int teamId)
    {
        SetColourIndexAndColor colour = teamId == 1 ? teamColour1 : teamColour2;
        setProfile.colourIndex = colour.colourIndex;
        setProfile.color = colour.color;
    }

    private void Update()
    {
        for (int i = 0; i < listBaseRider.Count; i++)
        {
            listBaseRider[i].UpdateMe();
        }
    }

    private IEnumerator IUpdateEverySecond()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // CLASSIC replaces the dead bots away from the living ones.
            if (AllGameSceneManager.CurrentMode == GameMode.CLASSIC)
            {
                // A while rather than an if replaces every missing bot in the same tick; with
                // count_Bots 10 and 7 alive, 3 are spawned and GenerateIfNeed runs 3 times.
                while (listBaseRider.Count < config.count_Bots)
                {
                    SpawnBot(MathUtils.PosAvailableToSpawnNotNearThePlayer(), 0);
                    PowerUpManager.Instance.GenerateIfNeed();
                }
            }

            UiTop5.Instance.UpdateHUD();
            UiTopKingAndTeam.Instance.UpdateHUD();
            UpdateLeader();
        }
    }

    private void UpdateLeader()
    {
        // With no player and no bots there is nothing to rank, so the radar keeps the last leader
        // it was given.
        if (PlayerManager.Instance.singleRider == null && listBaseRider.Count == 0) return;

        Rider leader = UiTop5.GetCurrentLeaderRider();
        if (leader == null) return;

        leaderDataEntity.snakeIdLeader = leader.riderDataEntity.id;
        leaderDataEntity.positionLeader = leader.Head.tr.position;
        leaderDataEntity.pointsLeader = leader.points;
        UiRadar.Instance.SetLeader(leaderDataEntity);
    }

    /// <summary>
    /// The living enemy nearest the player: in TEAM only the other side; null without a player.
    /// </summary>
    public Rider GetNearestEnemy()
    {
        Rider player = PlayerManager.Instance.singleRider;
        if (player == null) return null;

        Rider nearest = null;
        float minDistance = float.MaxValue;
        foreach (Rider rider in listBaseRider)
        {
            // Only TEAM skips riders on the player's side; in other modes every bot in the list
            // counts.
            if (AllGameSceneManager.CurrentMode == GameMode.TEAM && rider.riderDataEntity.riderTeamId == player.riderDataEntity.riderTeamId) continue;

            float distance = Vector2.Distance(rider.Head.tr.position, player.Head.tr.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearest = rider;
            }
        }
        return nearest;
    }
    #endregion

    #region Remove
    private void OnDisable()
    {
        RemoveAll();
    }

    /// <summary>
    /// A dead bot leaves the lists at once; its object goes after the food it drops (0.1 s).
    /// </summary>
    public void RemoveById(ulong id)
    {
        // The Rider is found before the removals so it can still be destroyed after it has left
        // the lists; an unknown id leaves everything unchanged.
        Rider rider = listBaseRider.Find(item => item.riderDataEntity.id == id);
        listBaseRider.RemoveAll(item => item.riderDataEntity.id == id);
        listBotRiderDataEntity.RemoveAll(item => item.id == id);
        listBaseRiderTeam_1.RemoveAll(item => item.riderDataEntity.id == id);
        listBaseRiderTeam_2.RemoveAll(item => item.riderDataEntity.id == id);

        if (rider != null)
        {
            // The object is destroyed 0.2 s later, while it has already left every list at once.
            Destroy(rider.gameObject, 0.2f);
        }
    }

    public void RemoveAll()
    {
        // The loop is stopped first; otherwise, in CLASSIC, its next tick would spawn bots again
        // into the emptied lists.
        StopAllCoroutines();
        foreach (Rider rider in listBaseRider)
        {
            // Each bot runs DeathRoutineHard and is destroyed at once, unlike the delayed destroy
            // in RemoveById.
            rider.DeathRoutineHard();
            Destroy(rider.gameObject);
        }
        listBaseRider.Clear();
        listBotRiderDataEntity.Clear();
        listBaseRiderTeam_1.Clear();
        listBaseRiderTeam_2.Clear();
    }
    #endregion
}
