using UnityEngine;

/// <summary>
/// Builds the scene object for one data entity.
/// </summary>
public interface IFactory
{
    GameObject Create(IDataEntity iDataEntity);
}
