/*
 * Refills energy over real time up to a cap of 10, one unit per energyFillingTimeSeconds, and
 * shows the countdown in every energyTimerText. Start credits the time that passed since the start
 * time saved under ENERGY_START. Update starts a new interval when energy drops below 10 and
 * refreshes the countdown. IncreaseEnergy adds one unit at the end of each interval and saves a
 * fresh start time. The energy count itself lives in Resource_Manager; this class keeps a local
 * copy that Update reads back each frame.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class Time_Based_Filling_Manager : MonoBehaviour {
	public float energyFillingTimeSeconds;
	public bool energyFilling;
	private float tempEnergyTimer;
	public float totalSecondsPassed;
	private DateTime energyFillingStartTime;

	public Text[] energyTimerText;

	private int energy;

	private Resource_Manager theRM;

	private bool increasedOnce;
	// Use this for initialization
	void Start () {
		theRM = Resource_Manager._instance;
		energy = theRM.energy;
		if (energy < 10) {
			energyFilling = true;
			string savedDate = PlayerPrefs.GetString ("ENERGY_START");
			if (savedDate != string.Empty) {
				energyFillingStartTime = Convert.ToDateTime (savedDate);
				Debug.Log ("Found an older start time!: " + energyFillingStartTime);
			} else {
				// With no saved time, MinValue makes the elapsed time huge, so the check below
				// fills energy to 10.
				energyFillingStartTime = DateTime.MinValue;
				Debug.Log ("No Older start time found: " + energyFillingStartTime);
			}
			DateTime currentDate = System.DateTime.Now;
			Debug.Log ("Subtracting older time from : " + currentDate);
			TimeSpan difference = currentDate.Subtract (energyFillingStartTime);

			totalSecondsPassed = (float)difference.TotalSeconds;
			Debug.Log ("Seconds passed since then " + totalSecondsPassed);
			// More than ten full intervals refill completely; for example, with 300-second
			// intervals, anything over 3000 seconds.
			if (totalSecondsPassed > energyFillingTimeSeconds * 10) {
				Debug.Log ("Completed FIlling Energy !");
				totalSecondsPassed = energyFillingTimeSeconds * 10;
				theRM.UpdateEnergy (10);
			} else {
				bool changedEnergy = false;
				// Otherwise whole intervals are credited one by one: energy 4 with 700 s passed
				// and 300 s intervals becomes 6, with 100 s left over.
				while (energy < 10 && totalSecondsPassed > energyFillingTimeSeconds) {
					totalSecondsPassed -= energyFillingTimeSeconds;
					energy++;
					changedEnergy = true;
					energyFillingStartTime = DateTime.Now;
					Debug.Log ("Since " + energyFillingTimeSeconds + " has passed , increasing one energy!");
				}
				theRM.UpdateEnergy (energy);
				if (changedEnergy) {
					energyFillingStartTime = DateTime.Now;
					Debug.Log ("Starting energy Filling at : " + energyFillingStartTime);
					PlayerPrefs.SetString ("ENERGY_START", energyFillingStartTime.ToString ());
				}
			}
		} else {
			Debug.Log ("Energy was already full in last session!");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// F5 takes one energy away, which starts a fill interval on the next check.
		if (Input.GetKeyDown (KeyCode.F5)) {
			Debug.Log ("Reducing Energy !");
			theRM.UpdateEnergy (energy - 1);
		}
		energy = theRM.energy;
		if (energy < 10) {
			foreach (Text eT in energyTimerText) {
				eT.gameObject.SetActive(true);
			}
			// energyFilling guards the start so that a running interval is not restarted every
			// frame.
			if (!energyFilling) {
				StartEnergyFilling ();
			} else {
				UpdateEnergyTimerText ();
			}
		} else {
			energyFilling = false;
			foreach (Text eT in energyTimerText) {
				eT.gameObject.SetActive(false);
			}
		}

	}

	void StartEnergyFilling(){
		energyFilling = true;
		energyFillingStartTime = DateTime.Now;
		Debug.Log ("Starting energy Filling at : " + energyFillingStartTime);
		PlayerPrefs.SetString ("ENERGY_START", energyFillingStartTime.ToString ());
	}

	void UpdateEnergyTimerText(){
		
		DateTime currentDate = System.DateTime.Now;
		TimeSpan difference = currentDate.Subtract (energyFillingStartTime);
		// The countdown shows the time left of the interval.
		int remaining = (int)(energyFillingTimeSeconds - difference.TotalSeconds);
		// For example, 125 seconds left shows 02m : 05s; past the deadline, both parts clamp to 0.
		int minutes = remaining / 60;
		int seconds = remaining % 60;
		if (seconds <= 0) {
			seconds = 0;
		}
		if (minutes <= 0) {
			minutes = 0;
		}

		string timerMins;
		string timerSeconds;

		if (energyFillingTimeSeconds > 60) {
			if (minutes < 10) {
				timerMins = "0" + minutes.ToString () + "m";
			} else {
				timerMins = minutes.ToString () + "m";
			}
			if (seconds < 10) {
				timerSeconds = "0" + seconds.ToString () + "s";
			} else {
				timerSeconds = seconds.ToString () + "s";
			} 
			// Once one second or less is shown, IncreaseEnergyAfter is queued; increasedOnce
			// blocks repeats until IncreaseEnergy clears it.
			if (minutes == 0 && seconds <= 1 && !increasedOnce) {
				StartCoroutine (IncreaseEnergyAfter (1f));
				increasedOnce = true;
			}
		} else {
			timerMins = "00m";
			timerSeconds = seconds.ToString () + "s"; 
			if (seconds <= 1 && !increasedOnce) {
				StartCoroutine (IncreaseEnergyAfter (1f));
				increasedOnce = true;
			}

		}

		




		foreach (Text eT in energyTimerText) {
			eT.text = timerMins + " : " + timerSeconds;
		}

	}

	void OnApplicationQuit(){
		
	}

	IEnumerator IncreaseEnergyAfter(float f){
		yield return new WaitForSeconds (f);
		IncreaseEnergy (); 
	}

	void IncreaseEnergy(){
		theRM.IncreaseEnergy (1);
		energy = theRM.energy;
		Debug.Log ("Updating energy to : " + energy);
		// Each added unit starts a new interval and saves it, so a restart resumes from this
		// point.
		energyFillingStartTime = DateTime.Now;
		PlayerPrefs.SetString ("ENERGY_START", energyFillingStartTime.ToString ());
		if (energy >= 10) {
			energy = 10;
			energyFilling = false;
			energyFillingStartTime = DateTime.Now;
			Debug.Log ("Completing energy Filling at : " + energyFillingStartTime);
			PlayerPrefs.SetString ("ENERGY_START", energyFillingStartTime.ToString ());
		}
		increasedOnce = false;
	}
}
