// Stand-in for the Unity engine's player loop: the scene's objects, their messages (Awake, OnEnable, Start,
// Update, FixedUpdate, OnDestroy), coroutines, Invoke, simulated time, scene loads and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static event Action tick;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTime;
        private static string pendingScene;
        private static AsyncOperation pendingSceneOperation;

        /// <summary>Set when the game quits; the terminal stops then.</summary>
        public static bool quitRequested { get; private set; }

        /// <summary>Registers what a scene holds: the action builds its root objects.</summary>
        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        internal static AsyncOperation RequestScene(string sceneName)
        {
            pendingScene = sceneName;
            pendingSceneOperation = new AsyncOperation();
            return pendingSceneOperation;
        }

        /// <summary>Destroys every root not kept with DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadSceneNow(string sceneName)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) DestroyNow(go);
            if (scenes.TryGetValue(sceneName, out Action build)) build();
        }

        /// <summary>Calls the action after the given seconds of game time.</summary>
        public static void After(float seconds, Action action) { timers.Add((Time.time + seconds, action)); }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            // Game time advances by exactly 1/60 s each frame, however long the frame really
            // takes, whereas Unity's frame times follow the real clock.
            Time.time += FrameTime;
            Input.BeginFrame();
            fixedTime += FrameTime;
            while (fixedTime >= Time.fixedDeltaTime - 0.0001f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (Behaviour b in ActiveBehaviours()) CallMessage(b, "FixedUpdate", null);
            }
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    CallMessage(b, "Start", null);
                }
                CallMessage(b, "Update", null);
            }
            RunCoroutines();
            RunTimers();
            tick?.Invoke();
            // A requested scene is built at the end of the same frame, and its operation is done
            // at once, whereas Unity's asynchronous load can take several frames.
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                AsyncOperation operation = pendingSceneOperation;
                pendingScene = null;
                LoadSceneNow(sceneName);
                operation.isDone = true;
            }
            FlushDestroy();
        }

        /// <summary>Lets the given seconds of game time pass.</summary>
        public static void Run(float seconds)
        {
            // Seconds are rounded to whole frames: 0.02 s gives Round(1.2) = 1 frame.
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        /// <summary>Ends the game: every object gets OnApplicationPause(true) and OnApplicationQuit, then the scene is destroyed.</summary>
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (GameObject go in AllActiveObjects())
                foreach (Component c in go.components.ToArray())
                {
                    CallMessage(c, "OnApplicationPause", true);
                    CallMessage(c, "OnApplicationQuit", null);
                }
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
        }

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            roots.Add(go);
        }

        internal static IEnumerable<GameObject> AllActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Walk(root, list);
            return list;
        }

        private static void Walk(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, list);
        }

        private static List<Behaviour> ActiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in AllActiveObjects())
                foreach (Component c in go.components)
                    if (c is Behaviour b && b.enabled && b.awoken) list.Add(b);
            return list;
        }

        /// <summary>Sends Awake (once) and OnEnable to the components of every object under go that is now active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            List<GameObject> list = new List<GameObject>();
            Walk(go, list);
            foreach (GameObject each in list)
                foreach (Component c in each.components.ToArray())
                {
                    if (!each.activeInHierarchy || c.destroyed) continue;
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        CallMessage(c, "Awake", null);
                    }
                    if (!c.enabledSent && (!(c is Behaviour b) || b.enabled))
                    {
                        c.enabledSent = true;
                        CallMessage(c, "OnEnable", null);
                    }
                }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components) c.enabledSent = false;
            foreach (Transform child in go.transform.children) Deactivate(child.gameObject);
        }

        /// <summary>Calls a message method by name whatever its access; the most derived one wins.</summary>
        internal static bool CallMessage(Component c, string methodName, object arg)
        {
            MethodInfo method = FindMethod(c.GetType(), methodName, arg != null);
            if (method == null && arg != null) method = FindMethod(c.GetType(), methodName, false);
            if (method == null) return false;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(c.GetType().Name + "." + methodName + ": " + e.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string methodName, bool oneArg)
        {
            var key = (type, methodName + (oneArg ? "/1" : "/0"));
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length == (oneArg ? 1 : 0)) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        private static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in list) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c.awoken) CallMessage(c, "OnDestroy", null);
                    c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c.awoken) CallMessage(c, "OnDestroy", null);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        #region coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.root == routine) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            After(delay, () =>
            {
                if (owner != null) CallMessage(owner, methodName, null);
            });
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // A coroutine started during this frame's Update that yielded null is resumed
                // again in this same pass, unlike Unity, which resumes a yield of null on the next
                // frame.
                if (Ready(co.waitingOn)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(object wait)
        {
            switch (wait)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= w.until - 0.0001f;
                // A realtime wait is measured in game time here, unlike Unity, which uses unscaled
                // real time.
                case WaitForSecondsRealtime w: return Time.time >= w.until - 0.0001f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.waitingOn = top.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("coroutine: " + e);
            }
            co.done = true;
        }

        private static void RunTimers()
        {
            foreach (var timer in timers.ToArray())
                if (Time.time >= timer.time - 0.0001f)
                {
                    timers.Remove(timer);
                    try { timer.action(); }
                    catch (Exception e) { Debug.LogError(e.ToString()); }
                }
        }
        #endregion

        #region cloning
        /// <summary>
        /// Copies a whole hierarchy. Component fields are copied the way Unity serializes them: references
        /// into the copied tree point at the copies, lists are copied, delegates are not.
        /// </summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.from, pair.to, map);
            AddRoot(clone);
            if (parent != null) clone.transform.SetParent(parent);
            Activate(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeFlag = source.activeFlag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localScale = st.localScale;
            ct.localEulerAngles = st.localEulerAngles;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = ct;
                ct.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineLevel = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serialized = engineLevel || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized) continue;
                    object value = f.GetValue(from);
                    if (TryCopyValue(value, map, out object copied)) f.SetValue(to, copied);
                }
            }
        }

        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, out object copied)
        {
            copied = value;
            if (value == null) return true;
            Type type = value.GetType();
            if (value is Object obj)
            {
                if (map.TryGetValue(obj, out Object mapped)) copied = mapped;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || value is string) return true;
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A list of plain classes is not serialized: the clone keeps the list its own initializer made.
                Type itemType = type.GetGenericArguments()[0];
                if (!itemType.IsValueType && itemType != typeof(string) && !typeof(Object).IsAssignableFrom(itemType)) return false;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    if (TryCopyValue(item, map, out object c)) copy.Add(c);
                copied = copy;
                return true;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopyValue(array.GetValue(i), map, out object c)) copy.SetValue(c, i);
                copied = copy;
                return true;
            }
            // A field holding a plain class object is not copied and keeps the clone's own
            // initializer value, whereas Unity copies the contents of a Serializable class field.
            return false;
        }
        #endregion
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 to 1, unlike Unity, which reports values in between while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float until;
        /// <summary>
        /// The end time is fixed when the object is built, so a cached WaitForSeconds yielded again
        /// later does not wait again, unlike Unity, which times the wait from each yield.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.time + seconds; }
    }
}
