/*
 * A Slider that reports whether it is being held: interacted is true between pointer down and
 * pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Slider_Interacted : Slider {

    [SerializeField]
    public bool interacted;
    bool onDevice;

    public int lastTouchID = -1;

    public override void OnPointerDown(PointerEventData ped)
    {
        base.OnPointerDown(ped);
        interacted = true;
        if (Input.touchCount > 0)
        {
            // Records the finger of the last touch in Input's list at press time. With no touches,
            // as with a mouse, the value is left unchanged, so it holds -1 after any release.
            lastTouchID = Input.GetTouch(Input.touchCount-1).fingerId;
        }
    }

    public override void OnPointerUp(PointerEventData ped)
    {
        base.OnPointerUp(ped);
        interacted = false;
        lastTouchID = -1;
    }
}
