// Stand-in for the Unity engine (version 4 API): the host's part, which the engine itself does
// beside the scripts. It keeps the world, runs the frames (lifecycle, physics, coroutines,
// animation, destroys, scene loads), delivers messages and the player's clicks and pointer, and
// reports what a player would see or hear as log lines. Not the game, and not the engine's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
        internal static bool building;
        static readonly List<GameObject> built = new List<GameObject>();
        static string pendingLoad;
        internal static int frame;
        internal static float levelLoadTime;
        static Vector3 pendingMouse;
        static bool pendingPressed, held;
        static GameObject dragTarget;

        /// <summary>One line for each log, error, sound, scene load, URL, screenshot and the quit.</summary>
        public static event Action<string> Log;
        internal static void Write(string line) => Log?.Invoke(line);

        /// <summary>Set once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Adds a scene to the build settings, in order; build creates its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Loads a scene now, as Application.LoadLevel does at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            foreach (var go in world.ToList())
                if (go.transform.parent == null && go.inScene && !go.keptOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            levelLoadTime = Time.time;
            Write("scene: " + name);
            Build(scenes[index].build);
            foreach (var go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                    Call(b, "OnLevelWasLoaded", index);
        }

        /// <summary>Builds objects with their lifecycle held until build has wired them, as a scene is loaded.</summary>
        public static void Build(Action build)
        {
            building = true;
            built.Clear();
            try { build(); }
            finally { building = false; }
            Activate(built.Where(g => g.activeInHierarchy).ToList());
        }

        /// <summary>An object kept out of the scene (no lifecycle, not found, kept across loads) for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        /// <summary>Any object of the scene by name or "a/b" path, active or not.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            return SceneObjects().FirstOrDefault(g => g.name == parts[parts.Length - 1] && PathMatches(g.transform, parts));
        }

        /// <summary>Empties the world: objects, prefabs, scenes, clock, input and the PlayerPrefs held in memory.</summary>
        public static void Reset()
        {
            world.Clear(); scenes.Clear(); coroutines.Clear(); destroyQueue.Clear(); built.Clear();
            pendingLoad = null; frame = 0; levelLoadTime = 0; Time.time = 0; Time.timeScale = 1;
            pendingMouse = Vector3.zero; pendingPressed = held = false; dragTarget = null;
            Input.mousePosition = Vector3.zero; Input.down = Input.up = false;
            Application.loadedLevelName = null;
            QuitRequested = false; AudioListener.volume = 1; GUI.enabled = true; QualitySettings.antiAliasing = 0;
            Screen.width = 800; Screen.height = 600; Physics.Clear();
            PlayerPrefs.Clear();
            Random.generator = new System.Random(0);
        }

        /// <summary>Runs that many frames of 0.02 s.</summary>
        public static void Step(int frames = 1)
        {
            // Each frame here runs FixedUpdate and the physics step exactly once, whereas Unity
            // may run them zero or several times in a frame, depending on the frame's length.
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.fixedDeltaTime - 1e-4);
            Step(Math.Max(frames, 1));
        }

        /// <summary>
        /// A press where the active target shows: an enabled GUI element takes it; else OnMouseDown goes to the nearest enabled
        /// collider on the ray from the enabled camera of highest depth that has the target in front of it, through the centre
        /// of the target's collider: the target, or what stands in front of it. Without either, nothing takes it.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return;
            var gui = target.GetComponent<GUIElement>();
            if (gui)
            {
                if (gui.enabled) Send(target, "OnMouseDown", null, false, false);
                return;
            }
            if (!target.collider) return;
            var (min, max) = target.collider.Box();
            Vector3 centre = (min + max) / 2;
            var camera = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>())
                .Where(c => c.enabled && Vector3.Dot(centre - c.transform.position, c.transform.forward) > 0).OrderByDescending(c => c.depth).FirstOrDefault();
            if (camera && Physics.Raycast(camera.transform.position, centre - camera.transform.position, out var hit, float.MaxValue))
                Send(hit.collider.gameObject, "OnMouseDown", null, false, false);
        }

        /// <summary>The pointer in pixels and button 0, from the next frame on.</summary>
        public static void Mouse(float x, float y, bool pressed)
        {
            pendingMouse = new Vector3(x, y, 0);
            pendingPressed = pressed;
        }

        static void Frame()
        {
            frame++;
            Time.time = (float)(frame * (double)Time.fixedDeltaTime);
            Input.mousePosition = pendingMouse;
            Input.down = pendingPressed && !held;
            Input.up = !pendingPressed && held;
            held = pendingPressed;

            foreach (var b in Live(false)) if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live(true)) if (Alive(b)) Call(b, "FixedUpdate");
            Physics.Step(SceneObjects().ToList());
            // Only GUIElements get mouse events from the pointer; scripts on colliders get
            // OnMouseDown only through Click, and OnMouseUp, OnMouseEnter and the like are never
            // sent, unlike Unity.
            MouseEvents();
            foreach (var b in Live(true)) if (Alive(b)) Call(b, "Update");
            ResumeCoroutines();
            foreach (var go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
            {
                go.animation?.Advance(Time.deltaTime);
            }
            foreach (var b in Live(true)) if (Alive(b)) Call(b, "LateUpdate");
            DestroyDue();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
        }

        static void MouseEvents()
        {
            if (Input.down)
            {
                dragTarget = FindObjectsOfGui().Where(g => g.HitTest(Input.mousePosition))
                    .OrderByDescending(g => g.transform.position.z).FirstOrDefault()?.gameObject;
                if (dragTarget) Send(dragTarget, "OnMouseDown", null, false, false);
            }
            else if (held && dragTarget && dragTarget.activeInHierarchy) Send(dragTarget, "OnMouseDrag", null, false, false);
            if (Input.up) dragTarget = null;
        }

        static IEnumerable<GUIElement> FindObjectsOfGui() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<GUIElement>()).Where(e => e.enabled).ToList();

        internal static void RequestLoad(string name) => pendingLoad = name;

        internal static void Register(GameObject go)
        {
            world.Add(go);
            if (building) built.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => world.Where(g => g.inScene);

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static bool PathMatches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return parts.Length == 1 || t == null;
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;

        static List<MonoBehaviour> Live(bool startedOnly) =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && (!startedOnly || b.started)).ToList();

        // ---- lifecycle ----

        internal static void Activate(IEnumerable<GameObject> objects)
        {
            foreach (var go in objects.ToList())
                foreach (var c in go.components.ToList()) Activate(go, c);
        }

        internal static void Activate(GameObject go, Component c)
        {
            if (building || !go.inScene || c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled) Call(b, "OnEnable");
            }
            else if (c is AudioSource a && a.playOnAwake && a.enabled) a.Play();
            else if (c is Animation anim && anim.playAutomatically && anim.enabled) anim.Play();
        }

        internal static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        internal static void Deactivate(IEnumerable<GameObject> objects)
        {
            if (building) return;
            foreach (var go in objects.ToList())
            {
                if (!go.inScene) continue;
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.enabled) Call(b, "OnDisable");
                    StopCoroutines(b);
                }
            }
        }

        static void DestroyDue()
        {
            while (true)
            {
                var due = destroyQueue.Where(d => d.due <= Time.time + 1e-4f).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => due.Contains(d));
                foreach (var (target, _) in due)
                {
                    if (target is GameObject go) DestroyNow(go);
                    else if (target is Component c) DestroyNow(c);
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = Subtree(go).ToList();
            if (go.activeInHierarchy) Deactivate(all.Where(g => g.activeInHierarchy));
            foreach (var g in all)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(b);
                    Call(b, "OnDestroy");
                }
            go.transform.parentRef?.children.Remove(go.transform);
            go.transform.parentRef = null;
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                world.Remove(g);
            }
        }

        static void DestroyNow(Component c)
        {
            // Destroying a Transform is ignored silently here; Unity refuses it with an error in
            // the log.
            if (c.destroyed || c is Transform) return;
            var go = c.gameObject;
            if (c is MonoBehaviour b)
            {
                if (go.activeInHierarchy && b.enabled) Call(b, "OnDisable");
                StopCoroutines(b);
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            go.components.Remove(c);
        }

        // ---- methods and messages ----

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        /// <summary>Calls a lifecycle method where the script has one; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m != null) Invoke((MonoBehaviour)c, m, args);
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        internal static void Error(Exception e) => Write("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        /// <summary>
        /// Calls the method on every script of an active object, where it takes no parameter or one
        /// that the value fits; with no receiver, logs an error as the engine does.
        /// </summary>
        internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var withValue = hasValue ? Method(b.GetType(), name, 1) : null;
                if (withValue != null && Fits(value, withValue.GetParameters()[0].ParameterType))
                {
                    received = true;
                    Invoke(b, withValue, new[] { value });
                    continue;
                }
                var plain = Method(b.GetType(), name, 0);
                if (plain != null && (withValue == null || !hasValue))
                {
                    received = true;
                    Invoke(b, plain, new object[0]);
                }
            }
            if (!received && requireReceiver) Write($"Error: SendMessage {name} has no receiver!" + (hasValue ? $" (value {value?.GetType().Name ?? "null"})" : ""));
        }

        static bool Fits(object value, Type type) => value == null ? !type.IsValueType : type.IsInstanceOfType(value);

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Write($"Error: Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
            }
            catch (Exception e) { Error(e); Finish(co); return; }
            co.resumeAfterFrame = frame;
            object y = co.routine.Current;
            co.waitingFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.resumeAfterFrame >= frame) continue;
                // Only WaitForSeconds and a WWW are waited on; any other yielded value, a nested
                // coroutine included, resumes on the next frame, whereas Unity holds a coroutine
                // that yields another one until that one has finished.
                bool ready = co.waitingFor switch
                {
                    float due => Time.time >= due - 1e-4f,
                    WWW www => www.isDone,
                    _ => true,
                };
                if (ready) Advance(co);
            }
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var co in coroutines.Where(c => c.owner == b).ToList()) Finish(co);
        }

        // ---- copies ----

        internal static Type FindType(string className)
        {
            if (types.TryGetValue(className, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == className && typeof(Component).IsAssignableFrom(x));
            return types[className] = t ?? throw new ArgumentException("Can't add component because class '" + className + "' doesn't exist!");
        }

        internal static bool IsNamed(Type type, string className)
        {
            for (var t = type; t != null; t = t.BaseType) if (t.Name == className) return true;
            return false;
        }

        /// <summary>
        /// Instantiate: copies the object with its children and components, a reference to an object
        /// inside the copied hierarchy pointing at its copy. Scripts keep their own defaults for
        /// fields that the engine would not save (private ones without SerializeField).
        /// </summary>
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var copies = new List<GameObject>();
            GameObject root;
            try { root = CopyTree(source, map, copies); }
            finally { building = wasBuilding; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            root.transform.localScale = source.transform.lossyScale;
            if (!wasBuilding) Activate(copies.Where(g => g.activeInHierarchy).ToList());
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> copies)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            copies.Add(go);
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c is Transform t)
                {
                    go.transform.localPosition = t.localPosition;
                    go.transform.localRotation = t.localRotation;
                    go.transform.localScale = t.localScale;
                    map[t] = go.transform;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map, copies);
                childCopy.transform.parentRef = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any public field is copied whatever its type, and its value is shared with
                    // the original except for arrays of Objects; Unity copies only fields of types
                    // it can serialize and gives the copy its own lists and arrays.
                    bool saved = !script || t == typeof(Behaviour) || f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.GetCustomAttribute<SerializeField>() != null;
                    if (saved && !(t == typeof(MonoBehaviour))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            to.OnCopied();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
