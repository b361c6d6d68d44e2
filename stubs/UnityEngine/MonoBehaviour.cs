// Stand-in for the Unity engine (plain): MonoBehaviour, coroutines, the messages found by reflection and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (dead || !go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float s;
        public WaitForSeconds(float seconds) { s = seconds; }
    }
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        object wait;
        double at;
        int frame;

        internal void Step()
        {
            while (!done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    foreach (var w in waiters) if (!w.done) w.Step();
                    return;
                }
                wait = e.Current;
                if (wait is IEnumerator n) { stack.Push(n); continue; }
                if (wait is Coroutine c) { if (c.done) continue; c.waiters.Add(this); return; }
                at = wait is WaitForSeconds s ? Time.t + s.s : 0;
                frame = Time.frameCount + (wait is WaitForEndOfFrame && Engine.inFrame && !Engine.endPhase ? 0 : 1);
                return;
            }
        }

        internal bool Ready(bool endPhase)
        {
            if (owner.dead || !owner.go.activeInHierarchy) done = true;
            if (done || wait is Coroutine || (wait is WaitForEndOfFrame) != endPhase) return false;
            if (wait is WaitForSeconds) return Time.t + 1e-4 >= at;
            return Time.frameCount >= frame;
        }
    }

    // The engine's own bookkeeping: every object, the messages, the frame loop, scene loading.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object o, double at)> timed = new List<(Object, double)>();
        internal static int defer;
        internal static bool inFrame, endPhase;
        internal static string scene = "", pendingScene;

        internal static List<T> Found<T>(Type t, bool includeInactive = false)
        {
            var r = new List<T>();
            foreach (var g in objects.ToArray())
            {
                if (g.dead || !(includeInactive || g.activeInHierarchy) || g.IsAsset) continue;
                if (t.IsInstanceOfType(g)) r.Add((T)(object)g);
                foreach (var c in g.comps) if (t.IsInstanceOfType(c)) r.Add((T)(object)c);
            }
            return r;
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Sync(Component c)
        {
            if (!(c is MonoBehaviour m) || defer > 0 || m.dead || m.go.IsAsset) return;
            var g = m.go;
            if (g.activeInHierarchy && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
            bool want = m.awoken && m.on && !m.dead && g.activeInHierarchy;
            if (want && !m.live) { m.live = true; Call(m, "OnEnable"); }
            else if (!want && m.live) { m.live = false; Call(m, "OnDisable"); }
            if (!g.activeInHierarchy) m.StopAllCoroutines();
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Sync(c);
            foreach (var k in g.tr.kids.ToArray()) SyncTree(k.go);
        }

        /// <summary>
        /// A Transform passed in is skipped silently by every branch below, while Unity logs an
        /// error that a Transform component can't be destroyed.
        /// </summary>
        internal static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is GameObject g)
            {
                if (g.dying) return;
                var all = new List<GameObject>();
                Tree(g, all);
                foreach (var x in all) x.dying = true;
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m && m.live) { m.live = false; Call(m, "OnDisable"); }
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                foreach (var x in all)
                {
                    x.dead = true;
                    foreach (var c in x.comps) { c.dead = true; (c as MonoBehaviour)?.StopAllCoroutines(); }
                }
                g.tr.p?.kids.Remove(g.tr);
                g.tr.p = null;
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.live) { m.live = false; Call(m, "OnDisable"); }
                    if (m.awoken) Call(m, "OnDestroy");
                    m.StopAllCoroutines();
                }
                c.dead = true;
                c.go.comps.Remove(c);
            }
            else if (!(o is Component)) o.dead = true;
        }

        static void Tree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var k in g.tr.kids) Tree(k.go, all);
        }

        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        // The most-derived method of that name (private or inherited) taking no argument or one that fits.
        static MethodInfo Method(Type type, string name, Type arg)
        {
            if (methods.TryGetValue((type, name, arg), out var mi)) return mi;
            for (var x = type; mi == null && x != typeof(MonoBehaviour); x = x.BaseType)
                foreach (var k in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (k.Name != name || k.IsGenericMethodDefinition) continue;
                    var ps = k.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsAssignableFrom(arg))) { mi = k; break; }
                }
            return methods[(type, name, arg)] = mi;
        }

        static bool Invoke(MonoBehaviour m, string name, object arg, Type argType)
        {
            var mi = Method(m.GetType(), name, argType);
            if (mi == null) return false;
            try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Call(MonoBehaviour m, string name) => Invoke(m, name, null, null);

        internal static bool Send(GameObject g, string name, object arg)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.dead) any |= Invoke(m, name, arg, arg?.GetType());
            return any;
        }

        static MonoBehaviour[] Running()
        {
            behaviours.RemoveAll(b => b.dead);
            return behaviours.FindAll(b => b.live).ToArray();
        }

        static void Each(string name)
        {
            foreach (var b in Running()) if (b.live && b.started) Call(b, name);
        }

        static void Resume(bool end)
        {
            endPhase = end;
            foreach (var c in coroutines.ToArray()) if (c.Ready(end)) c.Step();
            endPhase = false;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Frame(float dt)
        {
            inFrame = true;
            Time.frameCount++;
            Time.dt = dt;
            Time.t += dt * Time.timeScale;
            Time.ut += dt;
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in Running()) if (b.live && !b.started) { any = b.started = true; Call(b, "Start"); }
            }
            // FixedUpdate runs once per frame here whenever the time scale is above zero. Unity
            // runs it on its fixed timestep, which can mean zero or several calls in one frame.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            foreach (var d in timed.ToArray())
                if (Time.t + 1e-4 >= d.at) { timed.Remove(d); Kill(d.o); }
            if (pendingScene != null) LoadNow();
            objects.RemoveAll(g => g.dead);
            Input.EndFrame();
            inFrame = false;
        }

        internal static AsyncOperation Load(string name)
        {
            pendingScene = name;
            return new AsyncOperation();
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.ToArray())
                if (!g.dead && g.tr.p == null && !g.keep && !g.asset) Kill(g);
            scene = name;
            EngineHost.LoadedScenes.Add(name);
            if (EngineHost.SceneBuilders.TryGetValue(name, out var build)) EngineHost.BuildScene(build);
        }
    }
}
