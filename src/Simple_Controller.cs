/*
 * Drives a Rigidbody with the standard axes. Vertical moves it along its forward direction at up
 * to 10 units per second, and horizontal turns it about y at up to 60 degrees per second. A full
 * axis over a 0.02 s frame moves 0.2 units or turns 1.2 degrees.
 */
using UnityEngine;

public class Simple_Controller : MonoBehaviour {

    Rigidbody thisRB;

	// Use this for initialization
	void Start () {
        thisRB = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetAxis("Vertical") != 0f) {
            thisRB.MovePosition(transform.position + (transform.forward * Input.GetAxis("Vertical") * Time.deltaTime * 10f));
        }

        if (Input.GetAxis("Horizontal") != 0f)
        {
            transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, Input.GetAxis("Horizontal") * 60f * Time.deltaTime, 0);
        }
    }
}
