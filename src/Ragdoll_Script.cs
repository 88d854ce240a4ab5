/*
 * Switches a character between an animated state and a physics-driven state. Enabling makes the
 * child parts non-kinematic with solid colliders and turns the Animator off. ResetCharacter
 * restores the starting pose, restarts "Walk" and turns the ragdoll off again. The force helpers
 * enable the ragdoll before pushing a part.
 */
using UnityEngine;

public class Ragdoll_Script : MonoBehaviour {

	public Rigidbody[] allParts;
	private Rigidbody thisRB;

	private Animator thisAnime;

	private Ray mtsRay;
	public LayerMask rayLayer;

	private Vector3 initPos;
	private Vector3 initRot;

	public bool ragdollEnabled;
	float tempTimer;
	public bool autoRagdollOff = false;
	public float ragdollDisableTime = 1f;

	void Awake()
	{
		// This includes the object's own Rigidbody, so the loops skip it and set it through
		// thisRB; every other part needs a Collider.
		allParts = GetComponentsInChildren<Rigidbody>();
		thisRB = GetComponent<Rigidbody>();
		thisAnime = GetComponent<Animator> ();

		DisableRagdoll ();
	}


	// Use this for initialization
	void Start () {

		// Start runs after Awake's DisableRagdoll, so this is the pose ResetCharacter restores.
		initPos = transform.position;
		initRot = transform.localEulerAngles;

		if (autoRagdollOff) {
			tempTimer = ragdollDisableTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.P)) {
			EnableRagdoll ();
		}


	}

	public void ApplyForce ( Rigidbody r , Vector3 dir){

		EnableRagdoll ();


		// An impulse of 40 per unit of dir; for example, dir (0,0,1) gives (0,0,40).
		Vector3 temp = dir * 40;
		r.AddForce (temp, ForceMode.Impulse);
	}

	public void EnableRagdoll()
	{

		thisRB.freezeRotation = false;

		ragdollEnabled = true;


		foreach (Rigidbody r in allParts) {

			if (r.gameObject != this.gameObject) {
				r.isKinematic = false;
				r.GetComponent<Collider> ().isTrigger = false;
			}

		}

		thisRB.freezeRotation = false;
		thisRB.isKinematic = false;
		thisAnime.enabled = false;
	}

	public void DisableRagdoll()
	{
		ragdollEnabled = false;

		foreach (Rigidbody r in allParts) {

			if (r.gameObject != this.gameObject) {
				r.isKinematic = true;
				r.GetComponent<Collider> ().isTrigger = true;
			}

		}

		thisRB.freezeRotation = true;
		thisRB.isKinematic = true;
	}

	public void ResetCharacter()
	{
		transform.position = initPos;
		transform.localEulerAngles = initRot;
		thisAnime.enabled = true;
		thisAnime.Play ("Walk");
		DisableRagdoll ();
	}



	public void ApplyContinousForce ( Rigidbody r , Vector3 dir){

		EnableRagdoll ();

		// ForceMode.Force acts for one physics step per call, so the push lasts only while this is
		// called repeatedly.
		Vector3 force = 50f * dir;
		r.AddForce (force, ForceMode.Force);
	}


	public void ApplyNewTagToAllParts ( string newTag )
	{
		foreach (Rigidbody r in allParts) {
			r.tag = newTag;
		}
	}
}
