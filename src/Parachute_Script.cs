/*
 * Each physics step pushes the body upward by continousForce and toward the current path point by
 * glideSpeed, both as accelerations. It also turns the parent to face away from that point. Within
 * 0.6 units the next point becomes the target, and the index stops at the last one.
 */
using UnityEngine;

public class Parachute_Script : MonoBehaviour {
    public float continousForce;
    Rigidbody thisRB;
    public Transform[] path;
    public int pathIndex;
    public float glideSpeed = 10;
    // Start is called before the first frame update
    void Start () {
        pathIndex = 0;
        thisRB = GetComponent<Rigidbody> ();

    }

    void FixedUpdate () {
        thisRB.AddForce (new Vector3 (0, continousForce, 0), ForceMode.Acceleration);
        Transform curPoint = path[pathIndex];
        if (Vector3.Distance (transform.position, curPoint.position) > 0.6f) {
            Vector3 dir = (curPoint.position - transform.position).normalized;
            Debug.DrawRay (transform.position, dir * 100, Color.red);
            thisRB.AddForce (dir * glideSpeed, ForceMode.Acceleration);

            Vector3 lookDir = (transform.position - curPoint.position).normalized;
            Quaternion lookRot = Quaternion.LookRotation (lookDir);

            transform.parent.rotation = Quaternion.Slerp (transform.rotation, lookRot, Time.deltaTime * 2);
        } else if (pathIndex < path.Length - 1) {
            pathIndex++;
        }
    }
}
