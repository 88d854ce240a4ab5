/*
 * Plays a level-start camera sweep. A separate cinematics camera moves through the current level's
 * cinematic points at slowed game time, then glides into the third-person camera's pose and hands
 * control back. Start or RestartCinematics set up the sweep and EnableCinematicBehaviour slows
 * time. Update steps through the points and then runs the final approach.
 * DisableCinematicBehaviour restores time, cameras, UI and the player's timer; it is public, so
 * outside callers can also end the sweep early. showingCinematics and endAtPlayer together decide
 * which phase Update runs.
 */
using UnityEngine;

public class Start_Cinematics : MonoBehaviour {
	public Camera cinematicsCamera;
	public Camera thirdPersonCam;
	public Player_UI thePUI;
	private Player_Fire thePF;
	public Transform[] allPoints;
	/// <summary>
	/// Index into allPoints of the point the camera currently holds; it only climbs, and it stops
	/// at the last point.
	/// </summary>
	private int cinePointIndex;
	/// <summary>
	/// Counted down with Time.deltaTime, which the slowed time scale shrinks, so each point is held
	/// longer in real time: at a 0.06 scale, 0.4 lasts about 6.7 real seconds.
	/// </summary>
	public float perPointTime = 0.4f;
	public float timer;
	public bool isEnabled = true;
	private Level_Stats theLS;
	private Transform playerEnd;
	/// <summary>
	/// Set once the last point has been held, and switches Update to the approach phase;
	/// RestartCinematics clears it again.
	/// </summary>
	private bool endAtPlayer;
	public UnityStandardAssets.ImageEffects.ScreenOverlay theSO;

	public bool showingCinematics;

	public GameObject skipButton;

	// Use this for initialization
	void Start () {
		theLS = GetComponent<Level_Stats> ();
		thePF = thePUI.GetComponent<Player_Fire> ();
		// The sweep ends where the third-person camera takes over.
		playerEnd = thirdPersonCam.transform;
		// Holds the player's timer for the whole sweep; DisableCinematicBehaviour releases it,
		// or a level without a sweep.
		thePF.stopTimer = true;
		if (!isEnabled) {
			DisableCinematicBehaviour();
		}
		else{

			theSO = cinematicsCamera.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay> ();
			theSO.intensity = 1.2f;

			skipButton.SetActive(true);
			// Must run before the length check, since the points come from the current level and
			// replace whatever allPoints held before.
			GetCinematicVariables ();
			if (allPoints.Length > 0) {
				thePF.playerMesh.SetActive(true);
				thirdPersonCam.gameObject.SetActive (false);
				cinematicsCamera.gameObject.SetActive (true);
				showingCinematics=true;
				cinePointIndex = 0;
				timer = perPointTime;
				EnableCinematicBehaviour ();
				foreach (GameObject g in thePUI.allOtherUI) {
					g.SetActive (false);
				}
				cinematicsCamera.transform.position = allPoints[cinePointIndex].position;
				cinematicsCamera.transform.localEulerAngles = allPoints[cinePointIndex].eulerAngles;
			}
			else{
				thirdPersonCam.gameObject.SetActive (true);
				cinematicsCamera.gameObject.SetActive (false);
				// With no sweep to show, the mission timer runs at once and there is nothing to skip.
				thePF.stopTimer = false;
				skipButton.SetActive (false);
			}
		}
	}

	public void GetCinematicVariables(){
		allPoints = theLS.GetCurrentLevel().cinematicPoints;

	}

	void EnableCinematicBehaviour(){
		// Slows the game to 6% speed for the sweep, and Game_Time_Manager is given the same value.
		Time.timeScale = 0.06f;
		Game_Time_Manager._instance.fakeTimeScale = 0.06f;
	}
	public void DisableCinematicBehaviour(){
		Debug.Log ("Desabling Cinematic Behaviour");
		// Both the fake scale and Time.timeScale go back to normal speed.
		Time.timeScale = 1f;
		Game_Time_Manager._instance.fakeTimeScale = 1f;
		thePF.stopTimer = false;
		cinematicsCamera.gameObject.SetActive (false);
		thirdPersonCam.gameObject.SetActive (true);
		thePF.playerMesh.SetActive (false);
		foreach (GameObject g in thePUI.allOtherUI) {
			g.SetActive (true);
		}

		showingCinematics = false;
		if (skipButton != null) {
			skipButton.SetActive (false);
		}
	}

	void Update(){
		if (showingCinematics) {
			if (!endAtPlayer) {
				cinematicsCamera.transform.position = allPoints [cinePointIndex].position;
				cinematicsCamera.transform.localEulerAngles = allPoints [cinePointIndex].eulerAngles;
				// Each point is held until the timer runs out; the timer is then reset and the
				// next point taken, or, after the last point, the approach phase begins.
				if (timer > 0) {
					timer -= Time.deltaTime;
				} else if (timer <= 0) {
					timer = perPointTime;
					if (cinePointIndex < allPoints.Length - 1) {
						cinePointIndex++;
					} else {
						endAtPlayer = true;
					}
				}
			} else {
				// t is the distance left to the third-person camera: beyond 5 units the field of
				// view widens toward 120, and inside 5 it narrows back to 60 while the screen
				// overlay fades out.
				float t = Vector3.Distance (cinematicsCamera.transform.position, playerEnd.position);
				if (t > 5f) {
					cinematicsCamera.fieldOfView = Mathf.MoveTowards (cinematicsCamera.fieldOfView, 120f, Time.deltaTime * 200f);
				} else {
					cinematicsCamera.fieldOfView = Mathf.MoveTowards (cinematicsCamera.fieldOfView, 60f, Time.deltaTime * 200f);
					theSO.intensity = Mathf.MoveTowards (theSO.intensity, 0f, Time.deltaTime * 10f);
				}
				if (t > 0.2f) {
					// Lerp by deltaTime*30 closes a share of the gap each frame, so the camera
					// slows as it nears; at a 0.06 scale and a 0.016 s frame, deltaTime is about
					// 0.001 and each frame covers about 3% of the gap.
					cinematicsCamera.transform.position = Vector3.Lerp (cinematicsCamera.transform.position, playerEnd.position, Time.deltaTime * 30f);
					cinematicsCamera.transform.eulerAngles = new Vector3 (
                    Mathf.LerpAngle (cinematicsCamera.transform.localEulerAngles.x, playerEnd.eulerAngles.x, Time.deltaTime * 30f),
                    Mathf.LerpAngle (cinematicsCamera.transform.localEulerAngles.y, playerEnd.eulerAngles.y, Time.deltaTime * 30f),
                    Mathf.LerpAngle (cinematicsCamera.transform.localEulerAngles.z, playerEnd.eulerAngles.z, Time.deltaTime * 30f));
				} else if (endAtPlayer) {
					// Within 0.2 units the sweep ends and normal play resumes.
					DisableCinematicBehaviour ();
				}
			}
		}
	}

	/// <summary>
	/// Replays the sweep for the current level, reloading its points and resetting the index, timer
	/// and phase; it does nothing while isEnabled is false.
	/// </summary>
	public void RestartCinematics(){
		if (isEnabled) {
			theSO.intensity = 1.2f;
			thirdPersonCam.gameObject.SetActive (false);
			cinematicsCamera.gameObject.SetActive (true);
			GetCinematicVariables ();

			// A level with no points just hands the view back to the third-person camera and frees
			// the player's timer.
			if (allPoints.Length <= 0) {
				thirdPersonCam.gameObject.SetActive (true);
				cinematicsCamera.gameObject.SetActive (false);
				thePF.stopTimer = false;
			} else {
				thePF.playerMesh.SetActive (true);
				
				skipButton.SetActive (true);
				cinePointIndex = 0;
				if (allPoints.Length > 0) {
					cinematicsCamera.transform.position = allPoints [cinePointIndex].position;
					cinematicsCamera.transform.localEulerAngles = allPoints [cinePointIndex].eulerAngles;
				}
				endAtPlayer = false;
				showingCinematics = true;
				EnableCinematicBehaviour ();
				timer = perPointTime;
				foreach (GameObject g in thePUI.allOtherUI) {
					g.SetActive (false);
				}
			}
		}
	}
}
