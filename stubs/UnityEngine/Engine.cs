// Stand-in for the Unity engine: the host-side runner (not a Unity type). It wakes scenes the host builds in
// code, runs frames (time, physics, Start/Update, coroutines, invokes, animators, destroys) and clones objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>
    /// Runs frames with a fixed 1/60-second step scaled by Time.timeScale rather than measured
    /// time, and steps physics once per frame instead of on a fixed timestep. Each Frame goes:
    /// input, physics and mouse-down, Start, OnFrame, Update, coroutines, invokes, animators,
    /// LateUpdate, scene loading, visibility, then due destroys. Objects made in Build or cloned
    /// wake afterwards through Refresh.
    /// </summary>
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        // Raised once a frame after Start, before Update: where the stand-ins hand out their replies.
        public static event Action OnFrame;
        public static int screenWidth = 1080, screenHeight = 1920;
        public static bool pointerOverUI;
        public static bool quit;
        public static int frameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> pending = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static AsyncOperation loading;
        static bool building;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int resumeFrame;
            public float waitUntil;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float due, rate;
        }

        // The components of the scene's active objects, in creation order.
        internal static IEnumerable<Component> Active() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        static MonoBehaviour[] Scripts() => Active().OfType<MonoBehaviour>().ToArray();

        // Input, set by the host between frames; x and y are viewport points (0..1).
        public static void SetMouse(int button, bool down) => Input.rawMouse[button] = down;
        public static void SetPointer(float x, float y) => Input.rawPosition = new Vector3(x * screenWidth, y * screenHeight, 0);
        public static void SetKey(KeyCode key, bool down) { if (down) Input.rawKeys.Add(key); else Input.rawKeys.Remove(key); }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Objects made inside build wake together afterwards, as a loaded scene does: fields and
        // references are set before any Awake runs.
        public static void Build(Action build)
        {
            int start = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var g in objects.Skip(start).Where(g => ReferenceEquals(g.transform.parent, null)).ToList()) Refresh(g);
        }

        // Makes a hierarchy a prefab: an asset outside the scene that is only cloned.
        public static GameObject Asset(GameObject prefab)
        {
            foreach (var t in prefab.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.asset = true;
                objects.Remove(t.gameObject);
            }
            return prefab;
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = 1f / 60f * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            Guard(Physics.Step);
            if (Input.GetMouseButtonDown(0) && !pointerOverUI)
            {
                var cam = Cameras().OrderBy(c => c.depth).LastOrDefault();
                if (cam != null) Guard(() => Physics.MouseDown(cam, new Vector3(Input.mousePosition.x / screenWidth, Input.mousePosition.y / screenHeight)));
            }
            var scripts = Scripts();
            foreach (var s in scripts) if (s.on && !s.started && !s.destroyed) { s.started = true; Call(s, "Start"); }
            Guard(() => OnFrame?.Invoke());
            foreach (var s in scripts) if (s.on && s.started && !s.destroyed) Call(s, "Update");
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && frameCount >= r.resumeFrame && Time.time + 1e-4f >= r.waitUntil) Advance(r);
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time + 1e-4f < i.due) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                Call(i.owner, i.name);
            }
            foreach (var a in Active().OfType<Animator>().ToArray()) Guard(a.Step);
            foreach (var s in Scripts()) if (s.on && s.started && !s.destroyed) Call(s, "LateUpdate");
            if (loading != null) LoadStep();
            // Only OnBecameInvisible is sent here; Unity also sends OnBecameVisible.
            foreach (var r in Active().OfType<Renderer>().ToArray())
            {
                bool visible = r.isVisible;
                if (r.wasVisible && !visible) r.SendMessage("OnBecameInvisible");
                r.wasVisible = visible;
            }
            foreach (var p in pending.ToArray())
                if (Time.time + 1e-4f >= p.due) { pending.Remove(p); DestroyNow(p.obj); }
        }

        static void LoadStep()
        {
            loading.frames++;
            // A load always takes four frames here, progress going 0.3, 0.6, 0.9 and then 1 when
            // done; in Unity the timing depends on the actual load.
            loading.progress = Math.Min(0.9f, loading.frames * 0.3f);
            if (loading.frames < 4) return;
            // Every root object is destroyed, with no exemption for objects kept by
            // DontDestroyOnLoad as in Unity.
            foreach (var g in objects.Where(g => ReferenceEquals(g.transform.parent, null)).ToArray()) DestroyNow(g);
            pending.Clear();
            var op = loading;
            loading = null;
            Build(scenes[op.buildIndex]);
            op.progress = 1;
            op.isDone = true;
        }

        internal static IEnumerable<Camera> Cameras() => Active().OfType<Camera>().Where(c => c.enabled);

        // Awake once when a script first sits on an active object, OnEnable/OnDisable as it becomes
        // active-and-enabled or stops being so; a deactivated object's coroutines and invokes stop.
        internal static void Refresh(GameObject g, bool children = true)
        {
            if (building || g.asset || g.destroyed) return;
            foreach (var c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is ParticleSystem ps && g.activeInHierarchy && !ps.awoken)
                {
                    ps.awoken = true;
                    if (ps.playOnAwake) ps.Play();
                }
                if (!(c is MonoBehaviour mb)) continue;
                if (g.activeInHierarchy)
                {
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    if (mb.enabled && !mb.on && g.activeInHierarchy && !mb.destroyed) { mb.on = true; Call(mb, "OnEnable"); }
                    else if (!mb.enabled && mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                }
                else
                {
                    if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                    Stop(mb);
                }
            }
            if (children) foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        static void Stop(MonoBehaviour mb)
        {
            routines.RemoveAll(r => r.owner == (object)mb);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        // Calls a script's method by name (any visibility, no or one argument), as Unity's messages do.
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " " + at));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
            return new Coroutine { routine = r };
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits that long.
        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.resumeFrame = frameCount + 1;
            // Only WaitForSeconds is honoured; any other yielded value, including a Coroutine or
            // an AsyncOperation, resumes on the next frame, whereas Unity waits for it to finish.
            r.waitUntil = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            float due = Time.time + delay;
            int i = pending.FindIndex(p => ReferenceEquals(p.obj, obj));
            if (i < 0) pending.Add((obj, due));
            else if (due < pending[i].due) pending[i] = (obj, due);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                foreach (var mb in tree.SelectMany(x => x.components).OfType<MonoBehaviour>().ToArray())
                    if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                foreach (var mb in tree.SelectMany(x => x.components).OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Stop(mb);
                }
                g.transform.SetParentRaw(null);
                foreach (var x in tree)
                {
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Stop(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        // Clones a game object with its children and their scripts; references that point inside
        // the cloned hierarchy are re-pointed at the clones. The clone then wakes.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, null, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.name = src.name + "(Clone)";
            copy.transform.position = position ?? src.transform.position;
            copy.transform.rotation = rotation ?? src.transform.rotation;
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, activeFlag = src.activeFlag };
            if (src.transform is RectTransform) g.transform.ReplaceWith(new RectTransform());
            g.transform.SetParentRaw(parent);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // Field values are copied as Unity serializes them: the engine's own state, and the scripts'
        // public fields of serializable types.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Private script fields are skipped even when marked [SerializeField], which
                    // Unity does copy.
                    if (f.IsNotSerialized || (!engine && (!f.IsPublic || !Serializable(f.FieldType)))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Custom [Serializable] structs outside UnityEngine count as unserializable here,
            // though Unity serializes them.
            if (t.IsValueType) return t.Namespace == "UnityEngine";
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map), i);
                    return array;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CloneValue(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
