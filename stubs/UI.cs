// Stand-in of the engine (not the engine itself): the UI components, events and pointer
// handlers, with the members the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners added at run time, and persistent calls wired in the editor (a target, a method,
    /// an argument) that are copied with their object.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Host: a call wired in the editor.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) { persistent.Add((target, method, arg)); }

        public void Invoke()
        {
            foreach (var (target, method, arg) in persistent.ToList())
                if (target is Component c) EngineLoop.Send(c, method, arg == null ? new object[0] : new[] { arg });
            foreach (UnityAction call in listeners.ToList()) call();
        }

        internal UnityEvent CopyPersistent(Dictionary<Object, Object> map)
        {
            var fresh = new UnityEvent();
            foreach (var (target, method, arg) in persistent)
                fresh.persistent.Add((map.TryGetValue(target, out Object t) ? t : target, method, arg));
            return fresh;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        string value = string.Empty;
        /// <summary>The child Text that shows what was typed.</summary>
        public Text textComponent;

        public string text
        {
            get { return value; }
            set { this.value = value ?? string.Empty; if (textComponent != null) textComponent.text = this.value; }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        int chosen;
        public List<OptionData> options = new List<OptionData>();
        /// <summary>Shows the chosen option's text, or "" when there are none.</summary>
        public Text captionText;

        public int value
        {
            get { return chosen; }
            // The value is clamped and the caption refreshed, but no change event is raised,
            // unlike Unity's Dropdown.
            set { chosen = options.Count == 0 ? 0 : System.Math.Max(0, System.Math.Min(value, options.Count - 1)); Refresh(); }
        }

        public void AddOptions(List<string> names)
        {
            options.AddRange(names.Select(n => new OptionData(n)));
            Refresh();
        }

        public void ClearOptions()
        {
            options.Clear();
            chosen = 0;
            Refresh();
        }

        void Refresh()
        {
            if (captionText != null) captionText.text = options.Count == 0 ? string.Empty : options[chosen].text;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour { public RenderMode renderMode; }
    public class CanvasScaler : MonoBehaviour { }
    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// This is a bare instance on no GameObject, not the active EventSystem of the scene as in
        /// Unity.
        /// </summary>
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }

    public class PointerEventData
    {
        public GameObject pointerDrag;
        public Vector2 position;
        /// <summary>
        /// The event system argument is ignored.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
}
