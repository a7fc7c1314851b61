/*
 * Tests whether a 2D position lies inside a rectangle centred either on the main camera or on a
 * given point. The camera version sizes the rectangle from the orthographic view and scales it by
 * a factor. The other uses a fixed 400 by 200 box.
 */
using UnityEngine;

public class ViewabilityUtilities {

    /// <summary>
    /// One static Rect is refilled by every call, so each result is taken from the returned copy
    /// and not kept in the field.
    /// </summary>
    private static Rect rect;
    private const float KOEF_VIEWABILITY = 1.5f;     // должна быть чуть шире, чтобы видно было точно
    private const float DEF_WIDTH = 400f;
    private const float DEF_HEIGHT = 200f;

    /// <summary>
    /// Centres the rectangle on the offset by moving its corner back by half the width and height.
    /// </summary>
    private static Rect getRect(Vector2 offsetPosition, float width, float height) {
        rect.x = offsetPosition.x - width/2f;
        rect.y = offsetPosition.y - height/2f;
        rect.width = width;
        rect.height = height;
        return rect;
    }
    public static bool isInViewableRectByCameraPosition(Vector2 targetPosition, float koefViewability) {
        Camera cam = Camera.main;
        float height = 2f * cam.orthographicSize;      // игрик максимальный на экране
        float width = height * cam.aspect;             // иксик максимальный на экране
        // Example: orthographicSize 10 with aspect 16/9 gives 20 by about 35.6, and factor 1.5
        // makes it 30 by about 53.3.
        height = height * koefViewability; width = width * koefViewability;  // увеличим немножко
        return getRect(cam.transform.position, width, height).Contains(targetPosition);
    }
    public static bool isInViewableRectByCameraPosition(Vector2 targetPosition) {
        return isInViewableRectByCameraPosition(targetPosition, KOEF_VIEWABILITY);
    }

    public static bool isInViewableRectByOffsetPositionAndDefRect(Vector2 targetPosition, Vector2 offsetPosition) {
        return getRect(offsetPosition, DEF_WIDTH, DEF_HEIGHT).Contains(targetPosition);
    }

}
