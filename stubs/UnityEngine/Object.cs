// Stand-in for the Unity engine (plain): Object (destroyed equals null, Instantiate copies with remapped references, Destroy, Find) and the data-only assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal int id = ++ids;
        internal bool dead;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
        static bool Null(Object o) => (object)o == null || o.dead;
        public static implicit operator bool(Object o) => !Null(o);
        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Clone(original, parent, worldPositionStays, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Clone(original, parent, false, position, rotation);
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            // With no delay, the object is destroyed on the spot: OnDisable and OnDestroy run and
            // it compares equal to null straight away. Unity defers the destruction until after
            // the current Update loop.
            if (t > 0) Engine.timed.Add((obj, Time.t + t)); else Engine.Kill(obj);
        }
        // Marks the whole hierarchy (its root) as kept across scene loads.
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;
        public static T FindObjectOfType<T>() { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : default; }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) => Engine.Found<T>(typeof(T), includeInactive).ToArray();
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static Object[] FindObjectsOfType(Type type) => Engine.Found<Object>(type).ToArray();

        static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion rot)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var o = (Object)original.MemberwiseClone();
                o.id = ++ids;
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            root.transform.Attach(parent, stays);
            if (pos != null) { root.transform.position = pos.Value; root.transform.rotation = rot; }
            Engine.SyncTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject((Transform)Activator.CreateInstance(s.transform.GetType(), true), s.name) { act = s.act, tag = s.tag, layer = s.layer };
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (var c in s.comps)
                if (!(c is Transform)) map[c] = d.Add(c.GetType(), c is Behaviour b ? b.on : true);
            foreach (var k in s.transform.kids) CopyTree(k.gameObject, map).transform.Attach(d.transform, false);
            return d;
        }

        // Copies the public and [SerializeField] fields; objects inside the original become their copies, arrays, lists and [Serializable] classes are copied.
        static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            var t = s.GetType();
            if (!fieldCache.TryGetValue(t, out var list))
            {
                fieldCache[t] = list = new List<FieldInfo>();
                for (var x = t; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(object); x = x.BaseType)
                    foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) list.Add(f);
            }
            foreach (var f in list) f.SetValue(d, Copy(f.GetValue(s), map, depth));
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEvent e: return e.Copy(x => x != null && map.TryGetValue(x, out var y) ? y : x);
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return r;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) n.Add(Copy(x, map, depth));
                    return n;
            }
            var t = v?.GetType();
            if (t == null || !t.IsClass || !t.IsSerializable || v is string || v is Delegate || (t.Namespace ?? "").StartsWith("System") || depth > 7) return v;
            var c = shallow.Invoke(v, null);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the object, so neither Awake nor OnEnable runs, while Unity's
        /// CreateInstance calls both.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear = false) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing here. In Unity they copy pixels from the active render
        /// target into the texture and upload the changes to the GPU.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Only the texture is kept; rect and pivot are ignored, while a Unity sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object { }
}
