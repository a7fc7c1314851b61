/*
 * Holds one food item's position, size type, colour, power and value, and gives each instance an
 * id from a counter shared by all food items. The constructor defaults to the small type and
 * derives power and value from the size.
 */
using UnityEngine;

[System.Serializable]
public class FoodDataEntity : IDataEntity
{
    public enum FOODTYPE : byte { very_small = 1, small = 2, normal = 3, big = 4, very_big=5 }

    public ulong id;
    public Vector2 position;

    public ulong riderId;
    public FOODTYPE foodtype;
    public Color color;
    public float power;
    public float value;
    public int spriteIndex;

    private static ulong uCurrentId = 0;

    public FoodDataEntity(float x = 0, float y = 0, FOODTYPE foodtype = FOODTYPE.small)
    {
        // At ulong.MaxValue the counter wraps to 0, so the next id is 1 again.
        if (uCurrentId == ulong.MaxValue)
        {
            uCurrentId = 0;
        }
        id = ++uCurrentId;
        position.x = x;
        position.y = y;

        this.foodtype = foodtype;

        SetPowerAndValue(this);
    }
    #region IDataEntity implementation

    public ulong Id { get { return id; } }

    #endregion

    private static void SetPowerAndValue(FoodDataEntity foodDataEntity)
    {
        float basicMinPower = 1.2f;

        float basicMaxPower = 3;

        int basicFoodLevel = 5;

        // The step is (3 - 1.2) / 5 = 0.36, so the five sizes get powers of 1.2, 1.56, 1.92, 2.28
        // and 2.64. The maximum of 3 itself is never reached.
        float powerStep = (basicMaxPower - basicMinPower) / basicFoodLevel;

        switch (foodDataEntity.foodtype)
        {
            case FOODTYPE.very_small :
                {
                    foodDataEntity.power = basicMinPower;
                    // Value is four times the size level, running from 4 for very_small to 20 for
                    // very_big. A type with no case here leaves power and value at 0.
                    foodDataEntity.value = 1 * 4;
                }
                break;
            case FOODTYPE.small:
                {
                    foodDataEntity.power = basicMinPower + 1 * powerStep;
                    foodDataEntity.value = 2 * 4;
                }
                break;
            case FOODTYPE.normal:
                {
                    foodDataEntity.power = basicMinPower + 2 * powerStep;
                    foodDataEntity.value = 3 * 4;
                }
                break;
            case FOODTYPE.big:
                {
                    foodDataEntity.power = basicMinPower + 3 * powerStep;
                    foodDataEntity.value = 4 * 4;
                }
                break;
            case FOODTYPE.very_big:
                {
                    foodDataEntity.power = basicMinPower + 4 * powerStep;
                    foodDataEntity.value = 5 * 4;
                }
                break;
        }
    }
}
