// Stand-in for 2D Toolkit's sprite animator: plays the clips named in clipNames by id and, when a
// played clip with a length has run it, calls animationCompleteDelegate. A clip of length 0 loops.
using UnityEngine;

public class tk2dAnimatedSprite : MonoBehaviour
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    public AnimationCompleteDelegate animationCompleteDelegate = null;
    public string[] clipNames = new string[0];
    public float[] clipLengths = new float[0];
    public int clipId = 0;
    private float m_ClipTime = -1;

    public int GetClipIdByName(string name)
    {
        return System.Array.IndexOf(clipNames, name);
    }

    public void Play(int id, float startTime)
    {
        clipId = id;
        m_ClipTime = startTime;
    }

    void Update()
    {
        if (m_ClipTime < 0 || clipLengths[clipId] <= 0)
        {
            return;
        }
        m_ClipTime += Time.deltaTime;
        if (m_ClipTime >= clipLengths[clipId])
        {
            m_ClipTime = -1;
            if (animationCompleteDelegate != null)
            {
                animationCompleteDelegate(this, clipId);
            }
        }
    }
}
