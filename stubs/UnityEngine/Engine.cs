// Stand-in for Unity's player loop: the host (example/ or a test) calls Engine.Step once a frame.
// It sends Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name, runs the
// coroutines and carries out Destroy and scene loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool inEndOfFrame;
        static int pendingScene = -1;

        /// <summary>Called with the scene index that SceneManager.LoadScene asks for.</summary>
        public static Action<int> SceneLoader;
        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested;

        /// <summary>Makes an object that stands for a prefab asset: never active in the scene,
        /// only copied by Instantiate.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isAsset = true;
            return go;
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Invoke(b, "Start", null, false);
                }
            // No FixedUpdate, OnGUI, physics or rendering callbacks are sent in this loop, unlike
            // in Unity's.
            Call("Update");
            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (c.Ready(false)) c.Step();
            Call("LateUpdate");
            inEndOfFrame = true;
            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (c.Ready(true)) c.Step();
            inEndOfFrame = false;
            // Objects destroyed during Update or LateUpdate still exist while the end-of-frame
            // coroutines run, because destruction happens only after them; Unity destroys them
            // before rendering, and so before WaitForEndOfFrame resumes.
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                foreach (GameObject root in roots.ToArray()) if (!root.keepOnLoad) DestroyNow(root);
                SceneLoader?.Invoke(scene);
            }
        }

        /// <summary>Runs frames of the given step until seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += step)
            {
                if (WWW.inFlight > 0) System.Threading.Thread.Sleep((int)(step * 1000));
                Step(step);
            }
        }

        /// <summary>Destroys every object, for a host or a test that starts again.</summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            destroyQueue.Clear();
            pendingScene = -1;
            QuitRequested = false;
            Time.timeScale = 1;
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Invoke(b, message, null, false);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject g in Descendants(root)) yield return g;
        }
        static IEnumerable<GameObject> Descendants(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Descendants(child.gameObject)) yield return g;
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            Serializer.FillDefaults(c, 0);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }

        /// <summary>Awake once, then OnEnable when enabled, as a component becomes active.</summary>
        internal static void Activate(Component c)
        {
            if (c.destroyed || !(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null, false);
            }
            if (mb.isEnabled && !mb.destroyed && mb.owner.activeInHierarchy) Invoke(mb, "OnEnable", null, false);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in Descendants(go).ToArray())
            {
                if (g != go && !g.active) continue;
                if (g != go && nowActive != g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (nowActive) Activate(c);
                    else if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        mb.StopAllCoroutines();
                        if (mb.awoken && mb.isEnabled) Invoke(mb, "OnDisable", null, false);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (enabled) Activate(mb);
            else if (mb.awoken) Invoke(mb, "OnDisable", null, false);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here, while Unity refuses
                // and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (wasActive && mb.awoken && mb.isEnabled) Invoke(mb, "OnDisable", null, false);
                if (mb.awoken) Invoke(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            string key = type.FullName + ":" + name + ":" + maxParams;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethod)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Invoke(Component target, string name, object value, bool withValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withValue ? 1 : 0);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { Convert(value, m.GetParameters()[0].ParameterType) } : null;
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return true;
            }
            // Every message method that returns an IEnumerator starts a coroutine here, Awake and
            // Update included, which Unity does not run as coroutines.
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString(), true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public partial class GameObject
    {
        internal bool isAsset;
    }
}
