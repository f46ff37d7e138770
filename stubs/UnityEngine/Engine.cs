// Stand-in for the engine's player loop: the objects of the loaded scenes, script messages, invokes
// and coroutines. No rendering, animation, audio or physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scripts of the active objects in objects. Each Frame advances time by a fixed
    /// step, then runs Start, FixedUpdate, Update, due invokes, due coroutines and LateUpdate in
    /// that order. Script methods are found by name through reflection, and a script counts as live
    /// between its OnEnable and OnDisable.
    /// </summary>
    internal static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public double due;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToList()) list.AddRange(Tree(child.gameObject));
            return list;
        }

        internal static object Call(MonoBehaviour target, string name, object[] args, bool anyArity)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            int count = method.GetParameters().Length;
            if (count != args.Length)
            {
                if (!anyArity || count > 1) return null;
                args = count == 0 ? new object[0] : new object[] { null };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Awake, then OnEnable if enabled, for one script on an active object.</summary>
        internal static void Awaken(MonoBehaviour m)
        {
            if (m.awoken || !m || !m.gameObject.activeInHierarchy) return;
            m.awoken = true;
            Call(m, "Awake", new object[0], false);
            if (m.enabled && m && m.gameObject.activeInHierarchy) Enable(m);
        }

        internal static void Enable(MonoBehaviour m)
        {
            m.live = true;
            Call(m, "OnEnable", new object[0], false);
        }

        internal static void Disable(MonoBehaviour m)
        {
            if (!m.live) return;
            m.live = false;
            Call(m, "OnDisable", new object[0], false);
        }

        /// <summary>The object has just become active in the hierarchy.</summary>
        internal static void Wake(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!m.awoken) Awaken(m);
                else if (m.enabled && !m.live) Enable(m);
            }
        }

        /// <summary>The object has just become inactive in the hierarchy: its scripts are disabled and its coroutines stop.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
            {
                Disable(m);
                routines.RemoveAll(r => ReferenceEquals(r.owner, m));
            }
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject go in Tree(root)) if (go.activeInHierarchy) Wake(go);
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)c.ShallowCopy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.awoken = m.live = m.started = false;
                copy.components.Add(clone);
            }
            if (source.transform is RectTransform rect)
            {
                RectTransform r = copy.EnsureRect();
                r.sizeDelta = rect.sizeDelta;
                r.anchoredPosition = rect.anchoredPosition;
            }
            copy.transform.parentT = parent;
            if (parent != null) parent.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Transform child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static void Destroy(GameObject go)
        {
            // Destroys at once, children before parents; Unity's Object.Destroy is instead delayed
            // until after the current Update loop.
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Finish(m);
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m) Finish(m);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Finish(MonoBehaviour m)
        {
            Disable(m);
            if (m.awoken) Call(m, "OnDestroy", new object[0], false);
            invokes.RemoveAll(p => ReferenceEquals(p.owner, m));
            routines.RemoveAll(r => ReferenceEquals(r.owner, m));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        /// <summary>Runs the coroutine to its next yield; a WaitForSeconds holds it on scaled time, anything else for one frame.</summary>
        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            // Any yield other than WaitForSeconds, a nested Coroutine included, holds for one
            // frame; Unity would wait for that coroutine to finish.
            routine.due = routine.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        static List<MonoBehaviour> LiveScripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList();
        }

        static void Run(string message, List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour m in scripts)
            {
                if (m.live && m && m.gameObject.activeInHierarchy) Call(m, message, new object[0], false);
            }
        }

        /// <summary>One frame of Time.fixedDeltaTime.</summary>
        internal static void Frame()
        {
            // Runs exactly one FixedUpdate per frame, with deltaTime set to 0.02 times timeScale;
            // Unity's deltaTime follows real frame time and may run several or no FixedUpdates.
            frame++;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.realtimeSinceStartup += Time.fixedDeltaTime;
            Input.down = new HashSet<KeyCode>(Input.pressed);
            Input.pressed.Clear();

            foreach (MonoBehaviour m in LiveScripts())
            {
                if (m.started || !m.live || !m) continue;
                m.started = true;
                Call(m, "Start", new object[0], false);
            }
            if (Time.timeScale > 0) Run("FixedUpdate", LiveScripts());
            Run("Update", LiveScripts());

            foreach (Pending p in invokes.Where(p => p.due <= Time.now + 0.000001).OrderBy(p => p.due).ToList())
            {
                if (!invokes.Remove(p) || !p.owner) continue;
                Call(p.owner, p.method, new object[0], false);
            }
            foreach (Routine r in routines.Where(r => r.frame <= frame && r.due <= Time.now + 0.000001).ToList())
            {
                if (routines.Contains(r) && r.owner && r.owner.gameObject.activeInHierarchy) Advance(r);
            }

            Run("LateUpdate", LiveScripts());
            Input.down.Clear();
        }
    }
}
