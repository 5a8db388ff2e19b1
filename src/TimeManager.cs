using UnityEngine;

/// <summary>
/// The game's time: the engine's frame time, and none once the game is paused.
/// </summary>
public class TimeManager : MonoBehaviour
{
    private bool                m_IsPaused                      = false;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
    }

    void OnPauseGame()
    {
        m_IsPaused = true;
    }

    public float GetDeltaTime()
    {
        return m_IsPaused ? 0.0f : Time.deltaTime;
    }

    public float GetSmoothDeltaTime()
    {
        return GetDeltaTime();
    }
}
