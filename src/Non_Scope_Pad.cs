using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Non_Scope_Pad : MonoBehaviour , IPointerDownHandler , IPointerUpHandler {

	public Vector2 initTouchPos;
	public Vector2 touchPos;
	public Player_Scoping thePS;
	bool onDevice;
	public float xVal;
	public float yVal;
	public bool dragStarted;
	[HideInInspector]
	public int lastTouchID = -1;
	[HideInInspector]
	public int lastTouch = -1;
	public bool continueTouch;
	public bool continuedTouchFromBefore;

	public Scope_Movement_Pad theSMP;


	void Start () {
		onDevice = thePS.playingOnDevice;
	}

	/// <summary>
	/// Takes over a touch already in progress from the scope pad, so the drag carries on without a
	/// new pointer down.
	/// </summary>
	void OnEnable (){
		//if the pad was enabled because user pressed Scope/ADS
		if(theSMP.willContinueTouch){
			theSMP.willContinueTouch = false;
			lastTouchID = theSMP.lastTouchID;
			continuedTouchFromBefore = true;
			dragStarted = true;
			initTouchPos = theSMP.initTouchPos;
			if(!onDevice){
				xVal = 0;
				yVal = 0;
			}
		}
	}

	public void OnPointerDown(PointerEventData ped){
		if(!dragStarted){
			dragStarted = true;
			continueTouch = true;
			continuedTouchFromBefore = false;
			if(onDevice){
				// The newest touch is assumed to be the one that hit this pad; its fingerId is
				// stored, and Update finds it by that id because indices can shift.
				initTouchPos = Input.touches[Input.touchCount - 1].position;
				lastTouchID = Input.touches[Input.touchCount - 1].fingerId;
			}
			else{
				initTouchPos = Input.mousePosition;
			}
		}
	}

	public void OnPointerUp(PointerEventData ped){
		if(onDevice){
			// Only the tracked finger ends the drag.
			if(lastTouchID == ped.pointerId){
				dragStarted = false;
			}
		}
		else{
			dragStarted = false;
		}
		continueTouch = false;
		continuedTouchFromBefore = false;
	}

	void Update () {
		//If Player entered scope , STOP
		if(thePS.scoping && dragStarted){
			dragStarted = false;
		}
		if(dragStarted){
			if(!onDevice){
				touchPos.x = Input.mousePosition.x - initTouchPos.x;
				touchPos.y = Input.mousePosition.y - initTouchPos.y;
				initTouchPos = Input.mousePosition;
				xVal = touchPos.x;
				yVal = touchPos.y;
				// A continued drag never got this pad's pointer down, so its release has to be
				// caught from the raw input.
				if(continuedTouchFromBefore && Input.GetMouseButtonUp(0) ){
					dragStarted = false;
					continuedTouchFromBefore = false;
					continueTouch = false;
				}
			}
			else{
				// Indices shift when other fingers lift, so the tracked finger is found again by its
				// id; while it is not down the frame is skipped and xVal/yVal keep last frame's value.
				lastTouch = System.Array.FindIndex(Input.touches, t => t.fingerId == lastTouchID);
				if(lastTouch >= 0){
					touchPos.x = Input.touches[lastTouch].position.x - initTouchPos.x;
					touchPos.y = Input.touches[lastTouch].position.y - initTouchPos.y;
					initTouchPos = Input.touches[lastTouch].position;
					xVal = touchPos.x;
					yVal = touchPos.y;	
					if(continuedTouchFromBefore){
						foreach (Touch t in Input.touches) {
							if(t.fingerId == lastTouchID && t.phase == TouchPhase.Ended){
								continueTouch = false;
								continuedTouchFromBefore = false;
								dragStarted = false;
							}
						}
					}
				}
			}
		}
		else if(!dragStarted) {
			xVal = 0;
			yVal = 0;
		}

	}

}
