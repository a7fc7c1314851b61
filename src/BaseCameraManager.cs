/*
 * Provides a camera manager reachable through a lazily found singleton; on Start it sets vSync and
 * the target frame rate and takes the Camera on its own GameObject.
 */
using UnityEngine;

public class BaseCameraManager : MonoBehaviour
{
    public static BaseCameraManager _instance;
    public Camera cam;
    protected float startOrtographic;
    protected float finalOrtograpgic;

    public static BaseCameraManager Instance
    {
        get
        {
            // The scene search runs only while _instance is null, and _instance is public, so
            // other code can set it directly.
            if (_instance == null)
            {
                _instance = FindObjectOfType<BaseCameraManager>();
            }
            return _instance;
        }
    }
    protected void Start()
    {
        QualitySettings.vSyncCount = 2;
        Application.targetFrameRate = 30;
        cam = GetComponent<Camera>();
        startOrtographic = 5;
        finalOrtograpgic = 46.5f;
    }
}
