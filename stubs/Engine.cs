// Stand-in for the Unity player loop: scenes, lifecycle messages, Invoke, Destroy, Instantiate's
// copy and the order of a frame. The host (example/) registers scenes and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour Target; public string Method; public double Time; public float Rate; }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<(Object obj, double time)> _destroys = new List<(Object, double)>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static string _pendingScene;
        static bool _building;
        static double _fixedAccumulator;

        public static string SceneName { get; private set; }
        public static bool QuitRequested;
        public static readonly List<string> LogLines = new List<string>();
        public static Action<string> Output = Console.WriteLine;

        public static void Log(string line)
        {
            LogLines.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Forgets every object, scene, clock, input and setting: a fresh start.</summary>
        public static void Reset()
        {
            Objects.Clear(); Behaviours.Clear(); Invokes.Clear(); _destroys.Clear(); _scenes.Clear(); LogLines.Clear();
            _pendingScene = null; SceneName = null; QuitRequested = false; _fixedAccumulator = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Gizmos.spheres.Clear();
            AudioListener.volume = 1; Cursor.visible = true; Screen.sleepTimeout = 0;
        }

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        internal static void RequestScene(string name) => _pendingScene = name;

        public static void LoadScene(string name)
        {
            var old = Objects.ToList();
            var enabled = Behaviours.Where(b => b._enabledCalled).ToList();
            foreach (var g in old) MarkDestroyed(g);
            Objects.Clear(); Behaviours.Clear(); Invokes.Clear();
            foreach (var b in enabled) Disable(b);
            _destroys.Clear();
            if (!_scenes.TryGetValue(name, out var build)) { Log("no scene named " + name); return; }
            Log("Scene: " + name);
            SceneName = name;
            _building = true;
            try { build(); } finally { _building = false; }
            foreach (var g in Objects.ToList()) if (g.activeInHierarchy) WakeObject(g);
        }

        /// <summary>One frame of <paramref name="realDelta"/> seconds of real time; the host's pointer events come first.</summary>
        public static void Frame(float realDelta, Action hostEvents = null)
        {
            Time.deltaTime = realDelta * Time.timeScale;
            Time.Advance(Time.deltaTime);
            RunStarts();
            hostEvents?.Invoke();
            float delta = Time.deltaTime;
            _fixedAccumulator += delta;
            // Unlike Unity, which caps a frame's delta time at Time.maximumDeltaTime and so bounds
            // the fixed steps run per frame, this loop runs every step the accumulator holds. A
            // 1-second frame with a 0.02 fixedDeltaTime gives 50 FixedUpdate and Rigidbody steps.
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Rigidbody.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            Animator.UpdateAll();
            Broadcast("LateUpdate");
            Gizmos.spheres.Clear();
            Broadcast("OnDrawGizmos");
            RunDestroys();
            Input.EndFrame();
            if (_pendingScene != null) { var s = _pendingScene; _pendingScene = null; LoadScene(s); }
        }

        static bool Live(MonoBehaviour b) => !b._destroyed && b._enabledCalled && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            while (true)
            {
                var todo = Behaviours.Where(b => !b._started && Live(b)).ToList();
                if (todo.Count == 0) return;
                foreach (var b in todo)
                    if (!b._started && Live(b)) { b._started = true; Send(b, "Start"); }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours.ToList())
                if (b._started && Live(b)) Send(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return _methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name; an exception is logged and the frame goes on.</summary>
        internal static void Send(object target, string method, object arg = null)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, target, method); }
        }

        public static void LogException(Exception e, object target, string method) =>
            Log($"Exception in {target.GetType().Name}.{method}: {e.GetType().Name}: {e.Message}");

        internal static void Wake(MonoBehaviour b)
        {
            if (_building) return;
            if (!b._awoken) { b._awoken = true; Send(b, "Awake"); }
            if (!b._enabledCalled && !b._destroyed && b.gameObject.activeInHierarchy) { b._enabledCalled = true; Send(b, "OnEnable"); }
        }

        static void WakeObject(GameObject g)
        {
            foreach (var b in g.Components.OfType<MonoBehaviour>().ToList())
                if (g.activeInHierarchy) Wake(b);
        }

        static IEnumerable<GameObject> ActiveTree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                if (c.gameObject.activeSelf) foreach (var x in ActiveTree(c.gameObject)) yield return x;
        }

        internal static void Activate(GameObject g)
        {
            if (_building) return;
            foreach (var x in ActiveTree(g).ToList()) if (x.activeInHierarchy) WakeObject(x);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var x in ActiveTree(g).ToList())
                foreach (var b in x.Components.OfType<MonoBehaviour>().ToList()) Disable(b);
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b._enabledCalled) return;
            b._enabledCalled = false;
            Send(b, "OnDisable");
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) _destroys.Add((obj, Time.timeAsDouble + delay));
        }

        static void MarkDestroyed(GameObject g)
        {
            g._destroyed = true;
            foreach (var c in g.Components) c._destroyed = true;
            foreach (var c in g.transform.children) MarkDestroyed(c.gameObject);
        }

        static void RunDestroys()
        {
            foreach (var d in _destroys.ToList())
            {
                if (d.time > Time.timeAsDouble + 1e-6) continue;
                _destroys.Remove(d);
                if (d.obj == null) continue;
                if (d.obj is GameObject g)
                {
                    var enabled = g.activeInHierarchy
                        ? ActiveTree(g).SelectMany(x => x.Components).OfType<MonoBehaviour>().Where(b => b._enabledCalled).ToList()
                        : new List<MonoBehaviour>();
                    MarkDestroyed(g);
                    g.transform.SetParentRaw(null);
                    // Only OnDisable goes out here, as in LoadScene for the old scene's objects.
                    // Unity also calls OnDestroy on each destroyed MonoBehaviour that was awoken,
                    // and nothing in this engine loop does.
                    foreach (var b in enabled) Disable(b);
                }
                else
                {
                    var c = (Component)d.obj;
                    if (c is MonoBehaviour b) Disable(b);
                    c._destroyed = true;
                    c.gameObject.Components.Remove(c);
                }
            }
            Objects.RemoveAll(o => o._destroyed);
            Behaviours.RemoveAll(b => b._destroyed);
            Invokes.RemoveAll(i => i.Target._destroyed);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate) =>
            Invokes.Add(new Invocation { Target = target, Method = method, Time = Time.timeAsDouble + delay, Rate = rate });

        static void RunInvokes()
        {
            if (Time.timeScale == 0) return;
            foreach (var i in Invokes.ToList())
            {
                if (!Invokes.Contains(i) || i.Target._destroyed || i.Time > Time.timeAsDouble + 1e-6) continue;
                if (i.Rate >= 0) i.Time += Math.Max(i.Rate, 1e-4f); else Invokes.Remove(i);
                Send(i.Target, i.Method);
            }
        }

        // ---- Instantiate: copies what Unity serializes ----
        internal static Object Clone(Object original)
        {
            if (original is ScriptableObject so)
            {
                var copy = (Object)GameObject.Create(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>());
                return copy;
            }
            var root = original is GameObject go ? go : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component, Component)>();
            var clone = CloneTree(root, map, pairs);
            clone.name = root.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            if (clone.activeInHierarchy) Activate(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g._active = false;
            if (src.transform is RectTransform) g.AddComponent<RectTransform>();
            map[src] = g;
            map[src.transform] = g.transform;
            pairs.Add((src.transform, g.transform));
            foreach (var c in src.Components.Skip(1))
            {
                var n = (Component)GameObject.Create(c.GetType());
                n.gameObject = g;
                g.Components.Add(n);
                if (n is MonoBehaviour m) Behaviours.Add(m);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParentRaw(g.transform);
            return g;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                // Null stays null here. In Unity, Instantiate leaves no null in a field whose type
                // is an array, a List or a [Serializable] class: the clone gets a new empty or
                // default instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsClass && type != typeof(string) && (type.Attributes & TypeAttributes.Serializable) != 0)
            {
                var n = GameObject.Create(type);
                CopyFields(v, n, map);
                return n;
            }
            // Any other reference type reaches this line, and the copy shares the same reference.
            // Unity does not serialize a class that lacks [Serializable], so in Unity the clone
            // would keep the value set by its own field initializer.
            return v;
        }
    }
}
