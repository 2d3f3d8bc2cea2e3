// Part of the stand-in of the Unity engine for this project, not the engine itself:
// UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI (Text, Image, Button, Toggle,
// InputField, Slider, Scrollbar, Outline, Shadow) with the members the project's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added while a scene builder runs count as wired in the inspector (persistent): they
    /// go first and Instantiate copies them with their targets remapped. Others are runtime listeners.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<(Delegate call, bool persistent)> calls = new List<(Delegate, bool)>();

        internal void Add(Delegate call) => calls.Add((call, Runtime.Building));

        internal IEnumerable<Delegate> Listeners() =>
            calls.Where(c => c.persistent).Concat(calls.Where(c => !c.persistent)).Select(c => c.call).ToList();

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var c in calls) if (c.persistent) copy.calls.Add((Runtime.Remap(c.call, map), true));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction call in Listeners()) call(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Listeners()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        internal Color col = Color.white;
        public Color color { get => col; set => col = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        internal string str = "";
        public string text { get => str; set => str = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        internal float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Navigation by sibling order: the next active, interactable Selectable among the later
        /// siblings (and their children), or null.
        /// </summary>
        public Selectable FindSelectableOnDown()
        {
            var parent = transform.parent;
            if (parent == null) return null;
            var siblings = parent.children.ToList();
            for (int i = siblings.IndexOf(transform) + 1; i < siblings.Count; i++)
                foreach (var g in Runtime.Subtree(siblings[i].gameObject))
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (var c in g.components)
                        if (c is Selectable s && !s.destroyed && s.enabled && s.interactable) return s;
                }
            return null;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        internal ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => clicked;
        /// <summary>The Image on the button's object (its target graphic).</summary>
        public Image image => GetComponent<Image>();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        internal ToggleEvent changed = new ToggleEvent();
        internal bool on;
        public ToggleEvent onValueChanged => changed;
        /// <summary>Setting a different value raises onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; changed.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        internal string str = "";
        public string text { get => str; set => str = value ?? ""; }
        public char asteriskChar { get; set; } = '*';
        /// <summary>Selects the field in the event system (where the caret would go).</summary>
        public void OnPointerClick(PointerEventData eventData) => EventSystem.current?.SetSelectedGameObject(gameObject, eventData);
    }

    public class Slider : Selectable
    {
        internal float val;
        public float value { get => val; set => val = Mathf.Clamp(value, 0, 1); }
    }

    public class Scrollbar : Selectable
    {
        internal float val;
        public float value { get => val; set => val = Mathf.Clamp(value, 0, 1); }
    }
}
