/*
 * Carries one entity's input for a step, an axis vector and a jump flag, under an id given by the
 * caller.
 */
using UnityEngine;

public class InputDataEntity : IDataEntity
{
    public ulong id;
    public Vector2 axis;
    public bool jump;

    public InputDataEntity(ulong id)
    {
        this.id = id;
    }
    #region IDataEntity implementation

	public ulong Id { get { return id; } }

	#endregion
}
