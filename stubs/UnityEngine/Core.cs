// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform and the attributes the scripts carry. Plain: the scene graph lives in Engine.cs, nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        /// <summary>Set once the engine has destroyed the object; it then compares equal to null.</summary>
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal readonly long id = Engine.NextId();

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => id.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o) => Engine.Destroy(o);
        public static void DontDestroyOnLoad(Object o) => Engine.Keep(o);
        public static Object Instantiate(Object original) => Engine.Instantiate(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool kept;
        /// <summary>
        /// Any string is accepted as a tag here, and FindGameObjectsWithTag below simply compares
        /// it. Unity throws when a tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformRef = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformRef.gameObjectRef = this;
            this.components.Add(transformRef);
            Engine.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelfFlag && (transformRef.parentRef == null || transformRef.parentRef.gameObject.activeInHierarchy);

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            Component c = Engine.Create(t, this);
            // Awake runs here even when the object is inactive in the hierarchy, and no OnEnable
            // is ever sent. Unity holds Awake back until the object is first activated, and it
            // sends OnEnable to an active, enabled script.
            Engine.Awaken(c);
            return c;
        }

        /// <summary>Replaces the plain Transform by a RectTransform, as adding a UI graphic does.</summary>
        internal void MakeRectTransform()
        {
            if (transformRef is RectTransform) return;
            Transform old = transformRef;
            RectTransform rt = new RectTransform { gameObjectRef = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale, parentRef = old.parentRef };
            rt.children.AddRange(old.children);
            foreach (Transform child in old.children) child.parentRef = rt;
            if (old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            transformRef = rt;
        }

        /// <summary>
        /// Names are compared whole, so a name containing '/' is matched literally here. Unity
        /// reads such a name as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Find(name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transformRef;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type t) => gameObjectRef.GetComponent(t);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only changes the flag. Unity also sends OnEnable or OnDisable when the
        /// value changes.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        /// <summary>Runs the named iterator method now up to its first yield; the engine resumes it each frame.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        /// <summary>
        /// The routine starts even when the object is inactive. Unity logs an error in that case
        /// and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRef;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentRef == null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);

        public Transform parent { get => parentRef; set => SetParent(value); }

        /// <summary>Keeps the world position, rotation and scale, as the engine's parent setter does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Divide(scale, p.lossyScale);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentRef == null ? q : parentRef.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotation) * (q - localPosition), localScale);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    /// <summary>The anchored position is the local position's x and y: canvases here have no size of their own.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
