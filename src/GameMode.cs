/// <summary>
/// Modes are 1-based: the home screen pages 1..3 are CLASSIC, KING and TEAM. ALL stands for any mode
/// in missions.
/// </summary>
public enum GameMode
{
    NONE,
    CLASSIC = 1,
    KING = 2,
    TEAM = 3,
    ALL
}
