/*
 * Holds one power-up's position, type, power and value, and gives each instance an id from a
 * counter shared by all power-ups. The constructor defaults to DOUBLE_GROW and sets a fixed power
 * and value for the type.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpDataEntity : IDataEntity
{
	public enum POWERUPTYPE : byte { DOUBLE_GROW = 1, START_BIGGER = 2, EXTRA_MAGNET = 3, COIN = 4, DIAMOND = 5 }

    public ulong id;
    public Vector2 position;
    
    public ulong riderId;
    public POWERUPTYPE powerup;
    public float power;
	public int value;

    private static ulong uCurrentId = 0;

	public PowerUpDataEntity(float x = 0, float y = 0, POWERUPTYPE powerup = POWERUPTYPE.DOUBLE_GROW)
    {
        // At ulong.MaxValue the counter wraps to 0, so the next id is 1 again.
        if (uCurrentId == ulong.MaxValue)
        {
            uCurrentId = 0;
        }
        id = ++uCurrentId;
        position.x = x;
        position.y = y;
        
		this.powerup = powerup;

		SetPowerAndValue (this);
    }
    #region IDataEntity implementation

    public ulong Id { get { return id; } }

    #endregion

	private static void SetPowerAndValue(PowerUpDataEntity powerUpDataEntity)
	{
		// Each type has a fixed power, and START_BIGGER and EXTRA_MAGNET share 18.60887. COIN
		// carries a value of 50 and every other type 1. A type with no case leaves both at 0.
		switch (powerUpDataEntity.powerup)
		{
			case POWERUPTYPE.DOUBLE_GROW:
				{
					powerUpDataEntity.power = 16.37581f;
					powerUpDataEntity.value = 1;
				}
				break;
			case POWERUPTYPE.START_BIGGER:
				{
					powerUpDataEntity.power = 18.60887f;
					powerUpDataEntity.value = 1;
				}
				break;
			case POWERUPTYPE.EXTRA_MAGNET:
				{
					powerUpDataEntity.power = 18.60887f;
					powerUpDataEntity.value = 1;
				}
				break;
			case POWERUPTYPE.COIN:
				{
					powerUpDataEntity.power = 31f;
					powerUpDataEntity.value = 50;
				}
				break;
			case POWERUPTYPE.DIAMOND:
				{
					powerUpDataEntity.power = 27f;
					powerUpDataEntity.value = 1;
				}
				break;
		}
	}
}
