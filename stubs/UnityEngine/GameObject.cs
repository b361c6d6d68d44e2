// Stand-in for the Unity engine (plain): GameObject, Component, Behaviour, Transform and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool act = true, keep, asset, dying;
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag is set that
        /// is not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(new Transform(), name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(Transform t, string name)
        {
            this.name = name;
            tr = t;
            t.go = this;
            comps.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => act;
        public bool activeInHierarchy => act && (tr.p == null || tr.p.go.activeInHierarchy);
        internal bool IsAsset => tr.root.go.asset;

        public void SetActive(bool value)
        {
            if (act == value) return;
            act = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            if (type == typeof(RectTransform)) return Rect();
            var c = Add(type, true);
            Engine.Sync(c);
            return c;
        }
        internal Component Add(Type type, bool on)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Behaviour b) b.on = on;
            comps.Add(c);
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
            return c;
        }
        // Turns the Transform into a RectTransform in place (as adding a UI component does).
        RectTransform Rect()
        {
            if (tr is RectTransform rt) return rt;
            rt = new RectTransform { go = this, p = tr.p, kids = tr.kids, localPosition = tr.localPosition, localRotation = tr.localRotation, localScale = tr.localScale };
            if (tr.p != null) tr.p.kids[tr.p.kids.IndexOf(tr)] = rt;
            foreach (var k in rt.kids) k.p = rt;
            tr.dead = true;
            comps[0] = tr = rt;
            return rt;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (c is T t) r.Add(t); return r.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(this, r, includeInactive);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> r, bool all)
        {
            if (!all && !g.activeInHierarchy) return;
            r.AddRange(g.GetComponents<T>());
            foreach (var k in g.tr.kids) Collect(k.go, r, all);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too in this stub, while Unity's GetComponentInParent
            // without includeInactive returns components only from active objects.
            for (var t = tr; t != null; t = t.p) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The name is compared whole in this stub, so "Parent/Child" only matches an object named
        /// exactly that, while Unity reads a slash as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Found<GameObject>(typeof(GameObject)).Find(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Found<GameObject>(typeof(GameObject)).Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; Engine.Sync(this); }
        }
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform() { }

        public Transform parent { get => p; set => SetParent(value); }
        public Transform root => p == null ? this : p.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            bool was = go.activeInHierarchy;
            Attach(parent, worldPositionStays);
            if (was != go.activeInHierarchy) Engine.SyncTree(go);
        }
        internal void Attach(Transform np, bool stays)
        {
            if ((object)np == p) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            p?.kids.Remove(this);
            p = np;
            np?.kids.Add(this);
            if (!stays) return;
            position = wp;
            rotation = wr;
            localScale = np == null ? ws : Div(ws, np.lossyScale);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x != 0 ? a.x / b.x : a.x, b.y != 0 ? a.y / b.y : a.y, b.z != 0 ? a.z / b.z : a.z);

        public Vector3 TransformPoint(Vector3 v)
        {
            Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, v);
            return p == null ? w : p.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            if (p != null) v = p.InverseTransformPoint(v);
            return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 position
        {
            get => p == null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p == null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    // anchoredPosition is the local position's x and y (anchors at the parent's pivot).
    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
