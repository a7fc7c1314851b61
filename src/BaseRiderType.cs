/// <summary>
/// ENEMY_PLAYER_RIDER is the player's own rider; BOT_PLAYER_RIDER is a rider driven by RiderAI.
/// </summary>
public enum BaseRiderType
{
    ENEMY_PLAYER_RIDER,
    BOT_PLAYER_RIDER
}
