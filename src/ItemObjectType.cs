/// <summary>
/// The four tabs of the skins screen, one per kind of item.
/// </summary>
public enum ItemObjectType
{
    WEAPON,
    GARMENT,
    TATTO,
    COLOUR
}
