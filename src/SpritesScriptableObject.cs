/*
 * Sprite arrays for power-ups, currency, food and background elements, assigned in the editor.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class SpritesScriptableObject : ScriptableObject {

    [Header("PowerUp Sprites:")]
    public Sprite[] PowerUpSprites;

    [Header("Diamonds && Coins Sprites:")]
    public Sprite[] DiamondsAndCoinsSprites;

    [Header("Food:")]
    public Sprite[] FoodSprites;

    [Header("BgElement:")]
    public Sprite[] BgElements;
}
