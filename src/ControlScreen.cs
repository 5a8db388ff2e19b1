/*
 * Shows each of three TV screens as on or off by toggling a pair of child objects,
 * TV_01On/TV_01Off through TV_03. Start finds them, shows all of them off and disables the
 * component; the public methods still work while it is disabled.
 */
using UnityEngine;

public class ControlScreen : MonoBehaviour
{
    private GameObject[] m_ScreensOn = new GameObject[3];
    private GameObject[] m_ScreensOff = new GameObject[3];
	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < 3; ++i)
        {
            // Index i maps to child number i+1, so valid indices are 0 to 2.
            m_ScreensOn[i] = transform.FindChild("TV_0" + (i + 1) + "On").gameObject;
            m_ScreensOff[i] = transform.FindChild("TV_0" + (i + 1) + "Off").gameObject;
        }
        Reset();
        enabled = false;
	}

    public void Reset()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_ScreensOn[i].SetActive(false);
            m_ScreensOff[i].SetActive(true);
        }
    }
    public void ActivateScreen(int screen)
    {
        m_ScreensOn[screen].SetActive(true);
        m_ScreensOff[screen].SetActive(false);
    }

    public void DeActivateScreen(int screen)
    {
        m_ScreensOn[screen].SetActive(false);
        m_ScreensOff[screen].SetActive(true);
    }
}
