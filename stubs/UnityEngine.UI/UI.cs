// Stand-in for Unity's UI, EventSystems and Events libraries: the widgets keep what the game's
// scripts set (text, sprite, colour, fill, clamped slider values), buttons run their listeners,
// and the pointer handler interfaces let the host deliver taps and drags.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int listenerCount => listeners.Count;
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToArray()) a(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public int pointerId;
        public GameObject pointerPress, pointerDrag;
        public bool dragging;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int id) => false;
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
        public void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * (1 + text.Split('\n').Length - 1) * 1.2f;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
        public Type type;
        public bool preserveAspect, fillClockwise;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    /// <summary>The value is kept within minValue..maxValue, whole when wholeNumbers.</summary>
    public class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        public RectTransform handleRect, fillRect;
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
        /// <summary>A drag along the slider moves the value by its share of the slider's length.</summary>
        public virtual void OnDrag(PointerEventData e)
        {
            if (!interactable) return;
            float length = ((RectTransform)transform).sizeDelta.x;
            if (length > 0) value += e.delta.x / length * (maxValue - minValue);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float m_Value;
        public float size = 0.2f;
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content, viewport;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public bool horizontal = true, vertical = true;
        public float horizontalNormalizedPosition { get { return horizontalScrollbar != null ? horizontalScrollbar.value : m_H; } set { m_H = Mathf.Clamp01(value); if (horizontalScrollbar != null) horizontalScrollbar.value = value; } }
        public float verticalNormalizedPosition { get { return verticalScrollbar != null ? verticalScrollbar.value : m_V; } set { m_V = Mathf.Clamp01(value); if (verticalScrollbar != null) verticalScrollbar.value = value; } }
        float m_H, m_V;
        public Vector2 velocity;
    }
}
