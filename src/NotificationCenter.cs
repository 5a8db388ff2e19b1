/*
 * A lazily created message hub: components register per notification name, and a post sends one
 * Notification to each of them by SendMessage, using the name as the method name. The table maps
 * names to components in registration order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Posts named notifications to their observers through SendMessage. The default center lives on
/// its own object of the level, so a new level starts with no observers.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    private static NotificationCenter               m_DefaultCenter = null;
    private Dictionary<string, List<Component>>     m_Observers     = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            // Unity's Object truth test is false for a destroyed object too, so a destroyed center
            // is replaced by a new one with no observers.
            if (!m_DefaultCenter)
            {
                m_DefaultCenter = new GameObject("Default Notification Center").AddComponent<NotificationCenter>();
            }
            return m_DefaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!m_Observers.ContainsKey(name))
        {
            m_Observers[name] = new List<Component>();
        }
        // There is no duplicate check, so a component registered twice for a name receives each
        // post twice.
        m_Observers[name].Add(observer);
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(sender, name, null);
    }

    public void PostNotification(Component sender, string name, Hashtable data)
    {
        // Names that nobody registered are dropped before any Notification is made.
        if (!m_Observers.ContainsKey(name))
        {
            return;
        }
        Notification notification = new Notification(sender, name, data);
        // Iterates a copy, so an observer may register for this name during delivery without
        // breaking the loop; it only receives later posts.
        foreach (Component observer in m_Observers[name].ToArray())
        {
            // Receivers lacking the method are skipped; parameterless methods such as
            // TimeManager's OnPauseGame are still called in Unity.
            observer.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Notification
    {
        public Component    sender;
        public string       name;
        public Hashtable    data;

        public Notification(Component sender, string name, Hashtable data)
        {
            this.sender = sender;
            this.name = name;
            this.data = data;
        }
    }
}
