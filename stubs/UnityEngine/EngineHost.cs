// Stand-in for the engine's player loop, and the host API the example and the tests drive it with:
// register scenes, load one, step frames, feed input, click GUI buttons, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> sceneOrder = new List<string>();
        private static readonly HashSet<string> guiClicks = new HashSet<string>();
        private static readonly HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static List<Component> building;
        private static string pendingLoad;
        private static AsyncOperation pendingAsync;

        /// <summary>What Debug.Log and Debug.LogError wrote, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The addresses Application.OpenURL was asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; } = "";
        public static bool Echo = true;

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        public static int DeclareLayer(string name) { return LayerMask.DeclareLayer(name); }

        /// <summary>Loads a registered scene at once (the host's first scene, or a test's).</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in objects.ToArray())
                if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            objects.RemoveAll(g => !g);
            ActiveScene = name;
            building = new List<Component>();
            try { scenes[name](); }
            finally
            {
                List<Component> built = building;
                building = null;
                foreach (Component c in built) if (c && c.owner.activeInHierarchy) Wake(c);
            }
            int index = sceneOrder.IndexOf(name);
            foreach (Behaviour b in AllBehaviours().Where(b => b.owner.activeInHierarchy).ToList())
                SendMessage(b, "OnLevelWasLoaded", index);
        }

        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            if (name == null || !scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            pendingLoad = name;
            pendingAsync = operation;
        }

        // Input fed by the host: a press or release holds as Down / Up for the next frame only.
        public static void Press(string button) { Input.Set(button, true); }
        public static void Release(string button) { Input.Set(button, false); }
        public static void Press(KeyCode key) { Input.Set(key.ToString(), true); }
        public static void Release(KeyCode key) { Input.Set(key.ToString(), false); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        /// <summary>Tells every active behaviour that the application gained or lost focus.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (Behaviour b in AllBehaviours().Where(b => b.isActiveAndEnabled).ToList()) SendMessage(b, "OnApplicationFocus", hasFocus);
        }

        /// <summary>Clicks the GUI button with this text during the next frame's OnGUI.</summary>
        public static void ClickGui(string text) { guiClicks.Add(text); }
        public static bool IsGuiClicked(string text) { return guiClicks.Contains(text); }

        /// <summary>Steps frames for the given time.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f && !QuitRequested; t += dt) Step(dt);
        }

        /// <summary>One frame: time, Starts, a fixed step, Updates, routines, OnGUI, end of frame, destroys.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour b in AllBehaviours().OfType<MonoBehaviour>().Where(b => b.awoken && !b.started).ToList())
            {
                if (!b.isActiveAndEnabled) continue;
                b.started = true;
                object r = SendMessage(b, "Start");
                if (r is IEnumerator e) StartRoutine(b, e);
            }

            // No FixedUpdate message is ever sent, while Unity calls FixedUpdate zero or more
            // times a frame on a fixed timestep; this fixed step runs once a frame and only
            // resumes WaitForFixedUpdate routines and checks triggers.
            if (Time.timeScale > 0)
            {
                Resume(c => c.waitingOn is WaitForFixedUpdate);
                CheckTriggers();
            }

            // LateUpdate is never called here, while Unity calls it after every Update.
            foreach (Behaviour b in AllBehaviours().Where(b => b.isActiveAndEnabled && b.started).ToList())
                if (b.isActiveAndEnabled) SendMessage(b, "Update");

            Resume(c => c.waitingOn == null || c.waitingOn is int
                || (c.waitingOn is WaitForSeconds && Time.time >= c.resumeAt)
                || (c.waitingOn is CustomYieldInstruction y && !y.keepWaiting));
            foreach (PendingInvoke i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                // If the behaviour declares no such method, FindMethod gives null and this throws
                // out of Step, while Unity only logs an error for an Invoke it can't make.
                if (i.target && i.target.owner.activeInHierarchy) FindMethod(i.target.GetType(), i.method, 0).Invoke(i.target, null);
            }

            // OnGUI runs once a frame here, while Unity may call it several times a frame, once
            // for each GUI event.
            foreach (Behaviour b in AllBehaviours().Where(b => b.isActiveAndEnabled && b.started).ToList())
                if (b.isActiveAndEnabled) SendMessage(b, "OnGUI");
            Resume(c => c.waitingOn is WaitForEndOfFrame);

            foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            objects.RemoveAll(g => !g);
            routines.RemoveAll(r => r.done);
            Input.EndFrame();
            guiClicks.Clear();

            // Progress here is a fixed climb, not real loading: an operation starting at 0 goes to
            // 0.3, 0.6 and then 0.9 (capped) over three frames, and at the end of the fourth the
            // scene loads and progress becomes 1; this AsyncOperation has no allowSceneActivation.
            if (pendingAsync != null && !pendingAsync.isDone && pendingAsync.progress < 0.9f)
            {
                pendingAsync.progress = Mathf.Min(0.9f, pendingAsync.progress + 0.3f);
                return;
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                AsyncOperation op = pendingAsync;
                pendingLoad = null;
                pendingAsync = null;
                LoadScene(name);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        /// <summary>Destroys every object and clears the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go) DestroyNow(go);
            objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            scenes.Clear(); sceneOrder.Clear(); guiClicks.Clear(); overlaps.Clear(); Log.Clear(); OpenedUrls.Clear();
            pendingLoad = null; pendingAsync = null; building = null;
            QuitRequested = false; ActiveScene = "";
            Time.time = Time.deltaTime = Time.unscaledTime = 0; Time.timeScale = 1;
            Input.Clear(); LayerMask.ResetDeclared(); Screen.Reset();
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
        }

        internal static IEnumerable<Behaviour> AllBehaviours()
        {
            return objects.ToList().Where(g => g).SelectMany(Behaviours);
        }
        internal static IEnumerable<Behaviour> Behaviours(GameObject go)
        {
            return go.components.OfType<Behaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static void Added(Component c)
        {
            if (building != null) building.Add(c);
            else if (c.owner.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            SendMessage(c, "Awake");
        }

        internal static void WakeHierarchy(GameObject go)
        {
            if (building != null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform) WakeHierarchy(child.gameObject);
        }

        /// <summary>As the engine's serializer does, gives serialized fields left null an empty value.</summary>
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(c) != null) continue;
                    // Any generic type with a public parameterless constructor, a Dictionary for
                    // one, gets a new instance here, though Unity's serializer does not serialize
                    // dictionaries and leaves such a field null.
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface && (ft.IsSerializable || ft.IsGenericType)
                        && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methodCache[key] = found;
        }

        /// <summary>Calls a message on the most-derived declaration that takes these arguments.</summary>
        internal static object SendMessage(Component target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || c.waitingOn is Coroutine) continue;
                if (!c.owner || !c.owner.owner.activeInHierarchy) { c.done = true; continue; }
                if (ready(c)) Advance(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    c.done = true;
                    Debug.LogError(e.ToString());
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    foreach (Coroutine w in c.waiters.ToList())
                        if (!w.done && w.owner && w.owner.owner.activeInHierarchy) { w.waitingOn = null; Advance(w); }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                if (y is Coroutine other && !other.done) other.waiters.Add(c);
                else if (y is Coroutine) continue;
                c.waitingOn = y;
                if (y is WaitForSeconds w2) c.resumeAt = Time.time + w2.seconds;
                return;
            }
        }

        internal static void StopRoutinesOfInactive()
        {
            foreach (Coroutine c in routines) if (!c.owner || !c.owner.owner.activeInHierarchy) c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Behaviour b in Behaviours(go)) if (b.isActiveAndEnabled) SendMessage(b, "OnDisable");
                foreach (Component c in go.components) { SendMessage(c, "OnDestroy"); c.destroyed = true; }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // A Transform is destroyed here like any other component and taken off its object,
                // while Unity refuses to destroy a Transform and logs an error.
                if (c is Behaviour b && b.isActiveAndEnabled) SendMessage(b, "OnDisable");
                SendMessage(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
            foreach (Coroutine r in routines) if (!r.owner) r.done = true;
        }

        /// <summary>Clones a GameObject with its children, their components and field values.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                Component to = (Component)pair.Value;
                for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field is copied as it is, private non-serialized ones
                        // too, so a List or other reference that is not an Object is shared by the
                        // original and the clone; Unity copies only serialized data, into new
                        // instances.
                        object v = f.GetValue(from);
                        f.SetValue(to, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
                    }
                if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
            }
            foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Added(c);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { layer = original.layer, tag = original.tag };
            copy.active = original.active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CheckTriggers()
        {
            List<Collider> live = Physics.LiveColliders();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            // No Rigidbody is needed for a pair to count, and only the trigger's own behaviours
            // are told; Unity reports trigger contacts only when one side has a Rigidbody,
            // messages both objects, and sends OnTriggerStay, which never happens here.
            foreach (Collider trigger in live.Where(c => c.isTrigger))
                foreach (Collider other in live)
                    if (other != trigger && other.owner != trigger.owner && trigger.bounds.Intersects(other.bounds))
                        now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
            foreach (KeyValuePair<Collider, Collider> p in now.Where(p => !overlaps.Contains(p)).ToList()) Notify(p, "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in overlaps.Where(p => !now.Contains(p)).ToList()) Notify(p, "OnTriggerExit");
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        private static void Notify(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (Behaviour b in pair.Key.owner ? Behaviours(pair.Key.owner) : new List<Behaviour>())
                if (b.isActiveAndEnabled) { SendMessage(b, message, pair.Value); SendMessage(b, message); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
