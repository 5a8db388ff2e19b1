// Stand-in for the rest of the Unity engine that the level's scripts call: Material, LineRenderer,
// Resources, Debug, Time, Animation, the audio, SendMessageOptions and AddComponentMenu. Nothing is
// drawn or heard: a line keeps its points, and Debug and the audio print what they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;
    }

    public class LineRenderer : Component
    {
        private Material m_Material = null;

        public float startWidth;
        public float endWidth;
        public Vector3[] positions = new Vector3[0];

        // As in Unity, a renderer's material is never null to its reader.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    // Holds the assets that the host puts in; a game object put in is a prefab, out of the scene.
    public static class Resources
    {
        private static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            GameObject.s_Scene.Remove(asset as GameObject);
            s_Assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            s_Assets.TryGetValue(path, out asset);
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class Animation : Behaviour
    {
        public void Play(string animation)
        {
            Debug.Log("Animation " + animation);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            if (clip != null)
            {
                Debug.Log("Sound " + clip.name + (loop ? " (loop)" : ""));
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
