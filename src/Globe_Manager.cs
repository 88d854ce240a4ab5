/*
 * Turns a globe slightly with mouse movement while the pointer hovers over it, and otherwise eases
 * it back toward a resting orientation held in temp. ApplyCountry replaces that resting
 * orientation with a listed country's stored angles and moves a selection marker onto that
 * country's button, so the globe swings to face the chosen country once the pointer leaves it. A
 * cloud layer trails the globe's angles with a slowly growing extra turn about y.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Globe_Manager : MonoBehaviour {
	public Transform theGlobe;
	public Transform theGlobeClouds;
	public List<globeCountries> countries;

	public GameObject pointer;
	/// <summary>
	/// Resting Euler angles the globe eases back to; it starts as the globe's own angles and is
	/// replaced by ApplyCountry.
	/// </summary>
	private Vector3 temp;

	private float cloudMovement;
	public Image selectionImage;
	[System.Serializable]
	public class globeCountries
	{
		public string name;
		public Vector3 pos;
		public Button countryButton;
	}

	private Vector2 startMPos;
	private Vector2 endMPos;

	public bool countrySelected;
	// Use this for initialization
	void Start () {
		cloudMovement = 0;
		temp = theGlobe.localEulerAngles;
		selectionImage.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		Ray mousePointer = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit theHit;
		if (Physics.Raycast (mousePointer, out theHit)) {

			if (theHit.transform == theGlobe) {
				endMPos = Input.mousePosition;
				// Mouse movement since last frame; with a factor of 1 times deltaTime, moving 10
				// pixels right at 60 fps turns the globe about 0.17 degrees about y.
				Vector2 newDiff = new Vector2 (endMPos.x - startMPos.x ,endMPos.y - startMPos.y);
				theGlobe.transform.localEulerAngles = new Vector3 (
					Mathf.LerpAngle (theGlobe.localEulerAngles.x, theGlobe.localEulerAngles.x - newDiff.y, Time.deltaTime * 1f),
					Mathf.LerpAngle (theGlobe.localEulerAngles.y, theGlobe.localEulerAngles.y - newDiff.x, Time.deltaTime * 1f),
					theGlobe.localEulerAngles.z);
				
		
				startMPos = Input.mousePosition;
				} else {
				// Hovering another collider clears the stored mouse positions and eases back at
				// five times deltaTime per frame.
				startMPos = Vector2.zero;
				endMPos = Vector2.zero;
				theGlobe.transform.localEulerAngles = new Vector3 (
					Mathf.LerpAngle (theGlobe.localEulerAngles.x, temp.x, Time.deltaTime * 5f),
					Mathf.LerpAngle (theGlobe.localEulerAngles.y, temp.y, Time.deltaTime * 5f),
					Mathf.LerpAngle (theGlobe.localEulerAngles.z, temp.z, Time.deltaTime * 5f));
			}
		} else {
			theGlobe.transform.localEulerAngles = new Vector3 (
				Mathf.LerpAngle (theGlobe.localEulerAngles.x, temp.x, Time.deltaTime * 5f),
				Mathf.LerpAngle (theGlobe.localEulerAngles.y, temp.y, Time.deltaTime * 5f),
				Mathf.LerpAngle (theGlobe.localEulerAngles.z, temp.z, Time.deltaTime * 5f));
		}

		// Extra cloud turn of 0.55 degrees per second, wrapped to 0 past 360, after roughly 11
		// minutes.
		cloudMovement += Time.deltaTime * 0.55f;
		if (cloudMovement > 360f) {
			cloudMovement = 0f;
		}
		theGlobeClouds.localEulerAngles = new Vector3 (
			Mathf.LerpAngle (theGlobeClouds.localEulerAngles.x, theGlobe.localEulerAngles.x, Time.deltaTime * 5f),
			Mathf.LerpAngle (theGlobeClouds.localEulerAngles.y, theGlobe.localEulerAngles.y + cloudMovement, Time.deltaTime * 5f),
			Mathf.LerpAngle (theGlobeClouds.localEulerAngles.z, theGlobe.localEulerAngles.z, Time.deltaTime * 5f));

	
	}

	public void ApplyCountry ( string s )
	{
		Debug.Log ("Applied Country : " + s);
		selectionImage.gameObject.SetActive (true);
		countrySelected = true;
		// Every entry is checked, so with duplicate names the last match wins; with no match the
		// marker still shows but temp is unchanged.
		foreach (globeCountries t in countries) {
			if (s == t.name) {
				temp = t.pos;
				selectionImage.transform.position = t.countryButton.transform.position;
			}
		}
	}
}
