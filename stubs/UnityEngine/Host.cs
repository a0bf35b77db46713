// Stand-in for the Unity engine: the host side, not Unity's. The start program and the tests use
// it to load a scene's objects, step frames, move the pointer, press its buttons and click a GUI
// label; it runs the scripts' lifecycle as Unity runs a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        // The loaded scene's objects, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();
        // The scene builders by build level, for SceneManager.LoadScene.
        public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        public static int loadedLevel = -1;
        // The labels that the last OnGUI pass drew as buttons.
        public static readonly List<string> buttonsDrawn = new List<string>();
        internal static string clickedLabel;
        internal static Action pendingScene;

        internal class Routine
        {
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly bool[] wasHeld = new bool[3];
        static GameObject pressed;
        static bool loading;
        static double now;
        static int frame;

        // Unloads the scene and builds the next one: build makes its objects and sets their
        // fields, then Awake runs on each behaviour.
        public static void Load(Action build)
        {
            objects.Clear();
            routines.Clear();
            pressed = null;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour b in Behaviours()) Send(b, "Awake");
        }

        // Positions are world points: the stand-in's screen is the world plane.
        public static void SetPointer(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        // Button 0 is the left, 1 the right and 2 the middle button.
        public static void SetButton(int button, bool down)
        {
            Input.held[button] = down;
        }

        // Clicks the OnGUI button with this label in the next frame's OnGUI pass.
        public static void ClickGui(string label)
        {
            clickedLabel = label;
        }

        // One frame: Start where due, pointer events, Update, coroutines, OnGUI, then a scene load
        // that the frame asked for.
        public static void Step(float seconds)
        {
            frame++;
            now += seconds;
            Time.time = (float)now;
            Time.deltaTime = seconds;
            for (int i = 0; i < 3; i++) Input.down[i] = Input.held[i] && !wasHeld[i];
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            if (Input.down[0])
            {
                pressed = objects.FindLast(o => o.activeInHierarchy && Hit(o, Input.mousePosition));
                Pointer("OnMouseDown");
            }
            else if (pressed != null)
            {
                Pointer(Input.held[0] ? "OnMouseDrag" : "OnMouseUp");
                if (!Input.held[0]) pressed = null;
            }
            foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && now >= r.resumeAt - 1e-6) Resume(r);
            }
            buttonsDrawn.Clear();
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
            clickedLabel = null;
            Array.Copy(Input.held, wasHeld, 3);
            if (pendingScene != null)
            {
                Action build = pendingScene;
                pendingScene = null;
                Load(build);
            }
        }

        internal static void Added(Component c)
        {
            if (!loading && c is MonoBehaviour b) Send(b, "Awake");
        }

        // Runs the routine up to its next yield; a WaitForSeconds holds it for that much game time.
        internal static void Resume(Routine r)
        {
            try
            {
                if (r.body.MoveNext())
                {
                    r.resumeAt = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
                    r.frame = frame;
                    if (!routines.Contains(r)) routines.Add(r);
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            routines.Remove(r);
        }

        static bool Hit(GameObject o, Vector3 point)
        {
            BoxCollider2D box = o.GetComponent<BoxCollider2D>();
            Vector3 p = o.transform.position;
            return box != null && Math.Abs(point.x - p.x) <= box.size.x / 2 && Math.Abs(point.y - p.y) <= box.size.y / 2;
        }

        // A UI element that handles drags gets OnBeginDrag, OnDrag and OnEndDrag instead.
        static void Pointer(string message)
        {
            if (pressed == null || !pressed.activeInHierarchy) return;
            PointerEventData data = new PointerEventData();
            foreach (Component c in pressed.components.ToArray())
            {
                try
                {
                    if (c is IBeginDragHandler begin && c is IDragHandler drag && c is IEndDragHandler end)
                    {
                        if (message == "OnMouseDown") begin.OnBeginDrag(data);
                        else if (message == "OnMouseDrag") drag.OnDrag(data);
                        else end.OnEndDrag(data);
                    }
                    else if (c is MonoBehaviour b) Send(b, message);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour b) list.Add(b);
                }
            }
            return list;
        }

        // Calls a message method as Unity does, private ones included, on an active object only.
        static void Send(MonoBehaviour b, string message)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        // As Unity's console does, an exception in a script is written out and the frame goes on.
        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }
}
