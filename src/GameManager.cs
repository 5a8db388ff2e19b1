/*
 * Holds the god-mode flag and tells whether the game-over screen shows by reading the GUIManager
 * it finds in Start.
 */
using UnityEngine;

/// <summary>
/// The game's state that the characters read.
/// </summary>
public class GameManager : MonoBehaviour
{
    public bool                 m_GodMode                       = false;
    public GUIManager           m_GUIManager                    = null;

    void Start()
    {
        // An assigned GUIManager is kept; IsGameOverDisplayed throws until one is found.
        if (m_GUIManager == null)
        {
            m_GUIManager = (GUIManager)FindObjectOfType(typeof(GUIManager));
        }
    }

    public bool IsGameOverDisplayed()
    {
        return m_GUIManager.m_DisplayedScreen == GUIManager.GUIType.GameOverGUI;
    }
}
