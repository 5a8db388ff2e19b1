using UnityEngine;

/// <summary>
/// Icon shown over its owner at an offset; its prefab is hidden until the icon is activated.
/// </summary>
public class IconAlarm : MonoBehaviour
{
    private GameObject          m_Owner                         = null;
    private Vector2             m_Offset                        = new Vector2(0.0f, 0.0f);

    public void Initialize(GameObject owner, Vector2 offset)
    {
        m_Owner = owner;
        m_Offset = offset;
    }

    public void Activate()
    {
        transform.position = m_Owner.transform.position + (Vector3)m_Offset;
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
