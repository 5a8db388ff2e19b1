using UnityEngine;

/// <summary>
/// Icon over a stunned owner, which hides itself once its total time has run out.
/// </summary>
public class IconDizzy : IconAlarm
{
    private float               m_TotalTime                     = 0.0f;
    private float               m_Timer                         = 0.0f;

    public void SetTotalTime(float totalTime)
    {
        m_TotalTime = totalTime;
    }

    public void DeActivate()
    {
        m_Timer = 0.0f;
        Reset();
    }

    void Update()
    {
        m_Timer += Time.deltaTime;
        if (m_Timer >= m_TotalTime)
        {
            DeActivate();
        }
    }
}
