// Stand-in for the Unity engine: objects, the scene hierarchy and components. Plain C#, no
// rendering and no physics; the host (Host.cs) runs the lifecycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // As in Unity, an object reference tests false when it is null.
        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // A new object belongs to the scene that is loaded.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Added(component);
            return component;
        }

        // Finds a component by its type, a base type or an interface.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        // Only an active object is found.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // Positions are world positions: a child does not follow its parent's moves.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
        }

        // Rotation is left out: only the position and the scale are undone.
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 d = point - position;
            return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine at once up to its first yield; the host resumes it in later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(new Host.Routine { body = routine });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
