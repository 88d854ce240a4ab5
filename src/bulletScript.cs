/*
 * Moves a bullet and resolves what it hits. An untagged shot travels along muzzleDirection, spins
 * its model and faces lookAtPoint. On its first hit it kills an Enemy_AI on the hit object or on
 * its nearest ancestor with one, or destroys a Drone, then calls CompleteSpecialShotAfter on
 * Player_Fire. A tagged shot flies along its forward and, on touching any Enemy or Boss_Enemy,
 * places blood at the raycast point ahead and kills taggedTarget. calledOnce limits handling to
 * one hit and is re-armed 0.1 s after taggedTarget changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bulletScript : MonoBehaviour {

	public Vector3 muzzleDirection;
	public Vector3 lookAtPoint;

	public float muzzleVelocity = 100f;
	public Player_Fire thePF;

	public bool taggedShot;
	public Transform taggedTarget;
	public Transform tempTT;

	public GameObject bulletParticles;
	public Transform bulletObj;

	private bool calledOnce;

	// Update is called once per frame
	void Update () {

		if (!taggedShot) {
			// Speed is a tenth of muzzleVelocity: at 100 the bullet moves 10 units per second and
			// the model spins 1000 degrees per second about z.
			transform.position += muzzleDirection * muzzleVelocity * 0.1f * Time.deltaTime;
			bulletObj.localEulerAngles += new Vector3 (0f, 0f, -muzzleVelocity * Time.deltaTime * 10f);

			transform.LookAt (lookAtPoint);
		} else {

			transform.position += transform.forward * (muzzleVelocity * 0.1f * Time.deltaTime);
			// tempTT holds the last target seen, so each change logs once and starts one re-arm
			// coroutine.
			if (tempTT != taggedTarget) {
				tempTT = taggedTarget;
				Debug.Log ("Bullet's target changed to: " + taggedTarget.name);
				StartCoroutine (CallAfter (0.1f));
			}


		}
	
	}

	void OnTriggerEnter(Collider col)
	{
		if (!taggedShot) {
		if (!calledOnce) {
				 
				Debug.Log ("Bullet Collided with " + col.name);
				if (col.tag == "Enemy" || col.tag == "Boss_Enemy") {
					if (col.GetComponent<Enemy_AI>() != null) {
						col.GetComponent<Enemy_AI> ().KillEnemy();
					} else {
						Debug.Log ("Bullet did'nt collided with any object that had Enemy AI , so finding parent with AI");
						FindParentWithAI (col.gameObject).GetComponent<Enemy_AI> ().KillEnemy ();
					}
				} else if (col.tag == "Drone") {
						col.GetComponent<Drone_Script> ().DestroyDrone ();
				}
						
				thePF.CompleteSpecialShotAfter ();
				calledOnce = true; 
					}

		} else {
			if (col.tag == "Enemy" || col.tag == "Boss_Enemy") {
				if (!calledOnce) {
					Debug.Log (col.name);
					RaycastHit t;
					if (Physics.Raycast (transform.position, transform.forward, out t)) {
						thePF.ApplyBlood (t.point);
					}

					// The enemy killed is taggedTarget, which need not be the collider touched.
					taggedTarget.GetComponent<Enemy_AI> ().TaggedBlowInstantDeath (transform.forward);
					calledOnce = true;
				}
			}
		}
	}

	void OnCollisionEnter (Collision c)
	{
		// Repeats the OnTriggerEnter handling for contacts with non-trigger colliders.
		Collider col = c.collider;

		Debug.Log ("Bullet Collided with : " + col.GetComponent<Collider>().name);
		if (!taggedShot) {
			if (!calledOnce) {

				Debug.Log ("Bullet Collided with " + col.name);
				if (col.tag == "Enemy" || col.tag == "Boss_Enemy") {
					if (col.GetComponent<Enemy_AI>() != null) {
						col.GetComponent<Enemy_AI> ().KillEnemy();
					} else {
						Debug.Log ("Bullet did'nt collided with any object that had Enemy AI , so finding parent with AI");
						FindParentWithAI (col.gameObject).GetComponent<Enemy_AI> ().KillEnemy ();
					}
				} else if (col.tag == "Drone") {
					col.GetComponent<Drone_Script> ().DestroyDrone ();
				}

				thePF.CompleteSpecialShotAfter ();
				calledOnce = true; 
			}

		} else {
			if (col.tag == "Enemy" || col.tag == "Boss_Enemy") {
				if (!calledOnce) {
					Debug.Log (col.name);
					RaycastHit t;
					if (Physics.Raycast (transform.position, transform.forward, out t)) {
						thePF.ApplyBlood (t.point);
					}

					taggedTarget.GetComponent<Enemy_AI> ().TaggedBlowInstantDeath (transform.forward);
					calledOnce = true;
				}
			}
		}
	}

	public void FreezeBullet ()
	{
		// Zero speed halts movement in both modes, and zero scale with hidden particles makes the
		// bullet invisible.
		muzzleVelocity = 0f;
		transform.localScale = new Vector3 (0f, 0f, 0f);
		bulletParticles.SetActive (false);
	}

	IEnumerator CallAfter (float f)
	{

		yield return new WaitForSeconds (f);
		calledOnce = false;
	}

	public static GameObject FindParentWithAI(GameObject childObject)
	{
		Transform t = childObject.transform;
		// The search starts from the parent, so the object passed in is never checked itself; null
		// is returned when no ancestor has Enemy_AI.
		while (t.parent != null) {
			if (t.parent.GetComponent<Enemy_AI> ()) {
				return t.parent.gameObject;
			}

			t = t.parent.transform;
		}
		return null; 
	}
}
