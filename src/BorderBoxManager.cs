/*
 * Builds a square border whose sides are twice the configured initial radius long, centred on the
 * origin. It uses four strips, four outer blocks and four corner pieces. Awake stores the
 * singleton, reads config and creates the border data entity. Start, which Unity runs after Awake,
 * uses the initial radius read there to size, tile and place every piece. Radius and InitialRadius
 * expose the data entity's current values to other code.
 */
using UnityEngine;

public class BorderBoxManager : MonoBehaviour
{
    private static BorderBoxManager _instance;

    [Header("Border Instance:")]
    public Transform borderTransform;

    [Header("Border Sides Instance:")]
    public Transform borderLeftTransform;
    public Transform borderRightTransform;
    public Transform borderUpTransform;
    public Transform borderDownTransform;

    [Header("Out Border Sides Instance:")]
    public Transform outBorderLeftTransform;
    public Transform outBorderRightTransform;
    public Transform outBorderUpTransform;
    public Transform outBorderDownTransform;

    [Header("Corners Instance:")]
    public Transform cornerLUTransform;
    public Transform cornerLDTransform;
    public Transform cornerRUTransform;
    public Transform cornerRDTransform;

    public BorderDataEntity borderDataEntity;
    public RiderScriptableObject config;

    private int initialRadius;
    private int amountReduce;
    private float timeDelay;
    private float minRadius;

    public static BorderBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BorderBoxManager>();
            }
            return _instance;
        }
    }

    public float Radius
    {
        get
        {
            return borderDataEntity.radius;
        }
    }

    public float InitialRadius
    {
        get
        {
            return borderDataEntity.initialRadius;
        }
    }

    private void Awake()
    {
        _instance = this;
        Init();
    }

    public void Init()
    {
        InitVars();

        borderDataEntity = new BorderDataEntity(initialRadius);
    }

    public void InitVars()
    {
        initialRadius = config.initialRadius_Border;
        amountReduce = config.amountReduce_Border;
        timeDelay = config.timeDelay_Border;
        minRadius = config.minRadius_Border;
    }

    private void Start()
    {
        // The left strip's x scale in the scene is taken as the thickness for all four strips. For
        // example, radius 50 gives strips 100 units long.
        float borderWidth = borderLeftTransform.localScale.x;
        float stripLength = 2 * initialRadius;
        float stripDepth = 1;
        borderLeftTransform.localScale = new Vector3(borderWidth, stripLength, stripDepth);
        borderRightTransform.localScale = new Vector3(borderWidth, stripLength, stripDepth);
        borderUpTransform.localScale = new Vector3(borderWidth, stripLength, stripDepth);
        borderDownTransform.localScale = new Vector3(borderWidth, stripLength, stripDepth);

        // Number of texture repeats along a strip, so the texture repeats about once per strip
        // width; for example, length 100 and width 4 gives 25. Only the y tiling changes, and x
        // keeps its current value.
        float tileMult = Mathf.Round(stripLength / borderWidth);
        Renderer renderer;
        // Renderer.material returns an instance owned by that renderer, so the tiling set here
        // affects only that strip.
        renderer = borderLeftTransform.GetComponent<Renderer>();
        renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, tileMult);
        renderer = borderRightTransform.GetComponent<Renderer>();
        renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, tileMult);
        renderer = borderUpTransform.GetComponent<Renderer>();
        renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, tileMult);
        renderer = borderDownTransform.GetComponent<Renderer>();
        renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, tileMult);

        float halfBorderWidth = borderWidth / 2;
        // Left and right strips sit at x = -radius and +radius, and up and down at y = +radius and
        // -radius. Each is shifted by half the thickness along its other axis.
        borderLeftTransform.position = new Vector3(-initialRadius, -halfBorderWidth, borderLeftTransform.position.z);
        borderRightTransform.position = new Vector3(initialRadius, -halfBorderWidth, borderRightTransform.position.z);
        borderUpTransform.position = new Vector3(halfBorderWidth, initialRadius, borderUpTransform.position.z);
        borderDownTransform.position = new Vector3(halfBorderWidth, -initialRadius, borderDownTransform.position.z);

        // Outer blocks are pushed outward by half their own x scale, so for a centred block the
        // inner edge lies on the border line. For example, radius 50 and scale 20 put the left
        // block's centre at x = -60.
        outBorderLeftTransform.position = new Vector3(-initialRadius - outBorderLeftTransform.localScale.x / 2, 0, outBorderLeftTransform.position.z);
        outBorderRightTransform.position = new Vector3(initialRadius + outBorderRightTransform.localScale.x / 2, 0, outBorderRightTransform.position.z);
        outBorderUpTransform.position = new Vector3(0, initialRadius + outBorderUpTransform.localScale.x / 2, outBorderUpTransform.position.z);
        outBorderDownTransform.position = new Vector3(0, -initialRadius - outBorderDownTransform.localScale.x / 2, outBorderDownTransform.position.z);

        // Corners go on the four (±radius, ±radius) points; every piece keeps its z position from
        // the scene.
        cornerLUTransform.position = new Vector3(-initialRadius, initialRadius, cornerLUTransform.position.z);
        cornerLDTransform.position = new Vector3(-initialRadius, -initialRadius, cornerLDTransform.position.z);
        cornerRUTransform.position = new Vector3(initialRadius, initialRadius, cornerRUTransform.position.z);
        cornerRDTransform.position = new Vector3(initialRadius, -initialRadius, cornerRDTransform.position.z);
    }
}
