// Stand-in for the Unity player loop. Host is the stand-in's own API for the example and the tests
// (load a scene, run a frame, set input, reset); Engine does what the engine does behind the scripts:
// messages by name, Awake/OnEnable/Start/Update..., Invoke, coroutines, Destroy at the end of the frame,
// Instantiate and AddComponent's filling of serialized fields. Everything runs on the caller's thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class FrameInput {
        public Vector3 mousePosition;
        public bool[] mouseDown = new bool[3], mouseHeld = new bool[3], mouseUp = new bool[3];
        public List<Touch> touches = new List<Touch>();
        public HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
    }

    public static class Host {
        public static bool QuitRequested, BreakRequested;
        public static List<string> Logs = new List<string>();
        static FrameInput next;

        public static IEnumerable<GameObject> AllObjects => Engine.InScene().ToList();

        // Objects made in build get no messages until it returns; then every active object gets Awake and OnEnable.
        public static void LoadScene(Action build) {
            Engine.quiet++;
            try { build(); } finally { Engine.quiet--; }
            foreach (var g in AllObjects) foreach (var c in g.comps.ToList()) Engine.Sync(c);
        }

        // A prefab: objects made in build stay out of the scene (no messages, not found); Instantiate makes scene copies.
        public static T Prefab<T>(Func<T> build) {
            int n = Engine.objects.Count;
            Engine.quiet++;
            try { return build(); } finally { Engine.quiet--; for (int i = n; i < Engine.objects.Count; i++) Engine.objects[i].asset = true; }
        }

        public static void SetInput(FrameInput input) => next = input;

        public static void Frame(float deltaTime) {
            Time.frameCount++;
            // No cap is applied here, unlike Unity, which limits deltaTime to
            // Time.maximumDeltaTime. Frame(5) at timeScale 1 moves Time.time on by 5 seconds in
            // one step, so every Invoke due within those 5 seconds fires in this one frame.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Input.cur = next ?? new FrameInput { mousePosition = Input.mousePosition };
            next = null;
            Networking.NetLoop.Pump();
            Engine.RunFrame();
        }

        public static void SendApplicationMessage(string name, object arg) {
            foreach (var c in Engine.Live()) if (c.awake && !c.dead) Engine.Call(c, name, arg, arg != null);
        }

        public static void SetBattery(float level, BatteryStatus status) { SystemInfo.batteryLevel = level; SystemInfo.batteryStatus = status; }

        // Unloads the scene as Unity does (OnDisable/OnDestroy run, so the project's statics clear), then
        // resets the stand-in's statics.
        public static void Reset() {
            foreach (var g in Engine.objects.Where(g => g.transform.p == null).ToList()) Engine.Kill(g);
            foreach (var g in Engine.objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            Engine.objects.Clear(); Engine.doomed.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear();
            Engine.quiet = 0; next = null;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1;
            Input.cur = new FrameInput(); Input.simulateMouseWithTouches = true;
            Screen.SetResolution(1920, 1080, false); Screen.sleepTimeout = SleepTimeout.SystemSetting;
            QuitRequested = BreakRequested = false; Application.runInBackground = false; Cursor.visible = true;
            SetBattery(-1, BatteryStatus.Unknown);
            EventSystem.current = null; Gizmos.color = Color.white;
            Analytics.Analytics.Reset(); PlayerPrefs.data = null;
            lock (Logs) Logs.Clear();
            Networking.NetLoop.Reset(); EasyAR.ARBuilder.instance = null;
        }

        internal static void Write(string line) { lock (Logs) Logs.Add(line); Console.WriteLine(line); }
    }

    internal static class Engine {
        internal class Inv { public MonoBehaviour b; public string name; public float at; }
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Inv> invokes = new List<Inv>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int quiet;          // > 0 while a scene or prefab is being built: no messages
        internal static GameObject owner;   // the object a component being constructed belongs to
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        // Scene objects (not prefabs); a destroyed object has already left objects.
        internal static IEnumerable<GameObject> InScene() => objects.Where(g => !g.asset);
        internal static IEnumerable<GameObject> Scene() => InScene().Where(g => g.activeInHierarchy).ToList();
        internal static List<Component> Live() => Scene().SelectMany(g => g.comps).ToList();
        // g and its descendants, parents first.
        internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.kids.SelectMany(k => Tree(k.gameObject)).Prepend(g);

        // The message method: most derived declaration of that name, public or not, preferring argc parameters.
        static MethodInfo Find(Type t, string name, int argc) {
            if (methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var x = t; m == null && !bases.Contains(x); x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length != argc).FirstOrDefault();
            return methods[(t, name, argc)] = m;
        }

        // Calls the message if c has it; an exception is logged as Unity does. Returns whether c had it.
        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false) {
            var m = Find(c.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return false;
            try {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); } catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(IEnumerable<GameObject> gs, string name, object value, SendMessageOptions o, string what) {
            bool any = false;
            foreach (var g in gs.ToList())
                if (g.activeInHierarchy) foreach (var c in g.comps.ToList()) if (c is MonoBehaviour && !c.dead && Call(c, name, value, value != null)) any = true;
            if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError(what + " " + name + " has no receiver!");
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its object's and its own state.
        internal static void Sync(Component c) {
            if (c.dead || c.go.asset || c.go.dead || quiet > 0) return;
            if (!c.go.activeInHierarchy) {
                StopCoroutines(c);
                if (c.on) { c.on = false; Call(c, "OnDisable"); }
                return;
            }
            if (!c.awake) { c.awake = true; Call(c, "Awake"); }
            bool want = !(c is Behaviour b) || b.enabledSelf;
            if (want != c.on) { c.on = want; Call(c, want ? "OnEnable" : "OnDisable"); }
        }
        internal static void SyncTree(GameObject g) { foreach (var c in Tree(g).SelectMany(x => x.comps).ToList()) Sync(c); }

        internal static void RunFrame() {
            for (bool again = true; again;) {
                again = false;
                foreach (var c in Live()) if (c.on && !c.started && !c.dead) { c.started = again = true; Call(c, "Start"); }
            }
            foreach (var c in Live()) if (c.on && c.started && !c.dead) Call(c, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
                if (invokes.Remove(i) && !i.b.dead && !Call(i.b, i.name)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
            RunCoroutines(false);
            foreach (var c in Live()) if (c.on && c.started && !c.dead) Call(c, "LateUpdate");
            // OnDrawGizmos runs every frame here, for enabled and disabled components alike. Unity
            // calls it only in the Editor when gizmos are drawn, never in a player build.
            foreach (var c in Live()) if (!c.dead && c.go.activeInHierarchy) Call(c, "OnDrawGizmos");
            RunCoroutines(true);
            while (doomed.Count > 0) { var l = doomed.ToList(); doomed.Clear(); foreach (var o in l) Kill(o); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e) {
            if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = b };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co) {
            while (!co.done) {
                object cur;
                try {
                    if (!co.stack.Peek().MoveNext()) { co.stack.Pop(); if (co.stack.Count == 0) End(co); continue; }
                    cur = co.stack.Peek().Current;
                } catch (Exception e) { Debug.LogException(e); End(co); return; }
                if (cur is IEnumerator n) { co.stack.Push(n); continue; }
                co.wait = cur; co.frame = Time.frameCount;
                if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }
        static void End(Coroutine co) { co.done = true; coroutines.Remove(co); }
        static void RunCoroutines(bool endOfFrame) {
            foreach (var co in coroutines.ToList()) {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && (co.frame == Time.frameCount || co.wait is WaitForSeconds && Time.time < co.until || co.wait is Coroutine c && !c.done)) continue;
                Step(co);
            }
        }
        internal static void StopCoroutines(Component b) { foreach (var co in coroutines.Where(x => ReferenceEquals(x.owner, b)).ToList()) End(co); }

        internal static void Destroy(Object o) { if (!ReferenceEquals(o, null) && !o.dead) doomed.Add(o); }
        internal static void Kill(Object o) {
            if (o.dead) return;
            switch (o) {
                case GameObject g:
                    foreach (var c in g.comps.ToList()) KillComp(c);
                    foreach (var k in g.transform.kids.ToList()) Kill(k.gameObject);
                    g.dead = true;
                    g.transform.p?.kids.Remove(g.transform);
                    objects.Remove(g);
                    break;
                // Destroying a Transform silently does nothing here. Unity refuses too, but it
                // logs an error saying the Transform can't be destroyed and the GameObject should
                // be destroyed instead.
                case Transform _: break;
                case Component c: KillComp(c); c.go.comps.Remove(c); break;
                default: o.dead = true; break;
            }
        }
        static void KillComp(Component c) {
            if (c.dead) return;
            if (c.on) { c.on = false; Call(c, "OnDisable"); }
            if (c.awake) Call(c, "OnDestroy");
            c.dead = true;
            StopCoroutines(c);
            invokes.RemoveAll(i => ReferenceEquals(i.b, c));
        }

        internal static Component Create(GameObject g, Type t) {
            var prev = owner;
            owner = g;
            try { var c = (Component)Activator.CreateInstance(t, true); g.comps.Add(c); return c; } finally { owner = prev; }
        }
        internal static Component Add(GameObject g, Type t) {
            if (typeof(Transform).IsAssignableFrom(t)) { if (t == typeof(RectTransform) && !(g.transform is RectTransform)) g.ToRect(); return g.transform; }
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.GetComponent(r.type) == null) Add(g, r.type);
            var c = Create(g, t);
            Fill(c, 0);
            Sync(c);
            return c;
        }

        // Serialization rules of Unity's serializer, as far as AddComponent and Instantiate need them.
        static IEnumerable<FieldInfo> Fields(Type t) {
            for (var x = t; !bases.Contains(x); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool SerializableClass(Type t) => !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        static bool Serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()) || IsList(t) && Serializable(t.GetGenericArguments()[0]) || SerializableClass(t);
        internal static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo ci ? ci.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);

        // Null serialized fields get empty values: strings, arrays, Lists and [Serializable] classes (depth-limited, like Unity).
        static void Fill(object o, int depth) {
            // Filling stops past depth 7, so only eight levels of nested [Serializable] classes
            // get filled. Unity's serializer goes down to depth 10 before it stops and warns.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType())) {
                if (!Serialized(f) || f.GetValue(o) != null) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : IsList(t) ? New(t) : SerializableClass(t) && !t.IsValueType && !typeof(Object).IsAssignableFrom(t) ? New(t) : null;
                if (v == null) continue;
                if (SerializableClass(t)) Fill(v, depth + 1);
                f.SetValue(o, v);
            }
        }

        // Instantiate: copies the hierarchy and its components' serialized fields; references into the copied hierarchy are remapped.
        internal static Object Clone(Object original, Transform parent) {
            var src = original is GameObject sg ? sg : ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            quiet++;
            try {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var kv in map) if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
                root.transform.SetParent(parent, false);
            } finally { quiet--; }
            SyncTree(root);
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject s, Dictionary<object, object> map) {
            var g = new GameObject(s.name) { self = s.self };
            map[s] = g;
            if (s.transform is RectTransform) g.ToRect();
            g.transform.CopyPose(s.transform);
            map[s.transform] = g.transform;
            foreach (var c in s.comps) {
                if (c is Transform) continue;
                var n = Create(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledSelf = b.enabledSelf;
                map[c] = n;
            }
            foreach (var k in s.transform.kids) {
                var kg = CloneTree(k.gameObject, map);
                kg.transform.p = g.transform;
                g.transform.kids.Add(kg.transform);
            }
            return g;
        }
        // The stand-in's own types copy all their fields; scripts copy what Unity serializes.
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth) {
            foreach (var f in Fields(from.GetType()))
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || Serialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
        }
        static object CloneValue(object v, Dictionary<object, object> map, int depth) {
            switch (v) {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: case Delegate _: return v;
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return r;
                case IList l when IsList(v.GetType()):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CloneValue(x, map, depth));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsValueType || depth > 7 || !SerializableClass(t)) return v;
            var c = New(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
