/*
 * Holds one background element's position, type, power and value, and gives each new instance an
 * id from a counter shared by every instance of the class. The constructor stores the position and
 * type, then fills power and value from the type.
 */
using UnityEngine;

[System.Serializable]
public class BgElementDataEntity : IDataEntity
{
    public enum BGELEMENTTYPE : byte { STONES = 1 }

    public ulong id;
    public Vector2 position;

    public ulong riderId;
    public BGELEMENTTYPE bgelementtype;
    public float power;
    public int value;

    private static ulong uCurrentId = 0;

    public BgElementDataEntity(float x = 0, float y = 0, BGELEMENTTYPE bgelementtype = BGELEMENTTYPE.STONES)
    {
        // Once the shared counter reaches ulong.MaxValue it wraps to 0, so the next id handed out
        // is 1 again.
        if (uCurrentId == ulong.MaxValue)
        {
            uCurrentId = 0;
        }
        id = ++uCurrentId;
        position.x = x;
        position.y = y;

        this.bgelementtype = bgelementtype;

        SetPowerAndValue(this);
    }
    #region IDataEntity implementation
    
    public ulong Id { get { return id; } }

    #endregion

    private static void SetPowerAndValue(BgElementDataEntity bgElementDataEntity)
    {
        switch (bgElementDataEntity.bgelementtype)
        {
            case BGELEMENTTYPE.STONES :
                {
                    // Each stone gets a random power between 15 and 30. A type with no case here
                    // leaves power and value at 0.
                    bgElementDataEntity.power = UnityEngine.Random.Range(15f, 30f);
                    bgElementDataEntity.value = 1;
                }
                break;
        }
    }
}
