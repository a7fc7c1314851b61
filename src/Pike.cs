/*
 * Sizes a rider's pike from a score. pike2 is a shaft stretched along local y, and pike1 is
 * shifted in y by an amount tied to that stretch. OnEnable aligns pike2 with pike3 and records the
 * height that SetLenght measures from. Rider.Start makes the first SetLenght call with the rider's
 * score.
 */
using UnityEngine;

public class Pike : MonoBehaviour
{
    #region Fields
    public Transform pike1;
    public Transform pike2;
    public Transform pike3;

    public int weaponIndex;

    /// <summary>
    /// Not serialized, so only OnEnable sets it at runtime. It holds pike2's local y after
    /// alignment.
    /// </summary>
    [System.NonSerialized] public float pike1_StartLocalPositionY;

    // Const
    public float pike2_SizeY = 0.08f;
    /// <summary>
    /// These are public serialized fields, so inspector values replace these defaults. The maximum
    /// caps the shaft's y scale.
    /// </summary>
    public float pike2_LocalScaleY_Max = 40;
    #endregion

    #region Public Methods

    private void OnEnable()
    {
        // Copies pike3's local y onto pike2. The two-argument Vector3 sets z to 0.
        pike2.transform.localPosition = new Vector3(pike2.transform.localPosition.x, pike3.transform.localPosition.y);

        pike1_StartLocalPositionY = pike2.transform.localPosition.y;
    }

    public void SetLenght(float score)
    {
        // Scale starts at 1 and grows by 1 per 75 score. Score 0 gives 1 and score 150 gives 3,
        // and from score 2925 on it stays at the cap of 40.
        float localScaleY = (1 + score / 75f);
        localScaleY = localScaleY < pike2_LocalScaleY_Max ? localScaleY : pike2_LocalScaleY_Max;

        // LocalScale.y
        pike2.transform.localScale = new Vector3(pike2.transform.localScale.x, localScaleY);

        // Linear equation - move pike1 up!
        float diff = -(pike2_SizeY * localScaleY - pike1_StartLocalPositionY);
        // pike1's local y becomes the recorded start minus pike2_SizeY × scale. With 0.08 and
        // scale 3, that is 0.24 below the start.
        pike1.transform.localPosition = new Vector3(pike1.transform.localPosition.x, diff);
    }

    private static float GetLocalScaleYByScore(float score) 
    {
        float localScaleY = 0;
        float prevResult = 0;

        float result = 75;
        float growingRatio = 0.03f;

        while (result <= score)
        {
            if (result <= score)
            {
                ++localScaleY;
            }

            prevResult = result;
            result = prevResult * 2 + prevResult * growingRatio;
        }

        float restNow = (score % 75f) / (result - prevResult);
        localScaleY += restNow;
        return localScaleY;
    }

    private static void Test()
    {
        float result = 75;
        float growingRatio = 0.05f;

        GetLocalScaleYByScore(20);
        GetLocalScaleYByScore(result);

        result = result * 2 + result * growingRatio;
        GetLocalScaleYByScore(result);

        result = result * 2 + result * growingRatio;
        GetLocalScaleYByScore(result);
        result += 20;
        GetLocalScaleYByScore(result);
    }
    #endregion
}
