using System.Collections;
using UnityEngine;

/// <summary>
/// The food of a round: count_Food pieces inside spawnRadius_Food, kept at that count as they are
/// eaten, plus the food that dead riders drop. Enabling the GAME screen lays the field; leaving it
/// clears it.
/// </summary>
public class FoodManager : MonoBehaviour
{
    #region Fields
    private static FoodManager _instance;

    public RiderScriptableObject config;
    public SpritesScriptableObject config2;

    /// <summary>
    /// How long an eaten piece flies to the head.
    /// </summary>
    public float flyTime = 0.1f;
    #endregion

    #region Singleton
    public static FoodManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FoodManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    #region Main
    private void OnEnable()
    {
        GenerateAndSpawn(config.count_Food);
    }

    private void OnDisable()
    {
        OnExit();
    }

    private void GenerateAndSpawn(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            Vector2 pos = Random.insideUnitCircle * config.spawnRadius_Food;
            Color color = new Color(Random.Range(0.3f, 1f), Random.Range(0.3f, 1f), Random.Range(0.3f, 1f), 1f);
            Spawn(GenerateFoodDataEntity(pos, (FoodDataEntity.FOODTYPE)Random.Range(1, 6), color, 0));
        }
    }

    /// <summary>
    /// riderId 0 marks the field's own food; a dead rider's food carries its id.
    /// </summary>
    private FoodDataEntity GenerateFoodDataEntity(Vector2 pos, FoodDataEntity.FOODTYPE foodtype, Color color, ulong riderId)
    {
        FoodDataEntity foodDataEntity = new FoodDataEntity(pos.x, pos.y, foodtype);
        foodDataEntity.color = color;
        foodDataEntity.riderId = riderId;
        foodDataEntity.spriteIndex = Random.Range(0, config2.FoodSprites.Length);
        return foodDataEntity;
    }

    private void Spawn(FoodDataEntity foodDataEntity)
    {
        GameObject foodGo = Factory.foodFactory.Create(foodDataEntity);
        foodGo.transform.parent = transform;
    }

    /// <summary>
    /// After a bite: the piece flies to the head and goes; a field piece is replaced elsewhere.
    /// </summary>
    public void Remove(Transform headTransform, Food food)
    {
        if (food.foodDataEntity.riderId == 0)
        {
            GenerateAndSpawn(1);
        }
        StartCoroutine(IFlyToHead(headTransform, food));
    }

    private IEnumerator IFlyToHead(Transform headTransform, Food food)
    {
        Vector3 start = food.transform.position;
        float t = 0;
        while (t < flyTime && headTransform != null)
        {
            t += Time.deltaTime;
            food.transform.position = Vector3.Lerp(start, headTransform.position, t / flyTime);
            yield return null;
        }
        Destroy(food.gameObject);
    }

    /// <summary>
    /// A dead rider leaves its points as food around its head: as many pieces as
    /// GetCountOfSnakePiecesForPoints gives, each of the size nearest to an even share.
    /// </summary>
    public void GenerateFoodByRider(Rider rider)
    {
        int points = rider.points;
        int count = MathUtils.GetCountOfSnakePiecesForPoints(points);
        if (count <= 0) return;

        FoodDataEntity.FOODTYPE foodtype = (FoodDataEntity.FOODTYPE)Mathf.Clamp(Mathf.RoundToInt(points / (4f * count)), 1, 5);
        Vector2 center = rider.Head.tr.position;
        float radius = 1 + Mathf.Sqrt(count);
        for (int i = 0; i < count; i++)
        {
            Vector2 pos = center + Random.insideUnitCircle * radius;
            Spawn(GenerateFoodDataEntity(pos, foodtype, rider.riderDataEntity.setProfile.color, rider.riderDataEntity.id));
        }
    }

    /// <summary>
    /// Clears the field, the pieces still flying included.
    /// </summary>
    public void OnExit()
    {
        StopAllCoroutines();
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    #endregion
}
