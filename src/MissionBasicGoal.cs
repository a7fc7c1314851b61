/// <summary>
/// What a mission counts. New names belong at the end, since saved profiles keep the number.
/// </summary>
public enum MissionBasicGoal
{
    KILL,
    SURVIVE,
    PLAYMODE,
    WINMODE,
    EARNMONEY
}
