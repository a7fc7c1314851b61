using UnityEngine;

/// <summary>
/// A piece of food: its sprite, colour and size come from its data entity.
/// </summary>
public class Food : MonoBehaviour
{
    #region Fields
    public bool beingEat;
    public FoodDataEntity foodDataEntity;
    public SpritesScriptableObject spritesDataScriptableObject;

    /// <summary>
    /// Size per unit of power: power 1.2 to 2.64 gives scale 0.6 to 1.32.
    /// </summary>
    private const float scaleByPower = 0.5f;
    #endregion

    #region Init
    public void Init(FoodDataEntity foodDataEntity)
    {
        this.foodDataEntity = foodDataEntity;
        beingEat = false;

        SpriteRenderer sr = GetComponentInChildren<SpriteRenderer>();
        sr.sprite = spritesDataScriptableObject.FoodSprites[foodDataEntity.spriteIndex];
        sr.color = foodDataEntity.color;

        float scale = foodDataEntity.power * scaleByPower;
        transform.localScale = new Vector3(scale, scale, scale);
    }
    #endregion
}
