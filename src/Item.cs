using UnityEngine;

/// <summary>
/// Sorts a scene object by depth: the lower it stands on the ground, the nearer it is drawn.
/// </summary>
public class Item : MonoBehaviour
{
    public void ChangeHeight(float height)
    {
        Vector3 position = transform.position;
        position.z = position.y - height;
        transform.position = position;
    }
}
