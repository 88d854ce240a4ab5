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

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
        public int pointerId;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData e); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData e); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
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
        /// <summary>
        /// Fires for any pointer; Unity's Button acts only on the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    /// <summary>The value is kept within minValue..maxValue.</summary>
    public class Slider : Selectable, IDragHandler
    {
        public float minValue, maxValue = 1;
        public RectTransform handleRect;
        float m_Value;
        /// <summary>
        /// Only clamps here; Unity's Slider also rounds for wholeNumbers, moves its handle and
        /// raises onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
        /// <summary>A drag along the slider moves the value by its share of the slider's length.</summary>
        public virtual void OnDrag(PointerEventData e)
        {
            float length = ((RectTransform)transform).sizeDelta.x;
            // Uses the drag's horizontal delta even when not interactable; Unity's Slider sets the
            // value from the pointer's position along its direction and skips drags while not
            // interactable.
            if (length > 0) value += e.delta.x / length * (maxValue - minValue);
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar horizontalScrollbar;
    }
}
