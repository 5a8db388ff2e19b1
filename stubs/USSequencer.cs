// Stand-in for uSequencer's cutscene player: says which cutscene starts playing and keeps whether it
// plays and how far it has run. The cutscene's own events are the host's.
using UnityEngine;

public class USSequencer : MonoBehaviour
{
    public bool IsPlaying { get; private set; }
    public float RunningTime { get; private set; }

    public void Play()
    {
        IsPlaying = true;
        Debug.Log("Cutscene " + name + " plays");
    }

    public void Stop()
    {
        IsPlaying = false;
    }

    public void SetPlaybackTime(float time)
    {
        RunningTime = time;
    }

    void Update()
    {
        if (IsPlaying)
        {
            RunningTime += Time.deltaTime;
        }
    }
}
