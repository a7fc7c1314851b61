/*
 * Spawns and tracks collectible power-ups, coins and diamonds for a single game. Awake registers
 * the singleton and calls Init, which reads the start count and spawn radius from config and
 * spawns that many random power-ups plus the same number of random coins or diamonds, at uniform
 * points in a circle around the origin. GenerateIfNeed acts as a tick counter: each call advances
 * three counters and spawns a batch whenever a counter reaches its divider. Each item is built by
 * the factory, parented here, given a sprite from config2, and recorded in a dictionary by id and
 * a list of data entities, and removal clears both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PowerUpManager : MonoBehaviour
{
    private static PowerUpManager _instance;
    public RiderScriptableObject config;
    private int count;
    private int radius;

    public SpritesScriptableObject config2;
    private int countDiamondsAtBegin = 10;

    /// <summary>
    /// With the default dividers 25, 1 and 10, every GenerateIfNeed call adds 7 coins, every 10th
    /// call adds a diamond, and every 25th call adds one power-up.
    /// </summary>
    public int counterAdditionPlayer_PowerUp = 0;
    public int counterAdditionPlayer_Coin = 0;
    public int counterAdditionPlayer_Diamond = 0;
    public int amountAddition_PowerUp = 1;
    public int amountAddition_Coin = 7;
    public int amountAddition_Diamond = 1;
    public int counterAdditionPlayerDivider_PowerUp = 25;
    public int counterAdditionPlayerDivider_Coin = 1;
    public int counterAdditionPlayerDivider_Diamond = 10;



    /// <summary>
    /// The dictionary maps ids to live components and the list holds data entities; during Remove
    /// they differ for a time, because the list entry goes at once and the dictionary entry only
    /// when the callback runs.
    /// </summary>
    public Dictionary<ulong, PowerUp> dictionarySingleGamePowerUp = new Dictionary<ulong, PowerUp>();
    public List<IDataEntity> listSingleGamePowerUp = new List<IDataEntity>();

    public static PowerUpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PowerUpManager>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        // Setting _instance here keeps the Instance getter from searching the scene.
        _instance = this;
        Init();
    }

    public void Init()
    {
        // InitVars must run first: until then count and radius are 0, so nothing would spawn and
        // every position would be the origin.
        InitVars();
        GenerateAndSpawn(count);
        GenerateAndSpawnDiamondsAndCoins(count);
    }
    private void InitVars()
    {
        count = config.start_count_PowerUp;
        radius = config.spawnRadius_PowerUp;
    }
    public void GenerateIfNeed()
    {
        counterAdditionPlayer_PowerUp++;
        counterAdditionPlayer_Coin++;
        counterAdditionPlayer_Diamond++;
        // The divider > 0 test avoids an integer modulo by zero, which would throw; each counter
        // resets to 0 when it fires, so with divider 1 the coin batch fires on every call.
        if (counterAdditionPlayerDivider_PowerUp > 0 && counterAdditionPlayer_PowerUp % counterAdditionPlayerDivider_PowerUp == 0)
        {
            counterAdditionPlayer_PowerUp = 0;
            // Random.Range with int arguments excludes max, so (0, 3) yields 0 to 2, meaning
            // DOUBLE_GROW, START_BIGGER or EXTRA_MAGNET; cases 3 and 4 need a larger max.
            GenerateAndSpawnByType(amountAddition_PowerUp, GetRandomType(0, 3));
        }
        if (counterAdditionPlayerDivider_Coin > 0 && counterAdditionPlayer_Coin % counterAdditionPlayerDivider_Coin == 0)
        {
            counterAdditionPlayer_Coin = 0;
            GenerateAndSpawnByType(amountAddition_Coin, PowerUpDataEntity.POWERUPTYPE.COIN);
        }
        if (counterAdditionPlayerDivider_Diamond > 0 && counterAdditionPlayer_Diamond % counterAdditionPlayerDivider_Diamond == 0)
        {
            counterAdditionPlayer_Diamond = 0;
            GenerateAndSpawnByType(amountAddition_Diamond, PowerUpDataEntity.POWERUPTYPE.DIAMOND);
        }
    }
    PowerUpDataEntity GeneratePowerUpDataEntity(Vector2 pos, PowerUpDataEntity.POWERUPTYPE powerup)
    {
        // Coordinates are rounded to two decimals before the entity is built, so 3.14159 becomes
        // 3.14.
        return new PowerUpDataEntity((float)Math.Round(pos.x, 2),
             (float)Math.Round(pos.y, 2), powerup);
    }
    private PowerUpDataEntity.POWERUPTYPE GetRandomType(int min, int max)
    {
        PowerUpDataEntity.POWERUPTYPE result = PowerUpDataEntity.POWERUPTYPE.DOUBLE_GROW;
        int rand = Random.Range(min, max);
        switch (rand)
        {
            case 0: result = PowerUpDataEntity.POWERUPTYPE.DOUBLE_GROW; break;
            case 1: result = PowerUpDataEntity.POWERUPTYPE.START_BIGGER; break;
            case 2: result = PowerUpDataEntity.POWERUPTYPE.EXTRA_MAGNET; break;
            case 3: result = PowerUpDataEntity.POWERUPTYPE.COIN; break;
            case 4: result = PowerUpDataEntity.POWERUPTYPE.DIAMOND; break;
        }
        return result;
    }
    private PowerUpDataEntity GetPowerUpDataEntityByRandomType(Vector2 pos)
    {
        PowerUpDataEntity result = null;
        int rand = Random.Range(0, 3);
        switch (rand)
        {
            case 0: result = GeneratePowerUpDataEntity(pos, PowerUpDataEntity.POWERUPTYPE.DOUBLE_GROW); break;
            case 1: result = GeneratePowerUpDataEntity(pos, PowerUpDataEntity.POWERUPTYPE.START_BIGGER); break;
            case 2: result = GeneratePowerUpDataEntity(pos, PowerUpDataEntity.POWERUPTYPE.EXTRA_MAGNET); break;
        }
        return result;
    }
    private PowerUpDataEntity GetPowerUpDataEntityByRandomTypeFromDiamondsAndCoins(Vector2 pos)
    {
        PowerUpDataEntity result = null;
        int rand = Random.Range(0, 2);
        switch (rand)
        {
            case 0: result = GeneratePowerUpDataEntity(pos, PowerUpDataEntity.POWERUPTYPE.COIN); break;
            case 1: result = GeneratePowerUpDataEntity(pos, PowerUpDataEntity.POWERUPTYPE.DIAMOND); break;
        }
        return result;
    }
    private void GenerateAndSpawnByType(int amount, PowerUpDataEntity.POWERUPTYPE powerup)
    {
        Vector2 randomPos;
        for (int i = 0; i < amount; i++)
        {
            // insideUnitCircle times radius gives a uniform point in a disc of that radius centred
            // on the origin.
            randomPos = Random.insideUnitCircle * radius;
            PowerUpDataEntity powerUp = GeneratePowerUpDataEntity(randomPos, powerup);
            AddToSendListAndSpawn(powerUp);
        }


    }
    private void GenerateAndSpawn(int amount)
    {
        Vector2 randomPos;
        for (int i = 0; i < amount; i++)
        {
            randomPos = Random.insideUnitCircle * radius;
            PowerUpDataEntity powerUp = GetPowerUpDataEntityByRandomType(randomPos);
            AddToSendListAndSpawn(powerUp);

        }

    }
    private void GenerateAndSpawnDiamondsAndCoins(int amount)
    {
        Vector2 randomPos;
        for (int i = 0; i < amount; i++)
        {
            randomPos = Random.insideUnitCircle * radius;
            PowerUpDataEntity powerUp = GetPowerUpDataEntityByRandomTypeFromDiamondsAndCoins(randomPos);
            AddToSendListAndSpawn(powerUp);

        }

    }

    private void AddToSendListAndSpawn(PowerUpDataEntity powerUpDataEntity)
    {

        Spawn(powerUpDataEntity);
    }
    void Spawn(PowerUpDataEntity powerUpDataEntity)
    {
        GameObject powerUpGo = Factory.powerUpFactory.Create(powerUpDataEntity);
        powerUpGo.transform.parent = transform;
        PowerUp powerUpScript = powerUpGo.GetComponent<PowerUp>();
        // GetComponentInChildren takes the first SpriteRenderer found on the object or its
        // children.
        SetSprite(powerUpGo, powerUpDataEntity);
        // Dictionary.Add throws ArgumentException if the id is already present, so live items must
        // have distinct ids.
        dictionarySingleGamePowerUp.Add(powerUpDataEntity.id, powerUpScript);
        listSingleGamePowerUp.Add(powerUpDataEntity);
    }
    public void RemoveById(ulong id)
    {
        // The list entry may already be gone after Remove; the GameObject is destroyed only while
        // its id is still in the dictionary, so a second call with the same id changes nothing
        // more.
        listSingleGamePowerUp.RemoveAll(item => item.Id == id);
        PowerUp powerUp;
        if (dictionarySingleGamePowerUp.TryGetValue(id, out powerUp))
        {
            dictionarySingleGamePowerUp.Remove(id);
            Destroy(powerUp.gameObject);
        }

    }
    public void Remove(Transform targetTransform, PowerUp singleGamePowerUp)
    {
        ulong id = singleGamePowerUp.powerUpDataEntity.id;
        listSingleGamePowerUp.RemoveAll(item => item.Id == id);
        // RemoveById is handed to MoveStartCoroutine, so the dictionary entry and the GameObject
        // remain until that callback is invoked.
        singleGamePowerUp.MoveStartCoroutine(targetTransform, RemoveById);
    }
    void SetSprite(GameObject powerUpGO, PowerUpDataEntity powerUpDataEntity)
    {
        SpriteRenderer spriteRenderer = powerUpGO.GetComponentInChildren<SpriteRenderer>();
        switch (powerUpDataEntity.powerup)
        {
            // PowerUpSprites needs at least three entries and DiamondsAndCoinsSprites at least two
            // for these indices.
            case PowerUpDataEntity.POWERUPTYPE.DOUBLE_GROW: spriteRenderer.sprite = config2.PowerUpSprites[0]; break;
            case PowerUpDataEntity.POWERUPTYPE.START_BIGGER: spriteRenderer.sprite = config2.PowerUpSprites[1]; break;
            case PowerUpDataEntity.POWERUPTYPE.EXTRA_MAGNET: spriteRenderer.sprite = config2.PowerUpSprites[2]; break;
            case PowerUpDataEntity.POWERUPTYPE.COIN: spriteRenderer.sprite = config2.DiamondsAndCoinsSprites[0]; break;
            case PowerUpDataEntity.POWERUPTYPE.DIAMOND: spriteRenderer.sprite = config2.DiamondsAndCoinsSprites[1]; break;
        }
    }

}
