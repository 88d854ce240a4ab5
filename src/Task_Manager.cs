/*
 * Runs a task list screen: each task tracks progress kept in PlayerPrefs, shows it as done / max,
 * and pays a gold reward once complete. OnEnable reloads every task from PlayerPrefs and selects
 * the first one. SelectTask highlights one button and sets the claim panels, and ClaimReward pays
 * and records the reward. GoForCurrentTask closes the list and opens the menu screen the task
 * points at. The selected index is used for both allTasks and allTaskButtons, so the two arrays
 * must line up position for position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Manager : MonoBehaviour {
	[System.Serializable]
	public class taskClass{
		public transitionTypes transitTo;
		public int missionScreenCustomTab;
		public Text taskText;
		public int taskRewardAmt;
		public string taskString;
		/// <summary>
		/// PlayerPrefs key holding the progress count; ppfName is the key that holds 1 once the
		/// reward has been claimed.
		/// </summary>
		public string taskCounterPPF;
		public string ppfName;
		public int maxLimit;
		public Text progressTxt;
		public bool completedTask;

		public bool collectedReward;
		public Image taskTick;


	}
	public taskClass[] allTasks;

	public int currentlySelectedTaskIndex;

	public RectTransform[] allTaskButtons;

	private Menu_Manager theMM;

	public GameObject tasksUI;
	public Mission_Selection_Manager theMSM;
	public Sprite selectedTaskSprite;
	public Sprite unSelectedTaskSprite;

	public Color selectedSpriteFontColor;
	public Color unSelectedSpriteFontColor;

	public Text mainRewardTxt;
	public GameObject claimUI;
	public GameObject claimedUI;

	void OnEnable(){
		FillTasksData ();
		SelectTask (0);
	}

	// Use this for initialization
	void Start () {
		theMM = GetComponent<Menu_Manager> ();
	}
	

	public void SelectTask(int i){
		// theMM is set in Start, which runs after the first OnEnable, so the first SelectTask call
		// finds it null and plays no sound.
		if (theMM != null) {
			theMM.forwardTap.Play ();
		}

		currentlySelectedTaskIndex = i;
		taskClass cur = allTasks [currentlySelectedTaskIndex];
		foreach (RectTransform r in allTaskButtons) {
			// Every button is reset to the unselected look first, and the selected one is then
			// made 23 units wider; children 1 and 2 of each button must carry Text components.
			r.sizeDelta = new Vector2 (1000, 137);
			r.GetComponent<Image> ().sprite = unSelectedTaskSprite;
			r.transform.GetChild (1).GetComponent<Text> ().color = unSelectedSpriteFontColor;
			r.transform.GetChild (2).GetComponent<Text> ().color = unSelectedSpriteFontColor;
		}
		allTaskButtons [currentlySelectedTaskIndex].sizeDelta = new Vector2 (1023, 137);
		allTaskButtons [currentlySelectedTaskIndex].GetComponent<Image> ().sprite = selectedTaskSprite;
		allTaskButtons [currentlySelectedTaskIndex].transform.GetChild (1).GetComponent<Text> ().color = selectedSpriteFontColor;
		allTaskButtons [currentlySelectedTaskIndex].transform.GetChild (2).GetComponent<Text> ().color = selectedSpriteFontColor;

		// Incomplete tasks hide both claim panels, complete but unclaimed tasks show the claim
		// panel, and claimed tasks show the claimed panel and hide the progress text.
		if (cur.completedTask) {
			if (cur.collectedReward) {
				claimUI.SetActive (false);
				claimedUI.SetActive (true);
				cur.taskTick.gameObject.SetActive (true);
				cur.progressTxt.gameObject.SetActive (false);
			} else {
				claimUI.SetActive (true);
				claimedUI.SetActive (false);
				cur.taskTick.gameObject.SetActive (true);
				cur.progressTxt.gameObject.SetActive (true);
			}
		} else {
			claimUI.SetActive (false);
			claimedUI.SetActive (false);
			cur.taskTick.gameObject.SetActive (false);
			cur.progressTxt.gameObject.SetActive (true);
		}
		mainRewardTxt.text = cur.taskRewardAmt.ToString ();
	}
	public void FillTasksData(){
		foreach (taskClass task in allTasks) {
			task.taskText.text = task.taskString;
			int done = PlayerPrefs.GetInt (task.taskCounterPPF);
			int max = task.maxLimit;
			task.progressTxt.text = done + " / " + max;
			// Progress at or above maxLimit marks the task complete, for example 5 / 5 or 7 / 5.
			if (done >= max) {
				task.completedTask = true;
				task.taskTick.gameObject.SetActive (true);
				task.progressTxt.gameObject.SetActive (true);
			}
			// A stored claim flag sets collectedReward before the completion check below, which
			// clears it again for tasks that are not complete.
			if (PlayerPrefs.GetInt (task.ppfName) == 1) {
				task.collectedReward = true;
				task.taskTick.gameObject.SetActive (true);
				task.progressTxt.gameObject.SetActive (false);
			}
			if (!task.completedTask) {
				task.completedTask = false;
				task.collectedReward = false;
				task.taskTick.gameObject.SetActive (false);
				task.progressTxt.gameObject.SetActive (true);
			}


		}
	}

	public enum transitionTypes{
		missionsScreenDefault,
		missionsScreenCustomTab,
		weaponScreenDefault,
		weaponScreenRifles,
		weaponScreenUpgrade,
		weaponScreenMaintenance,
		weaponScreenSkins
		

	}

	public void GoForCurrentTask(){
		tasksUI.SetActive (false);
		taskClass cur = allTasks [currentlySelectedTaskIndex];
		// Each case opens the mission or weapon screen first and then, where one is given, the tab
		// or sub-view inside it.
		switch (cur.transitTo) {
		case transitionTypes.missionsScreenDefault:
			theMM.ShowMissionsScreen ();
			break;
		case transitionTypes.missionsScreenCustomTab:
			theMM.ShowMissionsScreen ();
			theMSM.ChangeTab (cur.missionScreenCustomTab);
			break;
		case transitionTypes.weaponScreenDefault:
			theMM.OpenWeaponScreen ();
			break;
		case transitionTypes.weaponScreenRifles:
			theMM.OpenWeaponScreen ();
			theMM.theGU.OpenRiflesUI ();
			break;
		case transitionTypes.weaponScreenUpgrade:
			theMM.OpenWeaponScreen ();
			theMM.theGU.OpenUpgradeUI ();
			break;
		case transitionTypes.weaponScreenMaintenance:
			theMM.OpenWeaponScreen ();
			theMM.theGU.OpenMaintenanceUI ();
			break;
		case transitionTypes.weaponScreenSkins:
			theMM.OpenWeaponScreen ();
			theMM.theGU.OpenSkinsUI ();
			break;
		}
	}

	public void ClaimReward(){
		theMM.forwardTap.Play ();
		taskClass cur = allTasks [currentlySelectedTaskIndex];
		cur.collectedReward = true;
		// Saving the flag lets FillTasksData restore the claimed state the next time the screen
		// opens.
		PlayerPrefs.SetInt(cur.ppfName , 1);
		claimUI.SetActive (false);
		claimedUI.SetActive (true);
		Player_Wallet._instance.ModifyGold (cur.taskRewardAmt);
		cur.progressTxt.gameObject.SetActive (false);
		Debug.Log ("Collected Reward for " + cur.taskString);
	}








}
