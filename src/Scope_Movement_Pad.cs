/*
 * Turns drags on a UI pad into per-frame look deltas in xVal and yVal while Player_Scoping reports
 * scoping. It reads the mouse or, on device, the finger whose id is stored in lastTouchID. A drag
 * starts on pointer down or, when the pad is enabled while Non_Scope_Pad has continueTouch set,
 * takes over that pad's ongoing touch. Such a continued drag ends by polling for the mouse release
 * or the finger's Ended phase. A press or click whose drag distance from the start is exactly 0
 * calls Player_Fire.Shoot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Scope_Movement_Pad : MonoBehaviour , IPointerDownHandler , IPointerUpHandler , IPointerClickHandler {


	public Vector2 initTouchPos;
	public Vector2 touchPos;
	public Vector2 startTouchPos;
	public Non_Scope_Pad theNSP;
	public Player_Scoping thePS;
	private Player_Fire thePF;
	private Player_Guns thePG;
	private bool onDevice;
	public float xVal;
	public float yVal;
	public bool dragStarted;

	[HideInInspector]
	public int lastTouchID = -1;
	[HideInInspector]
	public int lastTouch = -1;
	[HideInInspector]
	public float lastDragDistance = 1f;
	[Tooltip ("Applicable only on device")]
	public float maxAllowedDragSpeed = 1f;

	private bool continuedTouchFromBefore;
	public bool willContinueTouch;

	void Start()
	{
		thePF = thePS.GetComponent<Player_Fire> ();
		onDevice = thePS.playingOnDevice;
		willContinueTouch = false;

	}

	void OnEnable()
	{
		
		// Clearing the flag means the handover from the other pad is taken only once.
		if (theNSP.continueTouch) {
			theNSP.continueTouch = false;
			continuedTouchFromBefore = true;
			willContinueTouch = true;
			if (!dragStarted) {
				dragStarted = true;

				if (onDevice) {
					initTouchPos = Input.touches [Input.touchCount - 1].position;
					lastTouchID = theNSP.lastTouchID;
				} else {
					initTouchPos = Input.mousePosition;
				}

				startTouchPos = initTouchPos;
			}

		}

	}


	public void OnPointerDown (PointerEventData ped) {

		if (!dragStarted) {
			dragStarted = true;
			willContinueTouch = true;
			continuedTouchFromBefore = false;

			if (onDevice) {
				if (!continuedTouchFromBefore) {
					initTouchPos = Input.touches [Input.touchCount - 1].position;
					// Only the finger id is kept; Update finds the touch's index from it.
					lastTouchID = Input.touches [Input.touchCount - 1].fingerId;
				}
			} else {
				initTouchPos = Input.mousePosition;
			}
			startTouchPos = initTouchPos;

		} else{
			// When a drag is already running, as with a continued touch, a new press shoots only
			// if the drag has not moved at all.
			Debug.Log (lastDragDistance);
			if (lastDragDistance == 0f) {
				thePF.Shoot ();
			}

		}

		}


	void Update()
	{

		if (!thePS.scoping) {
			if (dragStarted) {
				
				dragStarted = false;
				startTouchPos= Vector2.zero;
			}

		}

		if (dragStarted) {

			if (!onDevice) {
				if (!continuedTouchFromBefore) {
					// Delta from last frame's position, after which that position is updated; for
					// example, moving from (100,200) to (103,198) gives xVal 3 and yVal -2, while
					// lastDragDistance measures from the drag's start.
					touchPos.x = Input.mousePosition.x - initTouchPos.x;
					touchPos.y = Input.mousePosition.y - initTouchPos.y;
					initTouchPos = Input.mousePosition;
					lastDragDistance = Vector2.Distance (Input.mousePosition, startTouchPos); 
					xVal = touchPos.x;
					yVal = touchPos.y;
				} else {
					touchPos.x = Input.mousePosition.x - initTouchPos.x;
					touchPos.y = Input.mousePosition.y - initTouchPos.y;
					initTouchPos = Input.mousePosition;
					lastDragDistance = Vector2.Distance (Input.mousePosition, startTouchPos);
					xVal = touchPos.x;
					yVal = touchPos.y;
				}

			if (continuedTouchFromBefore) {
						// The pointer-up for a continued touch went to the other pad, so the
						// release is polled here.
						if (Input.GetMouseButtonUp (0)) {
							willContinueTouch = false;
							dragStarted = false;
							startTouchPos = Vector2.zero;
						}
				}

			}else { // ON DEVICE

				// Touch indices shift when other fingers lift, so the tracked finger is found again
				// by its id, and the delta is only read while it is down.
				lastTouch = System.Array.FindIndex (Input.touches, t => t.fingerId == lastTouchID);
				if (lastTouch >= 0){

				touchPos.x = Input.touches [lastTouch].position.x - initTouchPos.x;
				touchPos.y = Input.touches [lastTouch].position.y - initTouchPos.y ;
				initTouchPos = Input.touches[lastTouch].position;
				lastDragDistance = Vector2.Distance (Input.touches [lastTouch].position, startTouchPos); 
				xVal = touchPos.x;
				yVal = touchPos.y;

				}

				if (continuedTouchFromBefore) {

					foreach (Touch t in Input.touches) {
						if (t.fingerId == lastTouchID) {
							if (t.phase == TouchPhase.Ended) {
								willContinueTouch = false;
								continuedTouchFromBefore = false;
								dragStarted = false;
								startTouchPos = Vector2.zero;
							}
						}
					}

					}

			}

		} else if (!dragStarted) {
			xVal = 0;
			yVal = 0;
		}

	}
	
	public void OnPointerUp (PointerEventData ped) {

		if (onDevice) {
			// Lifts of other fingers are ignored; with the mouse, any release ends the drag.
			if (lastTouchID == ped.pointerId){
				dragStarted = false;
				startTouchPos = Vector2.zero;
				willContinueTouch = false;
				continuedTouchFromBefore = false;
			}
		} else {
			willContinueTouch = false;
			continuedTouchFromBefore = false;
			dragStarted = false;
			startTouchPos = Vector2.zero;
		}
	}

	public void OnPointerClick( PointerEventData ped )
	{

		// Any movement at all makes the distance non-zero and suppresses the shot, and its
		// starting value of 1 blocks shots before a drag is measured.
		if (lastDragDistance == 0f) {
			thePF.Shoot ();
		}
	}
}
