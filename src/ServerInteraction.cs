using UnityEngine;
using System.Collections;

/// <summary>
/// One of the level's servers: each hit of the player is posted, and the hit that reaches
/// m_HitCount destroys it.
/// </summary>
public class ServerInteraction : MonoBehaviour
{
    public int                  m_ServerID                      = 0;
    public int                  m_HitCount                      = 3;
    private int                 m_Hits                          = 0;

    public void Hit()
    {
        ++m_Hits;
        Hashtable param = new Hashtable();
        param.Add("serverID", m_ServerID);
        // IsDestroyed already holds when OnServerDestroyed is posted, so its observers count this
        // server.
        NotificationCenter.DefaultCenter.PostNotification(this, IsDestroyed() ? "OnServerDestroyed" : "OnServerHit", param);
    }

    public bool IsDestroyed()
    {
        return m_Hits >= m_HitCount;
    }
}
