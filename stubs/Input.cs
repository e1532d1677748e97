// Stand-in for the Unity engine: the keyboard of the Input System, the UI components and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        public bool isPressed { get; internal set; }
        public bool wasPressedThisFrame { get; internal set; }
    }

    public class Keyboard
    {
        private readonly Dictionary<string, KeyControl> keys = new[]
        {
            "w", "a", "s", "d", "up", "down", "left", "right", "e", "f", "r", "j", "f5", "f9", "escape",
        }.ToDictionary(name => name, name => new KeyControl());

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl wKey => keys["w"];
        public KeyControl aKey => keys["a"];
        public KeyControl sKey => keys["s"];
        public KeyControl dKey => keys["d"];
        public KeyControl upArrowKey => keys["up"];
        public KeyControl downArrowKey => keys["down"];
        public KeyControl leftArrowKey => keys["left"];
        public KeyControl rightArrowKey => keys["right"];
        public KeyControl eKey => keys["e"];
        public KeyControl fKey => keys["f"];
        public KeyControl rKey => keys["r"];
        public KeyControl jKey => keys["j"];
        public KeyControl f5Key => keys["f5"];
        public KeyControl f9Key => keys["f9"];
        public KeyControl escapeKey => keys["escape"];

        // The named keys are held this frame and all others released; a press starts on firstFrame.
        internal void Hold(string[] names, bool firstFrame)
        {
            string unknown = names.FirstOrDefault(n => !keys.ContainsKey(n));
            if (unknown != null) throw new ArgumentException("No key '" + unknown + "'.");
            foreach (KeyValuePair<string, KeyControl> key in keys)
            {
                key.Value.isPressed = names.Contains(key.Key);
                key.Value.wasPressedThisFrame = firstFrame && key.Value.isPressed;
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
