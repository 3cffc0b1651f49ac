// Unity engine stand-in (not Unity): objects, components, transforms and scripts. Lifetime, cloning and the
// frame loop that drives them are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && !Alive(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var c = target as Component;
            var go = c != null ? c.gameObject : (GameObject)target;
            go.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        readonly Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            m_transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag { get; set; }
        public Transform transform { get { return m_transform; } }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
        public Animation animation { get { return go.animation; } }
        public Renderer renderer { get { return go.renderer; } }
        public Camera camera { get { return go.camera; } }
        public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local;
        internal Quaternion localRotation = Quaternion.identity;
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            // This Transform has no scale, so positions ignore it, unlike Unity's, where a
            // parent's scale stretches the child's offset.
            get { return m_parent == null ? local : m_parent.position + m_parent.rotation * local; }
            set { local = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting the parent keeps the world position and rotation, as Unity's does.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                var p = position;
                var r = rotation;
                if (m_parent != null) m_parent.children.Remove(this);
                m_parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.World) rotation = q * rotation;
            else localRotation = localRotation * q;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
