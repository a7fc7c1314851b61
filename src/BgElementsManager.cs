/*
 * Spawns a configured number of background elements and registers each one by id in a dictionary
 * and a list, and lets callers remove them again. Awake stores the singleton and runs Init, which
 * reads count and radius from config before GenerateAndSpawn. Each spawn is placed using
 * MathUtils.GetRandomPositionInsideBoxByRadius with that radius, built by the factory, parented
 * under this object and given a random sprite. OnEnable later moves every registered element to a
 * fresh position from the same helper.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgElementsManager : MonoBehaviour
{
    private static BgElementsManager _instance;

    public RiderScriptableObject config;

    private int count;
    private int radius;

    public SpritesScriptableObject config2;

    /// <summary>
    /// Keyed by data entity id. Spawn uses Add, so a repeated id throws and that element is not put
    /// into the list.
    /// </summary>
    public Dictionary<ulong, BgElement> dictionaryBgElement = new Dictionary<ulong, BgElement>();

    /// <summary>
    /// Holds the same entities as the dictionary; RemoveById removes from both.
    /// </summary>
    public List<IDataEntity> listSingleGameBgElement = new List<IDataEntity>();

    public static BgElementsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BgElementsManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        Init();
    }

    public void Init()
    {
        InitVars();
        GenerateAndSpawn(count);
    }

    /// <summary>
    /// Unity calls this after Awake, so on the first enable the elements spawned in Init are
    /// already registered. They get new positions here, which replace the ones they were spawned
    /// with.
    /// </summary>
    private void OnEnable()
    {
        UpdateNewPositions();
    }

    private void UpdateNewPositions()
    {
        Vector2 randVector;
        BgElement bgElementItem;
        foreach (KeyValuePair<ulong, BgElement> kvp in dictionaryBgElement)
        {
            bgElementItem = kvp.Value;

            randVector = MathUtils.GetRandomPositionInsideBoxByRadius(radius);

            bgElementItem.bgElementDataEntity.position = randVector;
            bgElementItem.transform.position = bgElementItem.bgElementDataEntity.position;
        }
    }

    /// <summary>
    /// Must run before GenerateAndSpawn, since count and radius stay zero until they are read from
    /// config.
    /// </summary>
    private void InitVars()
    {
        count = config.count_BgElement;
        radius = config.spawnRadius_BgElement;
    }

    private BgElementDataEntity GenerateBgElementDataEntity(Vector2 pos, BgElementDataEntity.BGELEMENTTYPE bgelementtype)
    {
        // Coordinates are rounded to whole units; for example, (3.6, -1.2) becomes (4, -1).
        return new BgElementDataEntity(Mathf.Round(pos.x), Mathf.Round(pos.y), bgelementtype);
    }

    private BgElementDataEntity GetBgElementDataEntityByRandomType(Vector2 pos)
    {
        BgElementDataEntity bgede;

        // The int overload of Random.Range returns min when min equals max. So this is always 0,
        // and the default branch always picks STONES.
        int randInx = UnityEngine.Random.Range(0, 0);
        switch (randInx)
        {
            default:
                {
                    bgede = GenerateBgElementDataEntity(pos, BgElementDataEntity.BGELEMENTTYPE.STONES);
                    break;
                }
        }

        return bgede;
    }

    private void GenerateAndSpawn(int amount)
    {
        Vector2 randVector;
        BgElementDataEntity bgede;

        for (int x = 0; x < amount; x++)
        {
            randVector = MathUtils.GetRandomPositionInsideBoxByRadius(radius);
            bgede = GetBgElementDataEntityByRandomType(randVector);
            Spawn(bgede);
        }
    }

    private void Spawn(BgElementDataEntity bgElementDataEntity)
    {
        GameObject bgElementGO = Factory.bgElementFactory.Create(bgElementDataEntity);
        bgElementGO.transform.parent = transform;

        BgElement bgElement = bgElementGO.GetComponent<BgElement>();

        SetSprite(bgElementGO, bgElementDataEntity);

        dictionaryBgElement.Add(bgElementDataEntity.id, bgElement);
        listSingleGameBgElement.Add(bgElementDataEntity);
    }

    /// <summary>
    /// An id that is not registered is ignored. A game object is destroyed only when its element
    /// was found in the dictionary.
    /// </summary>
    public void RemoveById(ulong id)
    {
        listSingleGameBgElement.RemoveAll(item => item.Id == id);

        BgElement item;
        if (dictionaryBgElement.TryGetValue(id, out item))
        {
            dictionaryBgElement.Remove(id);
            Destroy(item.gameObject);
        }
    }

    public void Remove(BgElement bgElement)
    {
        RemoveById(bgElement.bgElementDataEntity.id);
    }

    private void SetSprite(GameObject bgElementGO, BgElementDataEntity bgElementDataEntity)
    {
        SpriteRenderer sr = bgElementGO.GetComponentInChildren<SpriteRenderer>();

        switch (bgElementDataEntity.bgelementtype)
        {
            case BgElementDataEntity.BGELEMENTTYPE.STONES:
                {
                    // The int Random.Range excludes its upper bound, so the index is always valid,
                    // but BgElements needs at least one sprite.
                    int randInx = Random.Range(0, config2.BgElements.Length);
                    sr.sprite = config2.BgElements[randInx];

                    break;
                }
        }
    }
}
