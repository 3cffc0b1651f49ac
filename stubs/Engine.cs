// Unity engine stand-in (not Unity): the engine's own part. The program that hosts the scripts (example/)
// registers a builder for each level, loads one, sets the inputs held and calls Frame() once per 1/60 s.
// A frame runs Awake/Start/Main of new scripts, FixedUpdate, trigger messages, Update, coroutines,
// LateUpdate, OnGUI (twice), OnDrawGizmos, then the end-of-frame destroys and level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
        // The inputs held this frame (left, right, up, down, A, start, space, insert, pageup, rshift,
        // mouse0, mouse1) and the mouse position in screen pixels, set by the host before each frame.
        public static readonly HashSet<string> Held = new HashSet<string>();
        internal static HashSet<string> heldBefore = new HashSet<string>();
        public static Vector3 MousePosition;
        internal static bool clickPending;

        internal static double time;
        internal static int frame;
        internal static int levelToLoad = -1;

        public static readonly List<string> Logged = new List<string>();
        public static readonly List<GuiDraw> GuiDrawn = new List<GuiDraw>();
        public static readonly List<GizmoShape> GizmosDrawn = new List<GizmoShape>();

        public static void Reset()
        {
            foreach (var go in scene.ToList()) Kill(go);
            routines.Clear();
            doomed.Clear();
            Held.Clear();
            heldBefore.Clear();
            MousePosition = Vector3.zero;
            time = 0;
            frame = 0;
            levelToLoad = -1;
            Logged.Clear();
            GuiDrawn.Clear();
            GizmosDrawn.Clear();
        }

        // Destroys every scene object not kept by DontDestroyOnLoad and builds the level with its builder.
        public static void LoadLevel(int level)
        {
            foreach (var go in scene.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(go);
            Application.loadedLevel = level;
            Levels[level]();
        }

        // Takes an object (and its children) out of the running scene, to serve as a prefab.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            scene.Remove(go);
            foreach (var child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        public static T Find<T>() where T : Component
        {
            return scene.Where(g => !g.destroyed).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static void Frame()
        {
            clickPending = Held.Contains("mouse0") && !heldBefore.Contains("mouse0");
            StartNew();
            // FixedUpdate runs exactly once per frame here. Unity runs it as many times as its
            // fixed timestep fits into the time that has passed, which can be zero or several.
            Each("FixedUpdate");
            // Only OnTriggerStay is sent, every frame, for each overlapping pair where either
            // collider is a trigger. Unity also sends OnTriggerEnter and OnTriggerExit, and it
            // sends none of these unless one of the pair has a Rigidbody.
            Triggers();
            Each("Update");
            foreach (var r in routines.ToList())
            {
                if (routines.Contains(r) && r.frame != frame && time + 1e-6 >= r.wakeAt) Advance(r);
            }
            Each("LateUpdate");
            // OnGUI is called twice per frame, with the drawn list cleared before each pass, while
            // Unity calls it once for each GUI event.
            for (int pass = 0; pass < 2; pass++)
            {
                GuiDrawn.Clear();
                Each("OnGUI");
            }
            GizmosDrawn.Clear();
            Each("OnDrawGizmos");
            foreach (var d in doomed.Where(d => d.Value <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                // Object's == treats a destroyed object as null, so test the reference: a GameObject
                // destroyed earlier (a ring gathered before its delayed destroy) is simply skipped by Kill.
                var go = d.Key as GameObject;
                if (!ReferenceEquals(go, null)) Kill(go);
                else KillComponent((Component)d.Key);
            }
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                LoadLevel(level);
            }
            heldBefore = new HashSet<string>(Held);
            time += 1.0 / 60.0;
            frame++;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return scene.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static IEnumerable<Collider> Colliders()
        {
            return scene.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed);
        }

        /// <summary>
        /// New scripts get Awake only here, at the start of the next frame. Unity calls Awake at
        /// once inside AddComponent or Instantiate.
        /// </summary>
        static void StartNew()
        {
            while (true)
            {
                var fresh = Behaviours().Where(b => !b.started).ToList();
                if (fresh.Count == 0) return;
                foreach (var b in fresh.Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                foreach (var b in fresh.Where(b => !b.destroyed))
                {
                    b.started = true;
                    Send(b, "Start");
                    Send(b, "Main");
                }
            }
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started && b.enabled))
            {
                GUI.color = Color.white;
                Send(b, message);
            }
        }

        static void Triggers()
        {
            var cs = Colliders().ToList();
            var bounds = cs.Select(c => c.bounds).ToList();
            for (int i = 0; i < cs.Count; i++)
            {
                for (int j = i + 1; j < cs.Count; j++)
                {
                    if (!(cs[i].isTrigger || cs[j].isTrigger) || cs[i].gameObject == cs[j].gameObject || !bounds[i].Intersects(bounds[j])) continue;
                    TriggerStay(cs[i].gameObject, cs[j]);
                    TriggerStay(cs[j].gameObject, cs[i]);
                }
            }
        }

        static void TriggerStay(GameObject go, Collider other)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.started && !b.destroyed).ToList()) Send(b, "OnTriggerStay", other);
        }

        // Messages are found by name on the script's class, public or not.
        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var type = target.GetType();
            string key = type.FullName + "." + message;
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            r.frame = frame;
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            // Any yielded value other than WaitForSeconds resumes the routine on the next frame.
            // That includes a Coroutine, which in Unity would wait for that coroutine to finish.
            var wait = r.routine.Current as WaitForSeconds;
            r.wakeAt = time + (wait == null ? 0 : wait.seconds);
        }

        internal static void Destroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            scene.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (var c in go.components.ToList()) KillComponent(c);
        }

        static void KillComponent(Component c)
        {
            c.destroyed = true;
            c.go.components.Remove(c);
            routines.RemoveAll(r => r.owner == (object)c);
        }

        // Clones a GameObject (or the GameObject of a component) with its components and children; fields that
        // point inside the cloned hierarchy point at the clones. Returns the clone matching the original.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.local = source.transform.local;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed)) map[c] = go.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
            {
                var clone = CloneTree(child.gameObject, map).transform;
                clone.m_parent = go.transform;
                go.transform.children.Add(clone);
            }
            return go;
        }

        // Scripts copy their public fields, as Unity copies serialized ones; engine components copy their state.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A private script field marked SerializeField is not copied here, though
                    // Unity copies it.
                    if (f.IsInitOnly || f.IsNotSerialized || !(engine || f.IsPublic)) continue;
                    var value = f.GetValue(from);
                    var o = value as Object;
                    if (!ReferenceEquals(o, null) && map.ContainsKey(o)) value = map[o];
                    f.SetValue(to, value);
                }
            }
            var anim = to as Animation;
            if (anim != null) anim.OnCloned();
        }
    }
}
