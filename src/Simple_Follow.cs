/*
 * In LateUpdate, moves this object toward a point offset from a followed bullet and points the
 * observer at that bullet. While staring, following stops and Update points the observer at
 * another transform plus staringOffset instead. ResetObserver restores the observer's starting
 * local pose, and the FOV methods need a Camera on the observer.
 */
using UnityEngine;

public class Simple_Follow : MonoBehaviour {

	public Transform player;
	public Transform target;
	public Transform observer; 
	public bool moveObserver;
	private Vector3 observerInitPos;
	private Vector3 observerInitRot;
	private bulletScript theBS;
	private float lerpVelocity;

	[SerializeField]
	private bool startFollow;
	private bool staring;
	private Transform staringTarget;
	public Vector3 staringOffset;


	[Header ("Camera Transitions")]
	public Vector3 primaryAngle;
	[Header ("Camera Transitions")]
	public Vector3 secondaryAngle;
	[Header ("Camera Transitions")]
	public Vector3 tertiaryAngle;
	[HideInInspector]
	public Vector3 currentAngle;

	// Use this for initialization
	void Start () {
	if (target != null) {
			// A target set in the Inspector must carry a bulletScript, as must any target passed
			// to StartFollowing.
			theBS = target.GetComponent<bulletScript> ();
			lerpVelocity = theBS.muzzleVelocity;
		}	
		observerInitPos = observer.localPosition;
		observerInitRot = observer.localEulerAngles;
	}

	public void StartFollowing (Transform theTarget)
	{
		target = theTarget;
		theBS = target.GetComponent<bulletScript> ();
		lerpVelocity = theBS.muzzleVelocity;
		startFollow = true;
	}

	public void StopFollowing ()
	{
		startFollow = false;
	}

	void Update () {
		if (staring) {
			if (staringTarget != null) {
				observer.LookAt (staringTarget.position + staringOffset);
			}
		}
	}

	void LateUpdate ()
	{
		if (startFollow && !staring) {
			// The offset is currentAngle.z along the target's forward, plus x and y along world
			// right and up; the factor of 10 times deltaTime closes about a sixth of the gap per
			// frame at 60 fps.
			transform.position = Vector3.Lerp (transform.position, target.position + (target.forward * currentAngle.z + Vector3.up * currentAngle.y + Vector3.right * currentAngle.x), Time.deltaTime * 10);
			observer.LookAt (target);

		}
	}

	public void StareAtTarget (Transform t)
	{
		Debug.Log ("Follower cam now staring at: " + t.name);
		staringTarget = t;
		staring = true;
	}

	public void StopStaring ()
	{
		staring = false;
	}

	public void ResetObserver()
	{
		observer.localPosition = observerInitPos;
		observer.localEulerAngles = observerInitRot;
	}


	public void UpdateFOV ( float fov )
	{
		observer.GetComponent<Camera> ().fieldOfView = fov;
	}

	public float GetFOV ()
	{
		return observer.GetComponent<Camera> ().fieldOfView;
	}
}
