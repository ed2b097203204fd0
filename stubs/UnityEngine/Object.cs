// Stand-in for the Unity engine's object model: Object (with Unity's null for destroyed objects),
// GameObject, Component, Transform, Behaviour and MonoBehaviour. Lifecycle messages are sent by
// Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Children are marked too; Unity keeps only root GameObjects this way and warns
            // otherwise.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are gathered, so FindObjectsOfType<GameObject> gives an empty array
            // here, while Unity returns the active GameObjects.
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        readonly Transform thisTransform;

        /// <summary>
        /// Any string is accepted; Unity's tag setter throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            thisTransform = new Transform();
            Attach(thisTransform);
            Engine.objects.Add(this);
            Engine.changed = true;
        }

        public Transform transform { get { return thisTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (thisTransform.parent == null || thisTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.changed = true;
            if (!Engine.loading && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal readonly int id = ++Engine.lastId;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        /// <summary>
        /// The local position is kept, so the world position shifts; Unity's SetParent(p) and
        /// parent setter keep the world position instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }

        /// <summary>
        /// Local positions are just summed up the chain; Unity also applies parent rotation and
        /// scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Find also follows paths such as
        /// "a/b".
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform t in children)
            {
                if (t.name == n) return t;
            }
            return null;
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float flat = (float)System.Math.Sqrt(d.x * d.x + d.z * d.z);
            float rad = 180f / (float)System.Math.PI;
            localEulerAngles = new Vector3(-(float)System.Math.Atan2(d.y, flat) * rad, (float)System.Math.Atan2(d.x, d.z) * rad, 0);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (Engine.loading || !gameObject.activeInHierarchy) return;
                if (value) Engine.Wake(this);
                else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }

    public sealed class Coroutine
    {
    }
}
