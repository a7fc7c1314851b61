/*
 * Holds the border's radius and keeps the starting value in initialRadius beside the current
 * radius. Its Id is always 0.
 */
using UnityEngine;

[System.Serializable]
public class BorderDataEntity : IDataEntity
{
    public float initialRadius;
    public float radius;

    public BorderDataEntity(float radius = 0f)
    {
        initialRadius = radius;
        this.radius = radius;
    }

    #region IDataEntity implementation
    
    public ulong Id { get { return 0; } }

    #endregion
}
