using System;
using System.Collections.Generic;

/// <summary>
/// The saved look of the player and the items bought on the skins screen (PlayerInfo keeps it as
/// JSON).
/// </summary>
[Serializable]
public class SkinStateData
{
    public SkinItemsSelected skinItemsSelected;
    public List<int> boughtWeaponIndexes = new List<int>();
    public List<int> boughtGarmentIndexes = new List<int>();
    public List<int> boughtTattoIndexes = new List<int>();
    public List<int> boughtColourIndexes = new List<int>();

    [Serializable]
    public class SkinItemsSelected
    {
        public int weaponIndex;
        public int garmentIndex;
        public int tattoIndex;
        public int colourIndex;
        public RGBAColor rgbaColor;
    }

    /// <summary>
    /// Channels from 0 to 255.
    /// </summary>
    [Serializable]
    public class RGBAColor
    {
        public int r;
        public int g;
        public int b;
        public int a;
    }
}
