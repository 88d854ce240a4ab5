/*
 * Drives a looping camera fly-through: the camera moves toward each of lerpPoints in turn and
 * waits 1.5 seconds on arrival, then moves on, wrapping back to the first point after the last. A
 * black mask animation is applied as the camera gets close and removed about a second after a new
 * target is chosen. A bullet object spins and drifts forward the whole time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Startup_Effect : MonoBehaviour {
	public Transform theCamera;
	public Transform[] lerpPoints;
	private int pointIndex;
	public float lerpSpeed = 10f;
	public float rotationSpeed = 20f;


	//Black Mask
	public Image BlackMask;
	private Animator bmAnime;

	/// <summary>
	/// Counts down once a new target is set; IncreaseIndex resets it to 1 second, which delays the
	/// mask removal by that long.
	/// </summary>
	private float tempTimer = 1f;

	private Transform curDes;
	private Transform tempDes;

	private Vector3 lastPos;
	private Vector3 lastRot;

	/// <summary>
	/// Keeps the arrival check from starting IncreaseIndex again on every frame while the
	/// 1.5-second wait runs.
	/// </summary>
	private bool calledOnce;



	public GameObject bulletObj;

	// Use this for initialization
	void Start () {
		lastPos = theCamera.position;
		lastRot = theCamera.eulerAngles;
		bmAnime = BlackMask.GetComponent<Animator> ();
		curDes = lerpPoints[pointIndex];
		tempDes = curDes;
	}
	
	// Update is called once per frame
	void Update () {


		curDes = lerpPoints [pointIndex];
		bulletObj.transform.Rotate (new Vector3(0f,0f,1f));
		bulletObj.transform.position += bulletObj.transform.forward * 0.02f * Time.deltaTime;

		if (tempDes != curDes) {
			tempTimer -= Time.deltaTime;
			if (tempTimer <= 0) {
				bmAnime.Play ("Black_Mask_Remove");
				tempDes = curDes;
				tempTimer = 0f;

			}
		}

		theCamera.position = Vector3.MoveTowards (theCamera.position, curDes.position, Time.deltaTime * lerpSpeed);
		theCamera.eulerAngles = new Vector3 (
				Mathf.LerpAngle(theCamera.eulerAngles.x, 
				        curDes.eulerAngles.x,
				        Time.deltaTime*rotationSpeed),
				        Mathf.LerpAngle (theCamera.eulerAngles.y, 
				            curDes.eulerAngles.y, 
				            Time.deltaTime * rotationSpeed),
				            Mathf.LerpAngle (theCamera.eulerAngles.z, 
				            curDes.eulerAngles.z, 
				            Time.deltaTime * rotationSpeed));

		if (Vector3.Distance (theCamera.position, curDes.position) < 0.1f && !calledOnce) {
			StartCoroutine (IncreaseIndex (1.5f));
			calledOnce = true;
		}

		if (Vector3.Distance (theCamera.position, curDes.position) < 0.15f) {
			bmAnime.Play ("Black_Mask_Apply");
		}
	}

	IEnumerator IncreaseIndex (float f) {
		yield return new WaitForSeconds (f);
		lastPos = theCamera.position;
		lastRot = theCamera.eulerAngles;
		if (pointIndex < lerpPoints.Length - 1) {
			pointIndex++;
		} else {
			pointIndex = 0;
		}
		tempTimer = 1f;
		calledOnce = false;
	}
}
