// Stand-in of the engine (not the engine itself): the frame loop, messages, coroutines, deferred
// destroys, scene loads, copies of objects and plain physics. The host drives it through
// EngineLoop; the scripts never see this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame advances time by exactly this much times Time.timeScale, unlike Unity, where
        /// deltaTime follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int suppressAwake;
        internal static string pendingScene;
        internal static float scaledTime;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
            public float resumeTime;
        }

        /// <summary>Clears the whole world, as a fresh start of the engine.</summary>
        public static void Reset()
        {
            roots.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            touching.Clear();
            suppressAwake = 0;
            pendingScene = null;
            scaledTime = 0;
            FrameCount = 0;
            QuitRequested = false;
            Time.timeScale = 1f;
            Input.Clear();
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
            SceneManager.Reset();
            RenderSettings.skybox = null;
        }

        /// <summary>Takes an object out of the world: it becomes a template that only copies leave.</summary>
        public static GameObject MakeTemplate(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        internal static IEnumerable<GameObject> WorldObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in Tree(root)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static bool InWorld(GameObject go) { return roots.Contains(go.transform.root.gameObject); }

        /// <summary>Calls a message such as Start or OnMouseDown, public or private, when the behaviour has it.</summary>
        public static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) m.Invoke(target, args);
        }

        public static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled) Send(mb, message, args);
        }

        internal static void OnAdded(MonoBehaviour mb)
        {
            if (suppressAwake == 0 && InWorld(mb.gameObject) && mb.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (suppressAwake > 0 || !InWorld(go) || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Awake(mb);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        /// <summary>Public lists that are still null become empty, and null public strings "", as the engine's serializer does.</summary>
        internal static void FillSerializedDefaults(Component comp)
        {
            foreach (FieldInfo f in SerializedFields(comp.GetType()))
            {
                if (f.GetValue(comp) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(comp, string.Empty);
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(comp, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized && f.DeclaringType.Namespace == null)
                        yield return f;
        }

        /// <summary>
        /// Copies a hierarchy with its components; serialized fields are copied, and references into
        /// the original's hierarchy point at their copies.
        /// </summary>
        internal static GameObject CloneHierarchy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            suppressAwake++;
            GameObject copy;
            try
            {
                copy = CopyObject(original, null, map, pairs);
                copy.objectName = original.objectName + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { suppressAwake--; }
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(original.objectName);
            copy.tag = original.tag;
            copy.activeSelfFlag = original.activeSelfFlag;
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            map[from] = to;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            to.eulerAngles = from.eulerAngles;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta; rt.pivot = rf.pivot; rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax; rt.offsetMin = rf.offsetMin; rt.offsetMax = rf.offsetMax;
            }
            foreach (Component c in original.components.Skip(1))
            {
                Component cc = copy.AddComponent(c.GetType());
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in from.children) CopyObject(child.gameObject, to, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.DeclaringType.Namespace != null;
                    if (!serialized || f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("BackingField") || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    object value = f.GetValue(from);
                    if (value is Events.UnityEvent ev) f.SetValue(to, ev.CopyPersistent(map));
                    else if (value is Object o) f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o);
                    else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(item is Object io && map.TryGetValue(io, out Object im) ? im : item);
                        f.SetValue(to, copy);
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object io && map.TryGetValue(io, out Object im)) copy.SetValue(im, i);
                        f.SetValue(to, copy);
                    }
                    else if (value == null || f.FieldType.IsValueType || f.FieldType == typeof(string) || f.DeclaringType.Namespace != null)
                        f.SetValue(to, value);
                }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        /// <summary>
        /// Any yielded value other than WaitForSeconds resumes on the next frame, so yielding
        /// another coroutine or enumerator does not wait for it to finish as it does in Unity.
        /// </summary>
        static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.resumeFrame = FrameCount + 1;
            r.resumeTime = r.body.Current is WaitForSeconds w ? scaledTime + w.seconds : 0f;
            return true;
        }

        /// <summary>
        /// One frame: Start, one physics step, Update, coroutines, then pending destroys and a
        /// pending scene load; true when it loaded a scene.
        /// </summary>
        public static bool Frame()
        {
            FrameCount++;
            float delta = FrameTime * Time.timeScale;
            Time.deltaTime = delta;
            scaledTime += delta;

            // Behaviours made during Start start in the same frame, before any Update.
            for (List<MonoBehaviour> fresh; (fresh = LiveBehaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour mb in fresh)
                {
                    if (!mb.isActiveAndEnabled || mb.destroyed) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            // FixedUpdate and the physics step run exactly once per frame here, while Unity may
            // run them zero or several times in one frame.
            if (Time.timeScale > 0) PhysicsStep();
            foreach (MonoBehaviour mb in LiveBehaviours().Where(b => b.started))
                if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (FrameCount < r.resumeFrame || scaledTime < r.resumeTime) continue;
                if (!Step(r)) routines.Remove(r);
            }
            Input.EndFrame();
            return EndOfFrame();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return WorldObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void PhysicsStep()
        {
            foreach (MonoBehaviour mb in LiveBehaviours().Where(b => b.started))
                if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "FixedUpdate");
            var objects = WorldObjects().Where(g => g.activeInHierarchy && !g.destroyed).ToList();
            var bodies = objects.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList();
            // Bodies only move by their velocity, with no gravity, mass or push-out from
            // colliders, unlike Unity's Rigidbody.
            foreach (Rigidbody body in bodies) body.transform.position = body.transform.position + body.velocity * FrameTime;
            var colliders = objects.SelectMany(g => g.GetComponents<Collider>()).ToList();
            foreach (Rigidbody body in bodies)
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == body.gameObject) continue;
                    bool overlap = Overlap(body.transform, other.transform);
                    if (!overlap) { touching.Remove((body, other)); continue; }
                    if (!touching.Add((body, other)) || pendingDestroy.Contains(other.gameObject)) continue;
                    // OnTriggerEnter goes only to the moving body's object, needs no collider
                    // marked as a trigger, and is never followed by OnTriggerStay or
                    // OnTriggerExit; Unity also tells the other collider's object.
                    SendToObject(body.gameObject, "OnTriggerEnter", other);
                }
        }

        /// <summary>
        /// The boxes come from localScale alone, ignoring collider shape and size, rotation and
        /// parent scale.
        /// </summary>
        static bool Overlap(Transform a, Transform b)
        {
            Vector3 pa = a.position, pb = b.position, sa = a.localScale, sb = b.localScale;
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y
                && Math.Abs(pa.z - pb.z) * 2 < sa.z + sb.z;
        }

        static bool EndOfFrame()
        {
            DestroyPending();
            if (pendingScene == null) return false;
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToList())
                if (!root.kept) DestroyNow(root);
            routines.RemoveAll(r => r.owner.destroyed);
            touching.Clear();
            suppressAwake++;
            try { SceneManager.Loaded(scene); }
            finally { suppressAwake--; }
            foreach (GameObject root in roots.ToList()) AwakeTree(root);
            DestroyPending();
            return true;
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(go);
            foreach (GameObject g in Tree(go))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }
    }
}
