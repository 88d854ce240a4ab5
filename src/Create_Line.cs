/*
 * Each frame, sets the attached LineRenderer's first two points to this object's position and the
 * target's position.
 */
using UnityEngine;

public class Create_Line : MonoBehaviour {

	public Transform target;

	private LineRenderer thisLR;

	void Start(){
		thisLR = GetComponent<LineRenderer> ();
	}

	void Update () {
		thisLR.SetPosition (0 , transform.position);
		thisLR.SetPosition (1 , target.position);
	}
}
