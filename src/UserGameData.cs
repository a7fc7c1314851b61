/// <summary>
/// The player's bonuses for one round, handed to Rider.UpdateUserGameData.
/// </summary>
public class UserGameData
{
    public bool stateStartBigger;
    public bool stateDoubleGrow;
    public bool stateExtraMagnet;
}
