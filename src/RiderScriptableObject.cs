/*
 * Shared settings asset for border shrinking, rider speed and points, food, player and bot
 * spawning, bot and equipment profiles, team colours and sizes, background elements and power-ups.
 * RiderAI reads listBotProfile through each rider.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class RiderScriptableObject : ScriptableObject {

    [Header("Border manager")]
    public int initialRadius_Border = 550;
    public int minRadius_Border = 50;
    public int amountReduce_Border = 1;
    public float timeDelay_Border = 2f;


    [Header("Rider")]
    public int startingPoints = 250;
    public float speed = 5f;
    public float rotatingSpeed = 1f;
    public float speedMultiplier = 1f;
    public float originalSpeedMultiplier;
    public float startRadiusFoodEating = 2f;
    public int points;
    public int countSpawnedBotsRandomMin = 2;
    public int countSpawnedBotsRandomMax = 2;

    [Header("Food")]
    public int count_Food;
    public int countInPool_Food;
    public int spawnRadius_Food;

    [Header("Player manager")]
    public int spawnRadius_Player;

    [Header("Bot manager")]
    public int count_Bots;                          //количество ботов в один заход
    public int radiusSpawn_Bot;                     //зона респавна ботов

    [Header("List Bot Profiles")]
    public List<RiderAI.BotProfile> listBotProfile;

    [Header("List Set Profiles")]
    public List<Equipment.SetProfile> listSetProfile;


    [Header("Rider can die")]
    public bool isDead;



    [Header("List Colors for Teams")]
    public List<SetColourIndexAndColor> listSetColourIndexAndColorForTeams;
    /// <summary>
    /// Candidate team sizes.
    /// </summary>
    public int[] teamSizeRandomArray = new int[] { 5, 7, 10 };




    [Header("BgElements")]
    public int count_BgElement;
    public int spawnRadius_BgElement;



    [Header("PowerUp")]
    public int start_count_PowerUp;
    public int spawnRadius_PowerUp;
    public int startPoints_StartBigger_PowerUp;
}
