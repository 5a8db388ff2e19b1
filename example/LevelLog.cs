using UnityEngine;

/// <summary>
/// Prints the notifications that the level sends to the rest of the game.
/// </summary>
public class LevelLog : MonoBehaviour
{
    public static readonly string[] c_Names = { "OnStartCutscene", "OnNavPathReceiveEvent", Level.c_ArrivalName, "OnGameOver", "OnDisplayScreen" };

    public Level m_Level = null;

    void OnStartCutscene() { m_Level.Print("OnStartCutscene"); }
    void OnNavPathReceiveEvent(NotificationCenter.Notification notif) { m_Level.Print("OnNavPathReceiveEvent " + notif.data["event"]); }
    void OnBossAtServer() { m_Level.Print(Level.c_ArrivalName); }
    void OnGameOver() { m_Level.Print("OnGameOver"); }
    void OnDisplayScreen(NotificationCenter.Notification notif) { m_Level.Print("OnDisplayScreen " + notif.data["screenID"]); }
}
