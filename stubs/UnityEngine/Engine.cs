// Stand-in for the Unity player loop: the one static world that holds the scene, sends the messages and runs frames for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour b, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<(string name, Action layout)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static int pendingScene = -1, activeScene = -1, frame, order;
        static bool laying, cloning;
        static float fixedAccum;

        /// <summary>Every line the scripts logged, since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static int NextOrder() { return order++; }

        /// <summary>A fresh world: no scenes, objects, prefs or input; time at zero.</summary>
        public static void Reset()
        {
            foreach (var g in scene.Where(g => g.transform.parentT == null).ToList()) DoDestroy(g);
            scene.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            scenes.Clear(); asyncLoads.Clear(); Log.Clear(); Physics.contacts.Clear();
            pendingScene = activeScene = -1; frame = 0; fixedAccum = 0; laying = cloning = false; QuitRequested = false;
            Time.time = Time.unscaledTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            PlayerPrefs.values.Clear(); Input.Clear(); AudioListener.volume = 1; Random.InitState(Environment.TickCount);
        }

        public static void AddScene(string name, Action layout) { scenes.Add((name, layout)); }
        public static string ActiveSceneName { get { return activeScene < 0 ? "" : scenes[activeScene].name; } }
        internal static int ActiveSceneIndex { get { return activeScene; } }
        public static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
        /// <summary>A scene object by name, active or not.</summary>
        public static GameObject FindAny(string name) { return scene.FirstOrDefault(g => g.name == name); }

        /// <summary>As Unity does, a script's exception is logged and play goes on.</summary>
        public static void Report(Exception e, string where)
        {
            Debug.LogError("Exception " + e.GetType().Name + ": " + e.Message + " (" + where + ")" + Environment.NewLine + e.StackTrace?.Split('\n')[0]);
        }
        internal static void RequestLoad(int index) { if (index >= 0 && index < scenes.Count) pendingScene = index; else Debug.LogError("Scene " + index + " is not in the build"); }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name) { pendingScene = SceneIndex(name); DoLoad(); }

        /// <summary>Keeps an object out of the scene as an asset: it gets no messages and is only cloned.</summary>
        public static GameObject MarkPrefab(GameObject go)
        {
            foreach (var g in Tree(go)) { g.isAsset = true; g.inScene = false; scene.Remove(g); behaviours.RemoveAll(b => b.gameObject == g); }
            return go;
        }

        public static void Run(float seconds) { int n = (int)Math.Round(seconds * 60); for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

        public static void Frame()
        {
            frame++;
            Time.frameCount = frame;
            // Each frame adds exactly 1/60 of a second of unscaled time, so a run repeats frame
            // for frame, whereas Unity measures the real time that passed between frames.
            Time.unscaledDeltaTime = 1f / 60f;
            Time.unscaledTime += Time.unscaledDeltaTime;
            float dt = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += dt;
            Input.NextFrame();
            fixedAccum += dt;
            while (fixedAccum >= Time.fixedDeltaTime)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Live()) if (Runs(b) && b.started) Send(b, "FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = dt;
            foreach (var b in Live())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) StartCoroutine(b, e);
                }
            foreach (var b in Live()) if (Runs(b) && b.started) Send(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var b in Live()) if (Runs(b) && b.started) Send(b, "LateUpdate");
            EndOfFrame();
        }

        static List<MonoBehaviour> Live() { return behaviours.ToList(); }
        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabledFlag && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

        // ---------------- messages ----------------
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == message).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException ex) { Report(ex.InnerException, b.GetType().Name + "." + message); return null; }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (Runs(b)) Send(b, message, arg);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
        }

        internal static void Added(Component c)
        {
            if (cloning) return;
            if (c is MonoBehaviour b)
            {
                Defaults.Fill(b);
                if (c.gameObject.inScene) behaviours.Add(b);
                if (!laying && c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (!go.inScene || laying || cloning || go.activeInHierarchy == before) return;
            var nodes = ActiveBelow(go).ToList();
            if (go.activeInHierarchy)
            {
                foreach (var g in nodes)
                    if (g.activeInHierarchy) foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            }
            else
            {
                foreach (var g in nodes)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (b.awoken && b.enabledFlag) Send(b, "OnDisable");
                        StopCoroutines(b);
                    }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            if (c is MonoBehaviour b && b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy && !laying)
                Send(b, b.enabledFlag ? "OnEnable" : "OnDisable");
        }

        // ---------------- scene queries ----------------
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }
        internal static List<GameObject> Scene() { return scene; }
        /// <summary>The object and the descendants whose own flags and parents' flags below it are all on.</summary>
        static IEnumerable<GameObject> ActiveBelow(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelfFlag)
                    foreach (var g in ActiveBelow(child.gameObject)) yield return g;
        }
        internal static IEnumerable<Component> FindAll(Type type)
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed)).ToList();
        }
        internal static IEnumerable<T> Active<T>() where T : Component { return FindAll(typeof(T)).Cast<T>(); }

        // ---------------- coroutines and invokes ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            var co = new Coroutine { owner = b };
            if (!b.gameObject.activeInHierarchy || !b.gameObject.inScene)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frame;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine"); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = cur;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Anything other than WaitForSeconds, another coroutine or an async load resumes
                // on the next frame after Update, so a WaitForEndOfFrame does too; Unity resumes
                // that one at the end of the same frame.
                bool ready = co.waiting switch
                {
                    WaitForSeconds _ => Time.time >= co.resumeAt,
                    Coroutine other => other.done,
                    AsyncOperation op => op.isDone,
                    _ => co.steppedFrame < frame
                };
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour b) { foreach (var co in coroutines) if (co.owner == (object)b) co.done = true; }

        internal static void Invoke(MonoBehaviour b, string method, float time, float repeat) { invokes.Add((b, method, Time.time + time, repeat)); }

        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.b.destroyed) { invokes.RemoveAt(i--); continue; }
                if (Time.time < inv.at || !inv.b.gameObject.activeInHierarchy) continue;
                if (inv.repeat > 0) invokes[i] = (inv.b, inv.method, inv.at + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i--);
                Send(inv.b, inv.method);
            }
        }

        // ---------------- destroy and load ----------------
        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.ToList())
                if (Time.time >= d.at) { destroyQueue.Remove(d); DoDestroy(d.obj); }
            foreach (var op in asyncLoads.ToList())
                if (op.allowSceneActivation) { asyncLoads.Remove(op); pendingScene = op.sceneIndex; op.isDone = true; op.progress = 1; }
            if (pendingScene >= 0) DoLoad();
        }

        static void DoDestroy(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform t) obj = t.gameObject;
            if (obj is GameObject go)
            {
                var nodes = Tree(go).ToList();
                foreach (var g in nodes)
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                foreach (var g in nodes) { g.destroyed = true; scene.Remove(g); }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.gameObject.inScene)
                {
                    if (b.enabledFlag && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                StopCoroutines(b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        static void DoLoad()
        {
            int index = pendingScene;
            pendingScene = -1;
            // Every root object is destroyed on a load, whereas Unity keeps the objects marked
            // with DontDestroyOnLoad.
            foreach (var g in scene.Where(g => g.transform.parentT == null).ToList()) DoDestroy(g);
            scene.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); Physics.contacts.Clear();
            foreach (var op in asyncLoads) op.isDone = true;
            asyncLoads.Clear();
            activeScene = index;
            laying = true;
            try { scenes[index].layout(); }
            finally { laying = false; }
            foreach (var b in behaviours.ToList())
                if (!b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy) Wake(b);
        }

        // ---------------- instantiate ----------------
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var root = original is Component oc ? oc.gameObject : original as GameObject;
            // Anything that is neither a GameObject nor a Component is handed back as the same
            // object, while Unity's Instantiate makes a copy of any Object.
            if (root == null) return original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            cloning = true;
            try
            {
                foreach (var g in Tree(root))
                {
                    var copy = new GameObject(g == root ? g.name + "(Clone)" : g.name) { tag = g.tag, layer = g.layer };
                    copy.activeSelfFlag = g.activeSelfFlag;
                    map[g] = copy;
                    map[g.transform] = copy.transform;
                    if (g != root)
                    {
                        var p = (Transform)map[g.transform.parentT];
                        copy.transform.parentT = p;
                        p.children.Add(copy.transform);
                    }
                    copy.transform.localPosition = g.transform.localPosition;
                    copy.transform.localRotation = g.transform.localRotation;
                    copy.transform.localScale = g.transform.localScale;
                    foreach (var c in g.components.Skip(1))
                    {
                        var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                        nc.gameObject = copy;
                        copy.components.Add(nc);
                        map[c] = nc;
                    }
                }
                var top = (GameObject)map[root];
                top.transform.position = position ?? root.transform.position;
                top.transform.rotation = rotation ?? root.transform.rotation;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                foreach (var g in Tree(top))
                    foreach (var b in g.components.OfType<MonoBehaviour>()) behaviours.Add(b);
            }
            finally { cloning = false; }
            if (!laying)
                foreach (var g in Tree((GameObject)map[root]).ToList())
                    if (g.activeInHierarchy) foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            return (Object)map[original];
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized || f.Name == nameof(Behaviour.enabledFlag))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A delegate field keeps the original's delegate here, while Unity does not serialize
            // delegates and leaves them unset on the clone.
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v.GetType().IsSerializable || v is UnityEventBase)
            {
                // Through the map, two fields that point at one plain serializable object point at
                // one shared copy; Unity's serializer, without SerializeReference, gives each
                // field its own copy.
                if (map.TryGetValue(v, out var done)) return done;
                var copy = Activator.CreateInstance(v.GetType(), true);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // ---------------- host input and prefs ----------------
        public static void PressKey(KeyCode key) { Input.Queue(() => Input.Press(key), () => Input.Release(key)); }
        public static void PressButton(string name) { Input.Queue(() => Input.buttonsDown.Add(name), () => { }); }
        public static void Tap(float x, float y) { Input.Queue(() => Input.SetTouch(TouchPhase.Began, x, y), () => Input.SetTouch(TouchPhase.Ended, x, y)); }
        public static void HoldMouse(int button, float dx, float dy) { Input.mouse.Add(button); Input.mouseX = dx; Input.mouseY = dy; }
        public static void ReleaseMouse() { Input.mouse.Clear(); Input.mouseX = Input.mouseY = 0; }

        public static void LoadPrefs(string path)
        {
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length < 3) continue;
                PlayerPrefs.values[parts[0]] = parts[1] switch
                {
                    "int" => int.Parse(parts[2]),
                    "float" => float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture),
                    _ => (object)string.Join("\t", parts.Skip(2))
                };
            }
        }

        public static void SavePrefs(string path)
        {
            File.WriteAllLines(path, PlayerPrefs.values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
                + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
