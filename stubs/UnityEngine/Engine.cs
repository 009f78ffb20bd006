// The frame loop of the plain engine stand-in: what Unity's player does between the scripts (life cycle, messages,
// coroutines, invokes, destroys, scene loads). The console player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 30f;
        internal static bool buildingAsset;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly Queue<string[]> laterMessages = new Queue<string[]>();
        static readonly Queue<Action> frameActions = new Queue<Action>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingScene;
        public static string LoadedScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        class Invocation { public MonoBehaviour owner; public string method; public float time; public float rate; }

        // ---- registry ----
        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> Roots() { return LiveObjects().Where(g => g.transform.parent == null); }
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is T t) list.Add(t);
            return list;
        }

        // ---- scenes ----
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
        public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }
        internal static void RequestScene(string name) { pendingScene = name; }
        public static void LoadScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in Roots().ToList()) if (!root.keepOnLoad) DestroyNow(root);
            LoadedScene = name;
            RenderSettings.fog = false; // a scene brings its own render settings, and these scenes have no fog
            build();
        }

        // Clears the whole world (persistent objects too) for a fresh start; scene builders stay registered.
        public static void Reset()
        {
            foreach (GameObject root in Roots().ToList()) DestroyNow(root);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroys.Clear(); delayedDestroys.Clear(); laterMessages.Clear(); frameActions.Clear();
            pendingScene = null; LoadedScene = ""; QuitRequested = false;
            Time.Reset(); Input.Reset(); Physics.Reset(); PlayerPrefs.Reload(); Resources.ClearCache();
        }

        // ---- components and life cycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types) if (go.GetComponent(t) == null) AddComponent(go, t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            Serializer.FillDefaults(c);
            if (c is MonoBehaviour mb && go.Live) behaviours.Add(mb);
            if (go.Live && go.activeInHierarchy) Wake(c);
            return c;
        }

        internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake"); else Guard(c.EngineAwake);
            }
            if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) Enable(c, true);
        }

        static void Enable(Component c, bool on)
        {
            if (c is MonoBehaviour) Call(c, on ? "OnEnable" : "OnDisable");
            else if (on) Guard(c.EngineOnEnable); else Guard(c.EngineOnDisable);
        }

        internal static void EnableChanged(Behaviour b, bool on) { Enable(b, on); }

        // Called after a GameObject's own flag or its parent changed; wakes or disables the subtree.
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!go.Live || wasActive == now) return;
            if (now)
            {
                foreach (GameObject g in go.Descendants(false).ToList())
                    foreach (Component c in g.components.ToList()) if (!c.destroyed && g.activeInHierarchy) Wake(c);
            }
            else
            {
                foreach (GameObject g in SubtreeWithSelfFlags(go).ToList())
                    foreach (Component c in g.components.ToList())
                    {
                        if (c.awoken && (!(c is Behaviour b) || b.enabled)) Enable(c, false);
                        if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    }
            }
        }

        static IEnumerable<GameObject> SubtreeWithSelfFlags(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in SubtreeWithSelfFlags(child.gameObject)) yield return g;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.isAsset && !buildingAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                if (go.activeInHierarchy && go.Live)
                {
                    go.selfActive = false;
                    foreach (GameObject g in SubtreeWithSelfFlags(go).ToList())
                        foreach (Component c in g.components.ToList())
                            if (c.awoken && (!(c is Behaviour b) || b.enabled)) Enable(c, false);
                }
                foreach (GameObject g in AllDescendants(go).ToList())
                {
                    foreach (Component c in g.components.ToList()) Kill(c);
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (comp.awoken && comp.gameObject.activeInHierarchy && (!(comp is Behaviour b) || b.enabled)) Enable(comp, false);
                Kill(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<GameObject> AllDescendants(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in AllDescendants(child.gameObject)) yield return g;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && !c.gameObject.isAsset)
            {
                if (c is MonoBehaviour) Call(c, "OnDestroy"); else Guard(c.EngineOnDestroy);
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
                behaviours.Remove(mb);
            }
        }

        // ---- messages ----
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                if (ms.Length > 0) { found = ms; break; }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static bool HasMethod(object target, string name) { return Methods(target.GetType(), name).Length > 0; }

        static MethodInfo Pick(MethodInfo[] ms, object value, bool hasValue)
        {
            if (hasValue)
            {
                MethodInfo exact = ms.FirstOrDefault(m => m.GetParameters().Length == 1 &&
                    (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (exact != null) return exact;
            }
            return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
        }

        // Calls the named method (public or not, most derived) with 0 or 1 argument; logs what it throws.
        internal static object InvokeMethod(object target, string name, object value, bool hasValue)
        {
            MethodInfo m = Pick(Methods(target.GetType(), name), value, hasValue);
            if (m == null)
            {
                Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
                return null;
            }
            return CallMethod(target, m, value, hasValue);
        }

        static object CallMethod(object target, MethodInfo m, object value, bool hasValue)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object arg = hasValue ? value : null;
                if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
                if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
                args = new[] { arg };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Call(Component c, string name)
        {
            MethodInfo m = Pick(Methods(c.GetType(), name), null, false);
            if (m != null && m.GetParameters().Length == 0) CallMethod(c, m, null, false);
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.Live && go.activeInHierarchy)
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    MethodInfo[] ms = Methods(c.GetType(), name);
                    if (ms.Length == 0) continue;
                    received = true;
                    CallMethod(c, Pick(ms, value, hasValue), value, hasValue);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Runs the action in the next frame, after the Start of what the last frame made, as an input event would.
        public static void NextFrame(Action action) { frameActions.Enqueue(action); }

        // What Java's UnitySendMessage does: the named method on the named GameObject, on the next frame.
        public static void SendMessageLater(string gameObjectName, string method, string message)
        {
            laterMessages.Enqueue(new[] { gameObjectName, method, message });
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName, lastStepFrame = Time.frameCount };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && match(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.waitingOn = y;
                if (y is WaitForSeconds ws) c.resumeTime = Time.time + ws.seconds;
                else if (y is IEnumerator e && !(y is CustomYieldInstruction)) { c.stack.Push(e); continue; }
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.resumeTime;
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation ao: return ao.isDone;
                // WaitForFixedUpdate falls to this default, so its coroutine resumes after Update
                // in the next frame, not right after the physics step as in Unity.
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (c.lastStepFrame == Time.frameCount && !endOfFrame) continue;
                if (endOfFrame ? !(c.waitingOn is WaitForEndOfFrame) : !Ready(c)) continue;
                c.lastStepFrame = Time.frameCount;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.time) continue;
                if (inv.rate > 0f) inv.time += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) InvokeMethod(inv.owner, inv.method, null, false);
            }
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return Serializer.CloneAsset(original);
            GameObject copy = Serializer.CopyHierarchy(source);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
                if (worldPositionStays && !position.HasValue)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (copy.activeInHierarchy)
                foreach (GameObject g in copy.Descendants(false).ToList())
                    foreach (Component c in g.components.ToList()) if (!c.destroyed && g.activeInHierarchy) Wake(c);
            if (original is Component oc) return copy.GetComponentsInChildren(oc.GetType(), true).FirstOrDefault(x => Serializer.PathOf(x.gameObject, copy) == Serializer.PathOf(oc.gameObject, source));
            return copy;
        }

        // ---- the frame ----
        public static void Tick() { Tick(FrameStep); }
        public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Tick(); }
        public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameStep)); }

        public static void Tick(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            while (laterMessages.Count > 0)
            {
                string[] m = laterMessages.Dequeue();
                GameObject target = GameObject.Find(m[0]);
                if (target != null) target.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
                else Debug.LogWarning("UnitySendMessage: no GameObject named " + m[0]);
            }
            RunStarts();
            for (int n = frameActions.Count; n > 0; n--) Guard(frameActions.Dequeue());
            // FixedUpdate and the physics step run exactly once in each Tick whatever dt is, where
            // Unity runs them zero or more times per frame to keep pace with Time.fixedDeltaTime.
            ForEachStarted(b => b.fixedFn);
            Guard(Physics.EngineStep);
            ForEachStarted(b => b.updateFn);
            RunCoroutines(false);
            RunInvokes();
            foreach (Animation a in Live<Animation>()) if (a.enabled) Guard(() => a.EngineUpdate(Time.deltaTime));
            foreach (Animator a in Live<Animator>()) if (a.enabled) Guard(() => a.EngineUpdate(Time.deltaTime));
            ForEachStarted(b => b.lateFn);
            Guard(Renderer.EngineVisibilityStep);
            ForEachStarted(b => b.guiFn);
            RunCoroutines(true);
            foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time).ToList()) { delayedDestroys.Remove(d); Destroy(d.Value, 0f); }
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        static bool Runnable(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            for (int pass = 0; pass < 4; pass++)
            {
                List<MonoBehaviour> ready = behaviours.Where(b => !b.started && b.awoken && Runnable(b)).ToList();
                if (ready.Count == 0) return;
                foreach (MonoBehaviour b in ready)
                {
                    if (b.started || !Runnable(b)) continue;
                    b.started = true;
                    BindLoop(b);
                    MethodInfo m = Pick(Methods(b.GetType(), "Start"), null, false);
                    if (m == null) continue;
                    object r = CallMethod(b, m, null, false);
                    if (r is IEnumerator e) StartCoroutine(b, e, "Start");
                }
            }
        }

        static void BindLoop(MonoBehaviour b)
        {
            b.fixedFn = Bind(b, "FixedUpdate");
            b.updateFn = Bind(b, "Update");
            b.lateFn = Bind(b, "LateUpdate");
            b.guiFn = Bind(b, "OnGUI");
        }

        static Action Bind(MonoBehaviour b, string name)
        {
            MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : (Action)m.CreateDelegate(typeof(Action), b);
        }

        static void ForEachStarted(Func<MonoBehaviour, Action> fn)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.started || !Runnable(b)) continue;
                Action a = fn(b);
                if (a != null) Guard(a);
            }
        }
    }
}
