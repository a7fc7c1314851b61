using UnityEngine;

/// <summary>
/// One colour entry of Equipment: its head and hand sprites are switched on and off together.
/// </summary>
[System.Serializable]
public class ColourSprites
{
    public Transform head;
    public Transform hand;
}
