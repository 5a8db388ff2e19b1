using UnityEngine;

/// <summary>
/// Makes the icons from their prefabs in Resources.
/// </summary>
public class IconLoader : MonoBehaviour
{
    public GameObject InstantiateIcon(string iconName)
    {
        return (GameObject)Instantiate(Resources.Load(iconName));
    }
}
