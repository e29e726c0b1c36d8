// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems): plain holders of the values the scripts set and read, with the
// events a player's touch raises (Button.onClick, Toggle and Slider onValueChanged). No rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners (AddListener) and persistent ones (set in a scene or prefab:
    /// a target object and a method name), which Instantiate points at the clone's objects.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
        internal List<object> arguments = new List<object>();
        protected readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>What a scene's inspector sets: calls target.methodName, with the given argument
        /// or else the event's own.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistent.Add(new KeyValuePair<Object, string>(target, methodName));
            arguments.Add(argument);
        }
        public void RemoveAllListeners() { listeners.Clear(); }

        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => new KeyValuePair<Object, string>(p.Key != null && map.TryGetValue(p.Key, out Object o) ? o : p.Key, p.Value)).ToList();
            copy.arguments = new List<object>(arguments);
            return copy;
        }

        protected void InvokeAll(object eventArgument, bool hasArgument)
        {
            for (int i = 0; i < persistent.Count; i++)
            {
                Object target = persistent[i].Key;
                if (target == null) continue;
                object argument = arguments[i] ?? (hasArgument ? eventArgument : null);
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == persistent[i].Value && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => argument == null ? -x.GetParameters().Length : x.GetParameters().Length).First();
                m.Invoke(target, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            foreach (Delegate d in listeners.ToArray()) d.DynamicInvoke(hasArgument ? new[] { eventArgument } : null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { InvokeAll(null, false); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0, true); }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        public bool fillClockwise = true;
        public bool preserveAspect;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>False when this or a parent CanvasGroup is not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (!g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a touch on the button does.</summary>
        public void Press()
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }
        /// <summary>Setting a new value raises onValueChanged; turning on turns the group's others off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>What a touch on the toggle does.</summary>
        public void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        IEnumerable<Toggle> Toggles
        {
            // Only toggles under this group's root object count in this stub; Unity's group keeps
            // a list of every toggle that joins it, wherever it sits.
            get { return transform.root.GetComponentsInChildren<Toggle>(true).Where(t => t.group == this); }
        }
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles.ToArray()) if (t != toggle && t.isActiveAndEnabled) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Changing these leaves value as it is in this stub; in Unity, setting minValue or
        /// maxValue clamps the current value again.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size = 0.2f;
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        [SerializeField] string m_Text = string.Empty;
        /// <summary>Setting the text raises onValueChanged, as typing does.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>What typing a line and leaving the field does.</summary>
        public void Type(string value)
        {
            text = value;
            onEndEdit.Invoke(m_Text);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
        [SerializeField] Vector2 m_NormalizedPosition;
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }

    /// <summary>
    /// Children are never arranged in this stub; Unity's layout groups set their children's
    /// positions and sizes.
    /// </summary>
    public class LayoutGroup : UIBehaviour
    {
    }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Constraint constraint;
        public Vector2 spacing;
    }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutUtility
    {
        /// <summary>
        /// Gives the size set on the rect in this stub; Unity computes the preferred size from the
        /// layout components and text, so it can differ from sizeDelta.
        /// </summary>
        public static float GetPreferredWidth(RectTransform rect) { return rect.sizeDelta.x; }
        public static float GetPreferredHeight(RectTransform rect) { return rect.sizeDelta.y; }
    }
}
