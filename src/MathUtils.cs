/*
 * Static helpers for geometry and spawn placement: angle checks against an object's up vector,
 * square and circle containment around the origin, a points-to-piece-count formula, and random
 * spawn sampling. The spawn helpers read radii from the BorderBoxManager, PlayerManager and
 * BotManager singletons and test candidates with Physics2D overlaps against colliders tagged Head,
 * so they need a loaded scene with those managers.
 */
using System;
using UnityEngine;


public static class MathUtils
{
    /// <summary>
    /// Half-angle for the checks below: a target counts when it lies within 90 degrees either side
    /// of up, exactly 90 included, which is the front half-plane.
    /// </summary>
    static float angle = 90f;

    #region Angle

    /// <summary>
    /// Only x and y are used, so differences in z are ignored.
    /// </summary>
    public static bool IsIn90Gradus(GameObject currentObject, GameObject targetObject)
    {
        Vector2 current = new Vector2(currentObject.transform.position.x, currentObject.transform.position.y);
        Vector2 target = new Vector2(targetObject.transform.position.x, targetObject.transform.position.y);
        return Vector2.Angle(currentObject.transform.up, target - current) <= angle;
    }
    public static bool IsIn90Gradus(Transform current, Vector3 target)
    {
        Vector2 current2 = new Vector2(current.position.x, current.position.y);
        Vector2 target2 = new Vector2(target.x, target.y);
        return Vector2.Angle(current.up, target2 - current2) <= angle;
    }
    #endregion

    public static bool PointInsideCircle(Vector2 point, Vector2 center, float radius)
    {
        return Vector2.Distance(point, center) < radius;
    }
    /// <summary>
    /// The square is shrunk by 4 units and the bounds are strict; radius 10 accepts points with |x|
    /// and |y| below 6.
    /// </summary>
    public static bool PointInsideBox(Vector2 point, float radius)
    {
        float innerRadius = radius - 4;
        return point.x > -innerRadius && point.x < innerRadius && point.y < innerRadius && point.y > -innerRadius;
    }
    public static bool PointInsideFullBox(Vector2 point, float radius)
    {
        return point.x > -radius && point.x < radius && point.y < radius && point.y > -radius;
    }
    public static Vector2 GetRandomPositionInsideBoxByRadius(float radius)
    {
        return new Vector2(UnityEngine.Random.Range(-radius, radius), UnityEngine.Random.Range(-radius, radius));
    }

    /// <summary>
    /// Adds point steps until the total passes countOfPoints and counts the steps; for 10 points
    /// the totals are 4, 8, 12, giving 3. Because the loop runs while points &lt;= countOfPoints, 8
    /// points also gives 3.
    /// </summary>
    public static int GetCountOfSnakePiecesForPoints(int countOfPoints)
    {
        int points = 0;
        int n = 0;
        int increasing = 4;
        while (points <= countOfPoints)
        {
            points += increasing;
            n++;
            if (points <= 1000)
            {
                // The step is chosen from the running total, so step sizes grow as the total
                // passes 200, 1000 and 20000.
                increasing = GetIncreasingPointsUntil1000(points);
            }
            else if (points < 20000)
            {
                increasing = GetIncreasingPointsAfter1000(points);
            }
            else
            {
                increasing = GetIncreasingPointsAfter1000(20000);
            }
        }
        return n;
    }
    public static int GetIncreasingPointsUntil1000(int points)
    {
        // points / 100 is integer division before the conversion, so 350 gives 3 and a step of 6;
        // at 1000 the step is 13.
        double result = points / 100;
        if (points <= 200)
        {
            return 4;
        }
        else
        {
            return (int)Math.Ceiling(result) + 3;
        }
    }

    public static int GetIncreasingPointsAfter1000(int points)
    {
        // Integer division again; for every input of 1000 or more the quotient is doubled, so 1000
        // gives 2 + 2 + 13 = 17 and 20000 gives 40 + 40 + 13 = 93, the fixed step beyond 20000.
        double res = points / 500;
        
        if (points >= 1000)
        {
            res += (int)Math.Ceiling(res);

        }
        return (int)Math.Ceiling(res) + 13;
    }
    /// <summary>
    /// The smaller of the border radius and the player or bot radius is used; with radius 70, the
    /// 50 tries fall within ±60 and need 35 units of clearance, and the unchecked fallback falls
    /// within ±63.
    /// </summary>
    public static Vector2 PosAvailableToSpawnSingle(bool isPlayer)
    {
        float radius;
        if (isPlayer)
        {
             radius = BorderBoxManager.Instance.Radius > PlayerManager.Instance.Radius ?
                 PlayerManager.Instance.Radius : BorderBoxManager.Instance.Radius;
        }
        else
        {
           radius = BorderBoxManager.Instance.Radius > BotManager.Instance.Radius ? 
               BotManager.Instance.Radius : BorderBoxManager.Instance.Radius;
        }
        for (int i = 0; i < 50; i++)
        {
            Vector2 result = MathUtils.GetRandomPositionInsideBoxByRadius(radius - radius / 7);
            if (CanGenerate(result, 35, isPlayer))
            {
                return result;
            }
        }
        return MathUtils.GetRandomPositionInsideBoxByRadius(radius - radius / 10);
    }
    /// <summary>
    /// For player placement any Head collider in range rejects the spot; for bots only heads whose
    /// parent Rider is a bot reject it, so bots can appear near the player.
    /// </summary>
    static bool CanGenerate(Vector3 pos, float range, bool isPlayerToGen)
    {
        Collider2D[] res = Physics2D.OverlapCircleAll(pos, range);
        Rider rider = null;
        for (int i = 0; i < res.Length; i++)
        {
            if (res[i].gameObject.CompareTag("Head"))
            {
                if (isPlayerToGen)
                {
                    return false;
                }
                rider = res[i].transform.parent.GetComponent<Rider>();
                if (rider != null)
                {
                    if (rider.riderDataEntity != null)
                    {
                        if (rider.riderDataEntity.riderType.Equals(BaseRiderType.BOT_PLAYER_RIDER))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Precision 2 turns 3.14159 into 314.159, rounds it to 314 and divides back to 3.14;
    /// Mathf.Round sends exact halves to the even neighbour.
    /// </summary>
    public static float RoundWithPrecision(float value, uint precision)
    {
        float power = Mathf.Pow(10, precision);
        return Mathf.Round(value * power) / power;
    }

    /// <summary>
    /// The tries use the full radius with a wider 50-unit clearance from any head, the player's too.
    /// </summary>
    public static Vector2 PosAvailableToSpawnNotNearThePlayer()
    {
        float radius;
        radius = BorderBoxManager.Instance.Radius > BotManager.Instance.Radius ? BotManager.Instance.Radius : BorderBoxManager.Instance.Radius;

        for (int i = 0; i < 50; i++)
        {
            Vector2 result = MathUtils.GetRandomPositionInsideBoxByRadius(radius);
            if (CanGenerate(result, 50, true))
            {
                return result;
            }
        }
        // If all 50 tries fail, a spot inside 9/10 of the radius is returned without any clearance
        // check.
        return MathUtils.GetRandomPositionInsideBoxByRadius(radius - radius / 10);
    }

}
