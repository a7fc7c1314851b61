/*
 * Holds the play-area radius and scales one border object in proportion to it, optionally
 * shrinking it over time. Awake creates the data entity from the configured initial radius, and
 * Start applies the first scale. StartToReduceBorder launches a coroutine that lowers the radius
 * in steps until it reaches the configured minimum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BorderManager : MonoBehaviour
{
    private static BorderManager _instance;

    [Header("Border Instance:")]
    public Transform borderTransform;

    public BorderDataEntity borderDataEntity;
    public RiderScriptableObject config;

    private int initialRadius;
    private int amountReduce;
    private float timeDelay;
    private float minRadius;

    public static BorderManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BorderManager>();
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
        SetLocalScaleByRadius();
    }

    public void StartToReduceBorder()
    {
        // With a step of zero the loop could never reach the minimum, so no coroutine is started
        // unless the step is positive.
        if (amountReduce > 0)
        {
            StartCoroutine(ReduceRadius());
        }
    }

    IEnumerator ReduceRadius()
    {
        // Each pass steps down, clamps at minRadius, rescales, then either waits timeDelay or
        // stops. For example, radius 100, step 30 and minimum 20 gives 70, then 40, then 10
        // clamped to 20, and the loop ends.
        while (true)
        {
            if (borderDataEntity.radius > minRadius)
            {
                borderDataEntity.radius -= amountReduce;
            }

            if (borderDataEntity.radius < minRadius)
            {
                borderDataEntity.radius = minRadius;
            }

            SetLocalScaleByRadius();

            if (borderDataEntity.radius > minRadius)
            {
                yield return new WaitForSeconds(timeDelay);
            }
            else
            {
                break;
            }
        }
    }

    private void SetLocalScaleByRadius()
    {
        float r = borderDataEntity.radius;

        // The constants cancel, so s = r * s0 / r0 = 100 * r. For example, radius 500 gives scale
        // 50000 and radius 250 gives 25000.
        float R1 = R0 * r / r0;
        float s = R1 * s0 / R0;

        borderTransform.localScale = new Vector3(s, s, s);
    }

    float r0 = 500;
    float R0 = 4330;
    float s0 = 50000;
}
