// Stand-in for the Unity engine: the components, assets and services that the game's scripts use.
// Nothing is drawn or heard: each keeps what it was given, for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // Host-side: what the pointer can hit, a box of this size centred on the object's position.
    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        // Host-side, not Unity's: every clip played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void Play(ulong delay)
        {
            played.Add(clip);
        }
    }

    public class Animator : Component
    {
        // Host-side, not Unity's: the state last played and how many times a state was played.
        public string state;
        public int plays;

        public void Play(string stateName)
        {
            state = stateName;
            plays++;
        }
    }

    // The stand-in's screen is the world plane, so a screen point is the world point.
    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }

    // The host sets the pointer; a screen point is a world point.
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static readonly bool[] held = new bool[3], down = new bool[3];

        // True only in the frame in which the button went down.
        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }
    }
}
