/*
 * Holds one rider's name, position, heading, score, kills, rank, sprint points, equipment set and
 * team. Each instance takes an id from a counter shared by all riders, and the constructor sets
 * only the id and position.
 */
using UnityEngine;

[System.Serializable]
public class RiderDataEntity : IDataEntity
{
    public ulong id;
    public string name;
    public Vector2 position;
    public Vector2 direction;

    public int points;
    public int kills;
    public BaseRiderType riderType;

    public int rank;
    public float sprintPoints;
    public Equipment.SetProfile setProfile;
    public RiderSetType riderSetType;

    public int riderTeamId;

    public int scoreAddition;

    private static ulong uCurrentId = 0;

    public RiderDataEntity(float x = 0, float y = 0)
    {
        // At ulong.MaxValue the counter wraps to 0, so the next id is 1 again.
        if (uCurrentId == ulong.MaxValue)
        {
            uCurrentId = 0;
        }
        id = ++uCurrentId;
        position.x = x;
        position.y = y;
    }
    #region IDataEntity implementation
    
    public ulong Id { get { return id; } }

	#endregion
}
