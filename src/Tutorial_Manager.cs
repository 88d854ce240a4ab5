/*
 * Tracks how far the player is through the tutorial as an integer stored in PlayerPrefs under
 * tutorialPlayerPrefName, mirrored into currentTutorialProgress. ProgressTutorial adds one to the
 * stored value and re-reads it, and the F1, F2 and F3 keys set it to 0, 1 or 2.
 */
using UnityEngine;

public class Tutorial_Manager : MonoBehaviour {
	public enum tutorialProgress{
		startingGame,
		firstPurchase,
		menuOverview,
		primaryIntroduction,
		finished
	}
	
	public string tutorialPlayerPrefName;

	public tutorialProgress currentTutorialProgress;

	void Awake(){
		Debug.Log ("Press F1 to set tutorial from start.\nPress F2 to set tutorial from first gun purchase.");
		Debug.Log ("Press F3 to set tutorial progress to primary unlock,");
		GetCurrentTutorialProgress ();
		// A won tutorial mission moves the tutorial on to the first gun purchase.
		if (currentTutorialProgress == tutorialProgress.startingGame && PlayerPrefs.GetInt ("tut_done") == 1) {
			ProgressTutorial ();
		}
	}
	public void ProgressTutorial(){
		Debug.Log ("Tutorial Progressed !");
		// A missing key reads as 0, so the first call stores 1.
		int cur = PlayerPrefs.GetInt (tutorialPlayerPrefName);
		PlayerPrefs.SetInt (tutorialPlayerPrefName, cur + 1);
		GetCurrentTutorialProgress ();
	}

	void GetCurrentTutorialProgress(){
		int prog = PlayerPrefs.GetInt (tutorialPlayerPrefName);
		// Stored values 0 to 3 map to a stage in order, with 2 going to primaryIntroduction; any
		// other value leaves the field as it was.
		if (prog == 0) {
			currentTutorialProgress = tutorialProgress.startingGame;
		} else if (prog == 1) {
			currentTutorialProgress = tutorialProgress.firstPurchase;
		} else if (prog == 2) {
			currentTutorialProgress = tutorialProgress.primaryIntroduction;
		} else if (prog == 3) {
			currentTutorialProgress = tutorialProgress.finished;
		}

	}
	void Update(){
		if (Input.GetKeyDown (KeyCode.F2)) {
			Debug.Log ("Tutorial Setted to first gun purchase !");
			PlayerPrefs.SetInt (tutorialPlayerPrefName, 1);
			GetCurrentTutorialProgress ();
		}
		if (Input.GetKeyDown (KeyCode.F1)) {
			Debug.Log ("Tutorial Setted to the beginning!");
			PlayerPrefs.SetInt (tutorialPlayerPrefName, 0);
			GetCurrentTutorialProgress ();
		}
		if (Input.GetKeyDown (KeyCode.F3)) {
			Debug.Log ("Tutorial Setted to the primary unlock!");
			PlayerPrefs.SetInt (tutorialPlayerPrefName, 2);
			GetCurrentTutorialProgress ();
		}
	}
}
