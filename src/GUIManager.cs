/*
 * Keeps which GUI screen is displayed, starting in game, and takes the "screenID" of each
 * OnDisplayScreen notification.
 */
using UnityEngine;

/// <summary>
/// Displays the screen asked for by OnDisplayScreen.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public enum GUIType
    {
        InGameGUI,
        GameOverGUI,
    };

    public GUIType              m_DisplayedScreen               = GUIType.InGameGUI;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDisplayScreen");
    }

    void OnDisplayScreen(NotificationCenter.Notification notif)
    {
        // A null data table or a missing key throws here.
        m_DisplayedScreen = (GUIType)notif.data["screenID"];
    }
}
