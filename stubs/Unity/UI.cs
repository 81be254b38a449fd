// Stand-in for Unity UI (UnityEngine.UI), UnityEvent (UnityEngine.Events) and EventSystem (UnityEngine.EventSystems): plain components, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        internal readonly List<Action> persistent = new List<Action>(); // set by the prefab (the inspector's list)
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            foreach (var p in persistent.ToArray()) p();
            foreach (var c in calls.ToArray()) c();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        /// <summary>
        /// Here the most recently enabled system becomes current and disabling it leaves null;
        /// Unity keeps a list of enabled systems, so current is the earliest still enabled and
        /// another takes over.
        /// </summary>
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    public class InputField : Behaviour
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Slider : Behaviour
    {
        float min, max = 1f, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class Scrollbar : Behaviour
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount { get; set; } = 2;
    }
}
