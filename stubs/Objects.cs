// Stand-in of the engine (not the engine itself): objects, components and the hierarchy, written
// from what the game's scripts call. See ENGINE notes in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string objectName = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.objectName : objectName; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.objectName = value; else objectName = value; }
        }

        static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other is null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.pendingDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // Unity honours DontDestroyOnLoad only for root objects and warns otherwise, while
            // here any object marks its whole root hierarchy as kept.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Object copy = Clone(original);
            if (copy is GameObject go)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return (T)copy;
        }

        static Object Clone(Object original)
        {
            if (original is GameObject go) return EngineLoop.CloneHierarchy(go);
            // Instantiating a component copies only that component, still pointing at the
            // original's object and not added to it, whereas Unity copies the whole GameObject and
            // returns the copy's component.
            Object copy = (Object)original.MemberwiseClone();
            copy.objectName = original.objectName + "(Clone)";
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineLoop.WorldObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool kept;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            objectName = name;
            // Every GameObject gets a RectTransform, where Unity gives non-UI objects a plain
            // Transform.
            var rect = new RectTransform();
            rect.gameObject = this;
            components.Add(rect);
            EngineLoop.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is ever sent, here or when enabled changes, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            if (value && activeInHierarchy) EngineLoop.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = this;
            EngineLoop.FillSerializedDefaults(comp);
            components.Add(comp);
            if (comp is MonoBehaviour mb) EngineLoop.OnAdded(mb);
            return comp;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.WorldObjects())
            {
                if (!go.activeInHierarchy || go.objectName != parts[0]) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.gameObject.activeSelfFlag && c.gameObject.objectName == parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.WorldObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Rotation and eulerAngles are separate fields here, so setting one leaves the other
        /// unchanged, while in Unity they describe the same rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 eulerAngles;

        /// <summary>
        /// Only the parent's position is added, without the parent's rotation and scale that Unity
        /// applies.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else EngineLoop.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (gameObject.activeInHierarchy) EngineLoop.AwakeTree(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.objectName == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform == null ? EngineLoop.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here, while Unity reorders them in the scene.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Max(0, Math.Min(index, parentTransform.children.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        /// <summary>
        /// The translation is added to localPosition without regard to rotation, while Unity by
        /// default moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
        public void Rotate(Vector3 eulers) { eulerAngles = eulerAngles + eulers; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartRoutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }
        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }
}
