using UnityEngine;

/// <summary>
/// Flash over the PNJ that spotted the player; its prefab is hidden until the game over.
/// </summary>
public class Flash : MonoBehaviour
{
    private GameObject          m_PNJ                           = null;

    public void SetPNJ(GameObject pnj)
    {
        m_PNJ = pnj;
    }

    public void GameOver()
    {
        transform.position = m_PNJ.transform.position;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
