using UnityEngine;

/// <summary>
/// Records the messages that the boss's object and the notifications send it.
/// </summary>
public class Probe : MonoBehaviour
{
    public string m_Received = "";

    void OnPlayerDetected() { m_Received += " OnPlayerDetected"; }
    void OnDisableInteractions() { m_Received += " OnDisableInteractions"; }
    void OnDisableInventory() { m_Received += " OnDisableInventory"; }
    void OnPauseGame() { m_Received += " OnPauseGame"; }
}
