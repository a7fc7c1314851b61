using UnityEngine;

/// <summary>
/// The main camera: follows the player's head. With each new rider of the player it starts close
/// (startOrtographic) and zooms out to finalOrtograpgic.
/// </summary>
public class CameraManager : BaseCameraManager
{
    public float zoomSpeed = 2f;

    private Rider followedRider;

    private void LateUpdate()
    {
        if (PlayerManager.Instance == null || PlayerManager.Instance.singleRider == null) return;

        Rider rider = PlayerManager.Instance.singleRider;
        if (rider != followedRider)
        {
            followedRider = rider;
            cam.orthographicSize = startOrtographic;
        }

        Vector3 headPosition = rider.Head.tr.position;
        transform.position = new Vector3(headPosition.x, headPosition.y, transform.position.z);
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, finalOrtograpgic, zoomSpeed * Time.deltaTime);
    }
}
