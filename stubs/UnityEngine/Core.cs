// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform and the
// behaviour lifecycle) and for the host that plays frames: Player is the stand-in's own entry point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = source.CloneInto(map);
            foreach (var copy in map.Values) copy.Remap(map);
            // The clone keeps the original's localPosition as its new world position, unlike
            // Unity, which keeps the original's world position; they agree only when the
            // original's parents sit at the origin.
            clone.transform.parentTransform = null;
            if (clone.activeSelf) clone.Activate(true);
            return (T)map[original];
        }

        /// <summary>
        /// Destroy acts at once and a Component argument fails the cast, unlike Unity, which
        /// destroys at the end of the frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object o) => ((GameObject)o).Kill();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Points every field that names an object of the cloned hierarchy at its copy, and copies arrays and lists.
        void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out var copy)) f.SetValue(this, copy);
                    else if (value is Array a && !a.GetType().GetElementType().IsValueType)
                    {
                        var arr = (Array)a.Clone();
                        for (var i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) is Object e && map.TryGetValue(e, out var c)) arr.SetValue(c, i);
                        f.SetValue(this, arr);
                    }
                    else if (value is IList list && !(value is Array))
                    {
                        var copyList = (IList)Activator.CreateInstance(list.GetType());
                        foreach (var e in list) copyList.Add(e is Object eo && map.TryGetValue(eo, out var c) ? c : e);
                        f.SetValue(this, copyList);
                    }
                }
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            if (c is Transform t) { components.Remove(transform); transform = t; }
            components.Add(c);
            if (activeInHierarchy) c.Wake(true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        internal void Activate(bool on)
        {
            foreach (var c in components.ToList()) c.Wake(on);
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, new[] { value });

        public void SendMessage(string methodName) => SendMessage(methodName, new object[0]);

        /// <summary>
        /// A method that no component has is silently ignored, unlike Unity's default, which logs
        /// an error when there is no receiver; a method is matched by name and argument count only.
        /// </summary>
        void SendMessage(string methodName, object[] args)
        {
            foreach (var c in components.ToList()) c.Call(methodName, args);
        }

        internal GameObject CloneInto(Dictionary<Object, Object> map)
        {
            var g = (GameObject)Copy();
            map[this] = g;
            g.components = components.Select(c => { var copy = (Component)c.Copy(); map[c] = copy; return copy; }).ToList();
            all.Add(g);
            foreach (var child in transform.children) child.gameObject.CloneInto(map);
            foreach (var c in g.components.OfType<Behaviour>()) c.awoken = c.started = false;
            return g;
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
            if (activeInHierarchy) Activate(false);
            transform.parent?.children.Remove(transform);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        internal virtual void Wake(bool on) { }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message method of any access, as the engine does.
        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(this, args);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool Live => this && enabled && gameObject.activeInHierarchy;

        internal override void Wake(bool on)
        {
            if (on && !awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed) Call(on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Player.Step(new Player.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// right is a fixed field, unlike Unity, where it follows the rotation.
        /// </summary>
        public Vector3 right = new Vector3(1, 0, 0);

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // Position is the parent's position plus the local one, ignoring rotation and scale,
            // so a negative localScale.x does not mirror children as it does in Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    /// <summary>The host's side of the stand-in: plays frames and holds what the host feeds in.</summary>
    public static class Player
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; }
        static List<Routine> routines = new List<Routine>();
        internal static bool quitting;
        internal static int frameCount;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static string Click;
        public static readonly List<string> Labels = new List<string>();

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0.001f);
            if (!routines.Contains(r)) routines.Add(r);
        }

        /// <summary>Plays one frame of 0.02 s; answers true when the application quit in it.</summary>
        public static bool Frame()
        {
            frameCount++;
            Labels.Clear();
            var live = GameObject.all.SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in live.Where(b => !b.started && b.Live)) { b.started = true; b.Call("Start"); }
            // Each frame runs exactly one FixedUpdate, since fixed and frame steps are both 0.02
            // s, unlike Unity, where the count per frame varies.
            Run(live, "FixedUpdate");
            Run(live, "Update");
            foreach (var r in routines.ToList())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.until) Step(r);
            Run(live, "LateUpdate");
            Run(live, "OnGUI");
            Keys.Clear();
            Click = null;
            if (!quitting) return false;
            quitting = false;
            foreach (var b in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList()) b.Call("OnApplicationQuit");
            return true;
        }

        static void Run(List<Behaviour> live, string method)
        {
            foreach (var b in live)
                if (b.started && b.Live) b.Call(method);
        }
    }
}
