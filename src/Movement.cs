/*
 * Advances a rider's head each frame along its up axis by Head.GetNextDelta, keeps it inside the
 * square border, and moves the name label with it. Init must run before Move. Move ends by calling
 * Head.UpdateMe, so the pump and the bot AI follow the new position.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    #region Fields
    private Rider rider;

    private Head RiderHead;
    private Transform NameTextTr;
    
    private Vector2 newPosition;
    #endregion

    #region Actions
    /// <summary>
    /// Caches the head and the name label, which Move uses without checks.
    /// </summary>
    public void Init(Rider baseRider)
    {
        rider = baseRider;
        RiderHead = baseRider.Head;
        NameTextTr = baseRider.NameTextTr;
    }

    public void Move()
    {
        float dist = RiderHead.GetNextDelta();

        newPosition = RiderHead.tr.position + RiderHead.tr.up * dist;

        // Without a BorderBoxManager the head moves unclamped.
        if (BorderBoxManager.Instance != null)
        {
            if (!MathUtils.PointInsideBox(newPosition, BorderBoxManager.Instance.Radius))
            {
                // Clamp the position inside the border
                float border = BorderBoxManager.Instance.Radius - 3f;

                // Each axis is clamped to Radius minus 3, a margin inside the border. With Radius
                // 50, a point at (53, 10) becomes (47, 10).
                if (newPosition.x < -border)
                {
                    newPosition.x = -border;
                }

                if (newPosition.x > border)
                {
                    newPosition.x = border;
                }

                if (newPosition.y > border)
                {
                    newPosition.y = border;
                }

                if (newPosition.y < -border)
                {
                    newPosition.y = -border;
                }
            }
        }

        // z is fixed at -10, and the label sits 3 units above the head.
        RiderHead.tr.position = new Vector3(newPosition.x, newPosition.y, -10);
        NameTextTr.position = new Vector3(newPosition.x, newPosition.y + 3, -10);

        RiderHead.UpdateMe();
    }
    #endregion
}
