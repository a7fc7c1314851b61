/*
 * Writes the smoothed frame time and FPS into a UI Text every frame. It also counts frames over
 * m_refreshTime windows to compute an average frame rate.
 */
using UnityEngine;

using UnityEngine.UI;

public class GetDataUsage : MonoBehaviour
{
    public Text fpsText;

    // Refresh every X seconds
    public float m_refreshTime = 1f;
    int m_frameCounter = 0;

    float m_timeCounter = 0;
    float m_lastFramerate = 0;

    float deltaTime = 0;

    void Update()
    {
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            m_lastFramerate = m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }

        // Each frame moves the smoothed value 10% of the way toward the latest frame time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        fpsText.text = text;
    }
}
