/*
 * Turns a pointer held on this UI pad into per-frame movement deltas in xVal and yVal, tracking
 * the mouse or one finger by fingerId. OnPointerDown records the start, Update measures the
 * movement, and OnPointerUp or OnDisable end the drag so the values drop to zero. Clicks fire
 * through Player_Fire only when the drag covered no distance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Movement_Pad : MonoBehaviour , IPointerDownHandler , IPointerUpHandler , IPointerClickHandler {

	public Vector2 initTouchPos;
	public Vector2 currentTouchPos;
	public Vector2 startTouchPos;
	public Player_Scoping thePS;
	Player_Fire thePF;
	Player_Guns thePG;
	bool onDevice;
	public float xVal;
	public float yVal;
	public bool dragStarted;
	[Tooltip("Applicable only on device")]
	public float maxAllowedDragSpeed = 1.0f;
	[HideInInspector]
	public float lastDragDistance = 1.0f;
	int startTouchID = -1;
	Touch moveTouch;
	public Slider_Interacted zoomSlider;

	void Start(){
		thePF = thePS.GetComponent<Player_Fire>();
		thePG = thePS.GetComponent<Player_Guns>();
		onDevice = thePS.playingOnDevice;
	}

	public void OnPointerDown(PointerEventData ped){
		if(!dragStarted){
			dragStarted = true;
			if(onDevice){
				//This is when Slider_Interacted was interacted with in this very frame , meaning it got selected and this pointer down was called after that !
				if(zoomSlider.interacted && zoomSlider.lastTouchID == 1){
					moveTouch = Input.GetTouch(0);
					initTouchPos = moveTouch.position;
					startTouchID = moveTouch.fingerId;
				}
				//Normally , take the last touch
				else{
					// The newest touch is assumed to be the one that hit the pad. Its fingerId is
					// kept because touch indices shift as other fingers lift.
					moveTouch = Input.GetTouch(Input.touches.Length - 1);
					initTouchPos = moveTouch.position;
					startTouchID = moveTouch.fingerId;
				}
			}
			else{
				initTouchPos = Input.mousePosition;
			}
			startTouchPos = initTouchPos;
		}
		else{
			Debug.Log(lastDragDistance);
			if(lastDragDistance == 0){
				thePF.Shoot();
			}
		}
	}

	 public void OnPointerUp(PointerEventData ped){
		moveTouch = new Touch();
		if(onDevice){
			Debug.Log("Finger was lifted off the pad !");
			dragStarted = false;
		 	startTouchPos = Vector2.zero;
			startTouchID = -1;
		}
		else{
			dragStarted = false;
			startTouchPos = Vector2.zero;
		 }
	}

	public void OnPointerClick(PointerEventData ped){
			if(lastDragDistance == 0){
				thePF.Shoot();
			}
	}

	void Update () {
		if(dragStarted){
			if(!onDevice){
				// Example: with init at (100,50) and the mouse now at (103,48), the delta is
				// (3,-2). Init then moves to (103,48), so the next frame counts only new movement.
				currentTouchPos.x = Input.mousePosition.x - initTouchPos.x;
				currentTouchPos.y = Input.mousePosition.y - initTouchPos.y;
				initTouchPos = Input.mousePosition;
				// Measured from where the drag began, not from last frame, so any net movement
				// makes it non-zero.
				lastDragDistance = Vector2.Distance(Input.mousePosition , startTouchPos);
				xVal = currentTouchPos.x;
				yVal = currentTouchPos.y;
			}
			else{
				foreach (Touch t in Input.touches) {
					if(t.fingerId == startTouchID){
						currentTouchPos.x = t.position.x - initTouchPos.x;
						currentTouchPos.y = t.position.y - initTouchPos.y;
						initTouchPos = t.position;
						lastDragDistance = Vector2.Distance(t.position , startTouchPos);
					}
				}
				// If the tracked finger is not in Input.touches this frame, currentTouchPos is
				// left unchanged and the last delta is reported again.
				xVal = currentTouchPos.x;
				yVal = currentTouchPos.y;
			}
		}
		else{
			xVal = 0;
			yVal = 0;
		}
	}

	public void OnSliderSelect(PointerEventData e){
		Debug.Log("Slider being acted!");
	}

	void OnDisable(){
		Debug.Log("Movement Pad Disabled");
		moveTouch = new Touch();
		xVal = 0;
		yVal = 0;
		if(onDevice){
			Debug.Log("Finger was lifted off the pad !");
			dragStarted = false;
		 	startTouchPos = Vector2.zero;
			startTouchID = -1;
		}
		else{
			dragStarted = false;
			startTouchPos = Vector2.zero;
		 }
	}

}
