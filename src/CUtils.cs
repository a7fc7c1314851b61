using UnityEngine;

public static class CUtils
{
    /// <summary>
    /// Control point of a curved flight from start to end: the midpoint, moved sideways (to the
    /// left of the flight for a positive offset) by offset times the distance. 0 gives the midpoint.
    /// </summary>
    public static Vector3 GetMiddlePoint(Vector3 start, Vector3 end, float offset)
    {
        // (-dy, dx) is the flight turned a quarter left, as long as the distance itself.
        float dx = end.x - start.x;
        float dy = end.y - start.y;
        return new Vector3((start.x + end.x) * 0.5f - dy * offset, (start.y + end.y) * 0.5f + dx * offset, (start.z + end.z) * 0.5f);
    }
}
