/// <summary>
/// Session: the target must be met within one round (the best single round is kept). Collective:
/// rounds add up. WinOne is the controller's name for Session.
/// </summary>
public enum MissionTypeDuration
{
    Session,
    Collective,
    WinOne = Session
}
