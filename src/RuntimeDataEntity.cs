/// <summary>
/// Holds the current leader's id, position and points; its Id is always 0.
/// </summary>
public class RuntimeDataEntity : IDataEntity
{
    public ulong snakeIdLeader;
    public UnityEngine.Vector2 positionLeader;
    public int pointsLeader;

    #region IDataEntity implementation

    public ulong Id { get { return 0; } }

    #endregion
}
