// Stand-in for the Unity engine's objects (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members that the level's scripts and the host that runs it call. The scene
// is a plain list of game objects; positions are world positions.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private bool m_Destroyed = false;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_Destroyed;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        // Inactive objects are listed too, so that the host can run and clear the scene.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_Scene.ToArray())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_Components.FindAll(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        // A copy of a game object with copies of its components, active as the original is.
        public static Object Instantiate(Object original)
        {
            // This stub accepts only a game object and copies neither its children nor its
            // rotation, whereas Unity also clones components and copies the whole hierarchy under
            // the original.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.m_Components)
            {
                if (!(component is Transform))
                {
                    copy.Attach((Component)component.MemberwiseClone());
                }
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        /// <summary>
        /// This stub accepts only a game object and removes it at once, whereas Unity also destroys
        /// a single component and delays the removal until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.m_Destroyed = true;
            go.m_Components.ForEach(component => component.m_Destroyed = true);
            GameObject.s_Scene.Remove(go);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_Scene = new List<GameObject>();
        internal List<Component> m_Components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            s_Scene.Add(this);
        }

        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }

        public static GameObject Find(string name)
        {
            return s_Scene.Find(go => go.activeSelf && go.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            m_Components.Add(component);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)m_Components.Find(component => component is T);
        }

        public void SetActive(bool value)
        {
            // In this stub only the flag changes, whereas Unity also calls OnEnable or OnDisable
            // on the object's behaviours.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method of that name, public or not, on each component of the object, with the
        // value, or with nothing when the method takes no argument.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options are ignored, so a message with no receiver passes silently, whereas
            // Unity logs an error under SendMessageOptions.RequireReceiver.
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Transform : Component
    {
        private Transform m_Parent = null;
        private List<Transform> m_Children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                }
            }
        }

        public Transform Find(string name)
        {
            return m_Children.Find(child => child.name == name);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }
    }
}
