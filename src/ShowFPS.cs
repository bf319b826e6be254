using UnityEngine;

/// <summary>
/// Shows the frame rate in the top-left corner; added to the UI camera when GameStart's ShowFPS is
/// on.
/// </summary>
public class ShowFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float m_fLastInterval;
    private int m_nFrames = 0;
    private float m_fFPS;

    void Start()
    {
        m_fLastInterval = Time.realtimeSinceStartup;
        m_nFrames = 0;
    }

    void Update()
    {
        ++m_nFrames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > m_fLastInterval + updateInterval)
        {
            m_fFPS = m_nFrames / (timeNow - m_fLastInterval);
            m_nFrames = 0;
            m_fLastInterval = timeNow;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 200, 20), "FPS: " + m_fFPS.ToString("f2"));
    }
}
