// Stand-in for the Unity engine's player loop, for one game instance (each phone loads its own
// copy): the objects in creation order, lifecycle messages found by name, one frame (Starts,
// Updates, coroutines, Invokes, physics, OnGUI, end-of-frame destroys and scene loading), and the
// input and output that the host hands in and reads. Internal: only the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool changed;
        internal static int lastId;
        internal static int frameCount;
        internal static double time;
        internal static bool loading;
        internal static bool quit;
        internal static int sceneToLoad = -1;
        internal static Action<string> print = s => { };
        internal static Action<string> log = s => { };
        internal static Action<int> buildScene = i => { };
        internal static System.Random random = new System.Random();
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mousePosition;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double due; }
        class Call { public MonoBehaviour owner; public string method; public double due; }
        class Doom { public Object target; public double due; }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> invokes = new List<Call>();
        static readonly List<Doom> dooms = new List<Doom>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Behaviour> behaviours = new List<Behaviour>();

        // Messages are found by name, private ones included, as Unity finds them.
        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name) { m = candidate; break; }
                    }
                }
                methods[key] = m;
            }
            return m;
        }

        internal static void Send(object target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return;
            if (m.GetParameters().Length != args.Length) args = new object[m.GetParameters().Length];
            Run(() => m.Invoke(target, args));
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
                log(e.GetType().Name + ": " + e.Message + " " + where);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (loading) return;
            bool active = go.activeInHierarchy;
            foreach (GameObject g in new List<GameObject>(Subtree(go)))
            {
                if (g.activeInHierarchy != active) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (active) Wake(c);
                    else if (c is Behaviour) Disable((Behaviour)c);
                }
            }
            // Coroutines stop when their object is deactivated.
            if (!active) routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        // After a scene is built, Awake and OnEnable run for every active object in creation order.
        internal static void FinishLoading()
        {
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray()) Wake(c);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Run(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Any yielded value other than WaitForSeconds, a nested coroutine or WaitForEndOfFrame
            // included, resumes at the next frame; Unity waits for a nested coroutine to finish
            // and resumes WaitForEndOfFrame later in the same frame.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frameCount + 1;
            r.due = wait == null ? 0 : time + wait.seconds;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float t)
        {
            invokes.Add(new Call { owner = owner, method = method, due = time + t });
        }

        internal static void Destroy(Object target, float t)
        {
            dooms.Add(new Doom { target = target, due = time + t });
        }

        /// <summary>
        /// No OnDestroy message is sent; Unity sends OnDestroy to each destroyed script after
        /// OnDisable.
        /// </summary>
        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            GameObject go = target as GameObject;
            if (go == null)
            {
                Component c = (Component)target;
                if (c is Behaviour) Disable((Behaviour)c);
                // Destroying a single script leaves its coroutines running; Unity stops the
                // coroutines of a destroyed MonoBehaviour.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                changed = true;
                return;
            }
            if (go.activeInHierarchy)
            {
                go.SetActive(false);
            }
            foreach (GameObject g in new List<GameObject>(Subtree(go)))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            go.transform.SetParent(null);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            changed = true;
        }

        static List<Behaviour> Behaviours()
        {
            if (changed)
            {
                behaviours = new List<Behaviour>();
                foreach (GameObject go in objects)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Behaviour) behaviours.Add((Behaviour)c);
                    }
                }
                changed = false;
            }
            return behaviours;
        }

        // The host calls BeginFrame, then what the person does in this frame, then Frame.
        internal static void BeginFrame()
        {
            frameCount++;
            time += Time.deltaTime;
            down.Clear();
            mouseDown = false;
        }

        internal static void Frame()
        {
            List<Behaviour> all = Behaviours();
            foreach (Behaviour b in all)
            {
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in all)
            {
                if (b.live && b.started && !b.destroyed) Send(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.frame <= frameCount && time + 1e-6 >= r.due) Step(r);
            }
            foreach (Call c in invokes.ToArray())
            {
                if (time + 1e-6 < c.due) continue;
                invokes.Remove(c);
                if (!c.owner.destroyed) Send(c.owner, c.method);
            }
            // Physics steps once per frame, after Update; Unity runs physics and FixedUpdate at a
            // fixed time step before Update.
            Physics.Step();
            foreach (Behaviour b in Behaviours())
            {
                // OnGUI runs once per frame here; Unity calls it at least twice a frame, for
                // layout and for repaint, and again for each input event.
                if (b.live && !b.destroyed) Send(b, "OnGUI");
            }
            foreach (Doom d in dooms.ToArray())
            {
                if (time + 1e-6 < d.due) continue;
                dooms.Remove(d);
                DestroyNow(d.target);
            }
            if (sceneToLoad >= 0) LoadScene();
        }

        static void LoadScene()
        {
            int i = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            }
            print("loaded scene " + i);
            loading = true;
            buildScene(i);
            FinishLoading();
        }
    }
}
