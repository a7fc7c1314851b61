using UnityEngine;

/// <summary>
/// A team colour: the colour entry of Equipment.coloursList and the tint of the head.
/// </summary>
[System.Serializable]
public class SetColourIndexAndColor
{
    public int colourIndex;
    public Color color;
}
