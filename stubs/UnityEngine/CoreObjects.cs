// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool keepOnLoad;
        private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineHost.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        /// <summary>
        /// allowDestroyingAssets is ignored, while Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component c) c.gameObject.keepOnLoad = true;
            else if (target) target.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject or a Component can be cloned here, and any other Object fails this
            // cast, while Unity's Instantiate clones any Object.
            GameObject go = original is Component c ? c.gameObject : (GameObject)original;
            GameObject clone = EngineHost.Clone(go, position, rotation);
            return original is Component ? (Object)clone.GetComponent(original.GetType()) : clone;
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = original is Component c ? c.transform : ((GameObject)(Object)original).transform;
            return (T)Instantiate(original, t.position, t.rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.objects.ToArray().Where(g => g && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).Where(c => c).ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && c) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        private readonly Transform ownTransform;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable is sent on activation, and deactivation sends OnDisable only to this
        /// object's own behaviours, not its children's; Unity sends both messages down the whole
        /// hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            List<Behaviour> wasOn = EngineHost.Behaviours(this).Where(b => b.isActiveAndEnabled).ToList();
            active = value;
            if (value) EngineHost.WakeHierarchy(this);
            else
            {
                foreach (Behaviour b in wasOn) EngineHost.SendMessage(b, "OnDisable");
                EngineHost.StopRoutinesOfInactive();
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in req.Types)
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            EngineHost.FillSerialized(c);
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, found, includeInactive);
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only, while Unity's Find also reads a name with '/' in
            // it as a path through the hierarchy.
            return EngineHost.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just finds nothing here (null, or an empty array below), while
            // Unity throws.
            return EngineHost.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.objects.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                bool wasOn = isActiveAndEnabled;
                isEnabled = value;
                // Turning a behaviour on sends no OnEnable here, unlike Unity.
                if (wasOn && !value) EngineHost.SendMessage(this, "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
        // Stops only routines started by name; the scripts start theirs from IEnumerators, so none are.
        public void StopCoroutine(string methodName) { }
        public void StopCoroutine(Coroutine routine) { routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.routines.Where(r => r.owner == this)) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.PendingInvoke { target = this, method = methodName, due = Time.time + time });
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
