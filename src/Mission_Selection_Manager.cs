/*
 * Drives a tabbed mission picker. Start reads the saved tab and each tab's mission index from
 * PlayerPrefs, decides from tab 0's progress whether tab 1 is open, then fills the title,
 * description, number and energy texts. ChangeTab, NextMission and PrevMission move the selection
 * and refill the same texts. They also set the lock overlay by comparing the shown index with the
 * stored progress, and call CalculateRecommendedUpgrades, which checks the mission's recommended
 * stats against currentGunData. currentGunData changes only in FetchDetailsFromCurrentGun, so that
 * must run first for a fresh comparison, as CalculateRecommendedUpdatesInstantly does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission_Selection_Manager : MonoBehaviour {
	[Header ("Button Effects")]
	public Button[] allTabs;
	/// <summary>
	/// Indexes both allTabs and allMissionsPossible, so the two lists must be in the same order; it
	/// is saved under the tabPPf key.
	/// </summary>
	public int currentlySelectedTab;
	/// <summary>
	/// PlayerPrefs key that keeps the selected tab between sessions.
	/// </summary>
	public string tabPPf;
	/// <summary>
	/// Target size of the selected tab. Update eases the width toward x each frame and sets the
	/// height to y at once.
	/// </summary>
	public Vector2 selectedDimensions;
	/// <summary>
	/// Taken in Start from tab 0 (size and x) and from every tab (y). Tabs are always placed
	/// relative to these values, so they must be read before any tab moves.
	/// </summary>
	private Vector2 origDimensions;
	/// <summary>
	/// Added to the shared x position for the selected tab only, which shifts it sideways from the
	/// others.
	/// </summary>
	public float selectedPosX;
	private float origPosX;
	private float[] origPosY;
	[Tooltip ("The amount by which the remaining tabs go down when 1 tab is selected and the tabs below the selected tabs need to adjust")]
	public float yOffset = 50;
	public Sprite selectedTabSprite;
	public Sprite deselectedTabSprite;
	public Button startButton;
	/// <summary>
	/// Overlay shown when the displayed mission is not yet playable; ChangeTab and FillMissionUI
	/// switch it.
	/// </summary>
	public Image MissionlockedBTN;

	[Header ("Regarding Missions Filling")]
	public List<typesOfMissions> allMissionsPossible;
	public Text missionTitleText;
	public Text missionDescText;
	public Text missionNumberText;
	public Text missionEnergyText;

	/// <summary>
	/// Copy of the shown tab's mission index that CalculateRecommendedUpgrades reads. ChangeTab and
	/// FillMissionUI keep it in step, and CalculateRecommendedUpdatesInstantly reloads it from
	/// PlayerPrefs.
	/// </summary>
	public int currentMissionIndex;
	public GameObject missionSelectionUI;
	/// <summary>
	/// Its currentGun is the weapon FetchDetailsFromCurrentGun reads stats from.
	/// </summary>
	public Gun_Selection.Gun_Change theGC;
	//UI elements Gun Stats
	[Header ("UI ELEMENTS")]
	public Text currentWeaponNameTXT;
	/// <summary>
	/// Icons in the order damage, magazine, zoom, stability. Each needs a Text on its child at
	/// index 1, where the recommended value is written.
	/// </summary>
	public GameObject upg1Icon;
	public GameObject upg2Icon;
	public GameObject upg3Icon;
	public GameObject upg4Icon;
	/// <summary>
	/// Icon sprites for a stat that is met, one that falls short on a tab other than 1, and one
	/// that falls short on tab 1.
	/// </summary>
	public Sprite upgradeGood;
	public Sprite upgradeNeeded;
	public Sprite upgradeUrgent;
	public currentGunStats currentGunData;
	public currentLevelRequirements currentLevelData;
	/// <summary>
	/// Set by CalculateRecommendedUpgrades when any of the four recommended stats is above the
	/// gun's.
	/// </summary>
	public bool requireUpgrade;
	public GameObject upgradeUI;
	public Text upgradeRequiredHeadingText;
	public Text upgradeRequiredBodyText;
	public Button upgradeRequiredStartMissionBTN;
	[System.Serializable]
	public class allMissions {
		public string MissionTitle;
		public string missionDesc;
		public int recommendedDamage;
		public int recommendedZoom;
		public int recommendedMagazineSize;
		public int recommendedStability;
		[Tooltip ("Used only in case of primary")]
		public int unlockIndexSecondary;
		/// <summary>
		/// Shown with a "0" prefix, so a cost of 1 reads "01" and a cost of 12 reads "012".
		/// </summary>
		public int energyCost = 1;
	}
	[System.Serializable]
	public class typesOfMissions {
		public string name;
		public List<allMissions> Missions;
		public int indexInButtons;
		public int currentMissionIndex;
		public string playerPrefStorageName;
		/// <summary>
		/// When true, NextMission and PrevMission leave the selection unchanged.
		/// </summary>
		public bool randomizedMissions;
		[Tooltip ("This tab's level carousel, one card a mission")]
		public GameObject levelCarousel;
	}

	[System.Serializable]
	public class currentGunStats {
		public int currentGunDamage;
		public int currentGunZoom;
		public int currentGunMagazine;
		public int currentGunStability;
	}
	[System.Serializable]
	public class currentLevelRequirements {
		public int recommendedDamage;
		public int recommendedZoom;
		public int recommendedMagazine;
		public int recommendedStability;
		public int requiredEnergy;
	}
	/// <summary>
	/// ChangeTab returns early on a switch to tab 1 while this is false.
	/// </summary>
	public bool isPrimaryUnlocked;
	public bool isZombieUnlocked;

	public GameObject primaryLock;
	public GameObject zombieLock;
	public Tutorial_Manager theTM;
	public Dialogue_Manager theDM;
	public GameObject blockerIMG;
	/// <summary>
	/// Tab and mission last shown; ChangeTab, FillMissionUI and FetchMissionsData overwrite them.
	/// </summary>
	public typesOfMissions selectedMissionsClass;
	public allMissions selectedMission;

	/// <summary>
	/// Tab 1's parent before HideAllUIExceptPrimaryButton moves it under the blocker; RemoveBlocker
	/// puts it back, so the two must run in that order.
	/// </summary>
	Transform initParent;
	public AudioSource forwardTap;
	public AudioSource backTap;

	private void Start () {
		origDimensions = allTabs[0].GetComponent<RectTransform> ().sizeDelta;
		origPosX = allTabs[0].transform.localPosition.x;
		// One saved y per tab, so tabs keep their column spacing when others are selected.
		origPosY = new float[allTabs.Length];
		MissionlockedBTN.gameObject.SetActive (false);
		Debug.Log ("Press F6 to clear level progress");
		for (int i = 0; i < allTabs.Length; i++) {
			origPosY[i] = allTabs[i].transform.localPosition.y;

		}

		// A missing key gives 0, so a fresh save starts on tab 0.
		currentlySelectedTab = PlayerPrefs.GetInt (tabPPf);

		// During the primaryIntroduction tutorial step, tab 0 is forced whatever tab was saved.
		if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.primaryIntroduction) {
			currentlySelectedTab = 0;
		}
		selectedMissionsClass = allMissionsPossible[currentlySelectedTab];

		ApplyEffectOnTabs ();
		// This runs before the loop below loads the saved indices and before isPrimaryUnlocked is
		// set. It therefore uses the serialized index, and returns early for tab 1; FillMissionUI
		// at the end redraws with the loaded index.
		ChangeTab (currentlySelectedTab);
		foreach (typesOfMissions mission in allMissionsPossible) {
			mission.currentMissionIndex = PlayerPrefs.GetInt (mission.playerPrefStorageName);
		}
		// Tab 0's progress decides tab 1. Above 8 opens it, for example a stored 9. Exactly 8
		// opens it except during primaryIntroduction, where the lock stays and the intro dialogue
		// starts. Below 8 keeps it locked with the lock animation off.
		typesOfMissions primaryMission = allMissionsPossible[0];
		if (primaryMission.currentMissionIndex > 8) {
			isPrimaryUnlocked = true;
			primaryLock.gameObject.SetActive (false);
		} else if (primaryMission.currentMissionIndex == 8) {
			if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.primaryIntroduction) {
				primaryLock.gameObject.SetActive (true);
				primaryLock.GetComponent<Animator> ().enabled = false;
				theDM.GiveDialogue (Dialogue_Manager.tutorialDialogueTypes.primaryMissionsIntro);
			} else {
				isPrimaryUnlocked = true;
				primaryLock.gameObject.SetActive (false);
			}
		} else {
			isPrimaryUnlocked = false;
			primaryLock.gameObject.SetActive (true);
			primaryLock.GetComponent<Animator> ().enabled = false;
		}

		upgradeUI.SetActive (false);
		// Redraws the selected tab now that its index has been loaded from PlayerPrefs.
		FillMissionUI (selectedMissionsClass);
	}

	/// <summary>
	/// Reloads the tab and its mission index from PlayerPrefs without Start's tutorial override. It
	/// refreshes the gun stats before recomputing the icons, because the comparison reads
	/// currentGunData.
	/// </summary>
	public void CalculateRecommendedUpdatesInstantly () {
		currentlySelectedTab = PlayerPrefs.GetInt (tabPPf);
		typesOfMissions selectedMissions = allMissionsPossible[currentlySelectedTab];
		currentMissionIndex = PlayerPrefs.GetInt (selectedMissions.playerPrefStorageName);
		FetchDetailsFromCurrentGun ();
		CalculateRecommendedUpgrades ();
	}

	/// <summary>
	/// Reapplies the selected tab's look every frame, overriding ApplyEffectOnTabs for that tab
	/// only. Each frame the width closes deltaTime*10 of the gap to selectedDimensions.x, about 17%
	/// at 60 fps. Height, position, sprite and text colour are set outright.
	/// </summary>
	private void Update () {
		allTabs[currentlySelectedTab].GetComponent<RectTransform> ().sizeDelta = new Vector2 (Mathf.Lerp (allTabs[currentlySelectedTab].GetComponent<RectTransform> ().sizeDelta.x, selectedDimensions.x, Time.deltaTime * 10), selectedDimensions.y);
		allTabs[currentlySelectedTab].transform.localPosition = new Vector3 (origPosX + selectedPosX, origPosY[currentlySelectedTab], 0);
		allTabs[currentlySelectedTab].image.sprite = selectedTabSprite;
		allTabs[currentlySelectedTab].GetComponentInChildren<Text> ().color = Color.black;

		// Resets every stored mission index and the saved tab to 0, and shows tab 0 again.
		if (Input.GetKeyDown (KeyCode.F6)) {
			Debug.Log ("Clearing levels progress !");
			foreach (typesOfMissions misn in allMissionsPossible) {
				misn.currentMissionIndex = 0;
				currentlySelectedTab = 0;
				PlayerPrefs.SetInt (misn.playerPrefStorageName, 0);
				PlayerPrefs.SetInt (tabPPf, 0);
			}
			// Redraws tab 0 at index 0 and lays the tabs out again.
			ChangeTab (0);
		}
	}

	/// <summary>
	/// Resets every tab to the deselected look. Tabs after the selected one move up by yOffset and
	/// tabs before it move down. For example, with tab 1 of 3 selected, tab 0 sits at origPosY[0] -
	/// 50 and tab 2 at origPosY[2] + 50. Only the selected tab's level carousel is on, and it
	/// reads the tab as it is switched on.
	/// </summary>
	private void ApplyEffectOnTabs () {
		foreach (typesOfMissions missions in allMissionsPossible) {
			// Every entry needs a levelCarousel, since each one is switched here.
			missions.levelCarousel.SetActive (missions == allMissionsPossible[currentlySelectedTab]);
		}
		foreach (Button tab in allTabs) {
			tab.GetComponent<RectTransform> ().sizeDelta = origDimensions;
			tab.image.sprite = deselectedTabSprite;
			tab.GetComponentInChildren<Text> ().color = Color.white;
		}
		// Together these loops move every tab except the selected one, whose position Update sets.
		for (int i = currentlySelectedTab + 1; i <= allTabs.Length - 1; i++) {
			allTabs[i].transform.localPosition = new Vector3 (origPosX, origPosY[i] + yOffset, 0);
		}
		for (int i = 0; i < currentlySelectedTab; i++) {

			allTabs[i].transform.localPosition = new Vector3 (origPosX, origPosY[i] - yOffset, 0);
		}
	}

	public void ChangeTab (int i) {
		// The sound plays even when a switch to a locked tab 1 is refused below.
		forwardTap.Play ();
		if (i == 1) {
			if (!isPrimaryUnlocked)
				return;
			// Tapping tab 1 during primaryIntroduction ends that step: the blocker comes down and
			// the tutorial advances.
			if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.primaryIntroduction) {
				RemoveBlocker ();
				theTM.ProgressTutorial ();
			}
		}

		currentlySelectedTab = i;
		// Saved at once so Start, CalculateRecommendedUpdatesInstantly and FetchMissionsData
		// restore this tab.
		PlayerPrefs.SetInt (tabPPf, currentlySelectedTab);
		selectedMissionsClass = allMissionsPossible[currentlySelectedTab];

		// Clamps stored progress past the last mission to the last one; with 12 missions, index 15
		// becomes 11. Missions must not be empty, as Count - 1 would be -1.
		if (selectedMissionsClass.currentMissionIndex > selectedMissionsClass.Missions.Count - 1) {
			selectedMissionsClass.currentMissionIndex = selectedMissionsClass.Missions.Count - 1;

		}

		selectedMission = selectedMissionsClass.Missions[selectedMissionsClass.currentMissionIndex];
		missionTitleText.text = selectedMission.MissionTitle;
		missionDescText.text = selectedMission.missionDesc;
		string t;
		// Turns the zero-based index into a two-digit number: index 0 shows "01", 8 shows "09", 9
		// shows "10".
		if (selectedMissionsClass.currentMissionIndex < 9) {
			t = '0' + (selectedMissionsClass.currentMissionIndex + 1).ToString ();
		} else
			t = (selectedMissionsClass.currentMissionIndex + 1).ToString ();

		missionNumberText.text = t;
		currentMissionIndex = selectedMissionsClass.currentMissionIndex;
		missionEnergyText.text = "0" + selectedMission.energyCost.ToString ();
		// On tabs other than 1, a mission is locked only when its index is above the stored
		// progress. On tab 1 it also needs tab 0's stored progress to be at least its
		// unlockIndexSecondary; tab 0 progress 10 against an unlockIndexSecondary of 12 keeps it
		// locked.
		if (currentlySelectedTab != 1) {
			if (selectedMissionsClass.currentMissionIndex > PlayerPrefs.GetInt (selectedMissionsClass.playerPrefStorageName)) {
				MissionlockedBTN.gameObject.SetActive (true);
			} else {
				MissionlockedBTN.gameObject.SetActive (false);
			}
		} else {
			if (selectedMissionsClass.currentMissionIndex <= PlayerPrefs.GetInt (selectedMissionsClass.playerPrefStorageName)) {
				Debug.Log ("Current primary mission = " + selectedMissionsClass.currentMissionIndex + ", stored = " + PlayerPrefs.GetInt (selectedMissionsClass.playerPrefStorageName));
				if (PlayerPrefs.GetInt (allMissionsPossible[0].playerPrefStorageName) >= selectedMission.unlockIndexSecondary) {
					MissionlockedBTN.gameObject.SetActive (false);
				} else {
					MissionlockedBTN.gameObject.SetActive (true);
				}
			} else {
				MissionlockedBTN.gameObject.SetActive (true);
			}

		}

		// The icons use the last fetched gun stats, then the layout and carousel follow the new
		// tab.
		CalculateRecommendedUpgrades ();
		ApplyEffectOnTabs ();
	}

	/// <summary>
	/// Steps forward through the tab's missions and wraps from the last one to 0. Only the
	/// in-memory index changes, so the lock overlay compares it with the saved progress.
	/// </summary>
	public void NextMission () {
		forwardTap.Play ();
		selectedMissionsClass = allMissionsPossible[currentlySelectedTab];
		if (selectedMissionsClass.randomizedMissions == false) {
			if (selectedMissionsClass.currentMissionIndex < selectedMissionsClass.Missions.Count - 1) {
				selectedMissionsClass.currentMissionIndex += 1;
			} else {
				selectedMissionsClass.currentMissionIndex = 0;
			}
			FillMissionUI (selectedMissionsClass);
		}

	}

	/// <summary>
	/// Steps back and wraps from 0 to the last mission. Randomized tabs ignore it, and no progress
	/// is written.
	/// </summary>
	public void PrevMission () {
		forwardTap.Play ();
		selectedMissionsClass = allMissionsPossible[currentlySelectedTab];
		if (selectedMissionsClass.randomizedMissions == false) {
			if (selectedMissionsClass.currentMissionIndex > 0) {
				selectedMissionsClass.currentMissionIndex -= 1;
			} else {
				selectedMissionsClass.currentMissionIndex = selectedMissionsClass.Missions.Count - 1;
			}
			FillMissionUI (selectedMissionsClass);

		}

	}

	/// <summary>
	/// Shows the same texts and runs the same lock check as ChangeTab, but saves no tab and does
	/// not re-lay out the tabs. Here the upgrade icons are computed before the lock check.
	/// </summary>
	private void FillMissionUI (typesOfMissions selectedMissions) {
		if (selectedMissions.currentMissionIndex > selectedMissions.Missions.Count - 1) {
			selectedMissions.currentMissionIndex = selectedMissions.Missions.Count - 1;
		}

		selectedMission = selectedMissions.Missions[selectedMissions.currentMissionIndex];
		missionTitleText.text = selectedMission.MissionTitle;

		missionDescText.text = selectedMission.missionDesc;
		string t;
		if (selectedMissions.currentMissionIndex < 9) {
			t = '0' + (selectedMissions.currentMissionIndex + 1).ToString ();
		} else
			t = (selectedMissions.currentMissionIndex + 1).ToString ();
		missionNumberText.text = t;
		currentMissionIndex = selectedMissions.currentMissionIndex;
		missionEnergyText.text = "0" + selectedMission.energyCost.ToString ();
		CalculateRecommendedUpgrades ();
		if (currentlySelectedTab != 1) {
			if (selectedMissions.currentMissionIndex > PlayerPrefs.GetInt (selectedMissions.playerPrefStorageName)) {
				MissionlockedBTN.gameObject.SetActive (true);
			} else {
				MissionlockedBTN.gameObject.SetActive (false);
			}
		} else {
			if (selectedMissions.currentMissionIndex <= PlayerPrefs.GetInt (selectedMissions.playerPrefStorageName)) {
				if (PlayerPrefs.GetInt (allMissionsPossible[0].playerPrefStorageName) >= selectedMission.unlockIndexSecondary) {
					MissionlockedBTN.gameObject.SetActive (false);
				} else {
					MissionlockedBTN.gameObject.SetActive (true);
				}
			} else {
				MissionlockedBTN.gameObject.SetActive (true);
			}

		}
	}

	public void OpenMissionSelection () {
		missionSelectionUI.SetActive (true);
	}

	public void CloseMissionSelection () {
		missionSelectionUI.SetActive (false);
	}

	/// <summary>
	/// Copies the mission's recommendations into currentLevelData and writes each onto its icon
	/// label. Each icon is good when the gun meets or beats the value, otherwise needed, or urgent
	/// on tab 1, which also sets requireUpgrade. With recommended damage 40 and gun damage 35, the
	/// damage icon is urgent on tab 1 and needed elsewhere.
	/// </summary>
	public void CalculateRecommendedUpgrades () {
		// Cleared first so that only this mission's shortfalls set it.
		requireUpgrade = false;
		// Reads currentMissionIndex rather than the tab's own index, and clamps it to the last
		// mission.
		if (currentMissionIndex > allMissionsPossible[currentlySelectedTab].Missions.Count - 1) {
			currentMissionIndex = allMissionsPossible[currentlySelectedTab].Missions.Count - 1;
		}
		allMissions selectedLevel = allMissionsPossible[currentlySelectedTab].Missions[currentMissionIndex];
		Debug.Log ("Current Mission = " + selectedLevel.MissionTitle);
		currentLevelData.recommendedDamage = selectedLevel.recommendedDamage;
		currentLevelData.recommendedMagazine = selectedLevel.recommendedMagazineSize;
		currentLevelData.recommendedStability = selectedLevel.recommendedStability;
		currentLevelData.recommendedZoom = selectedLevel.recommendedZoom;
		currentLevelData.requiredEnergy = selectedLevel.energyCost;

		upg1Icon.transform.GetChild (1).GetComponent<Text> ().text = selectedLevel.recommendedDamage.ToString ();
		if (currentLevelData.recommendedDamage <= currentGunData.currentGunDamage) {
			upg1Icon.GetComponent<Image> ().sprite = upgradeGood;
		} else if (currentLevelData.recommendedDamage > currentGunData.currentGunDamage) {
			requireUpgrade = true;
			if (currentlySelectedTab == 1)
				upg1Icon.GetComponent<Image> ().sprite = upgradeUrgent;
			else
				upg1Icon.GetComponent<Image> ().sprite = upgradeNeeded;
		}
		upg2Icon.transform.GetChild (1).GetComponent<Text> ().text = selectedLevel.recommendedMagazineSize.ToString ();
		if (currentLevelData.recommendedMagazine <= currentGunData.currentGunMagazine) {
			upg2Icon.GetComponent<Image> ().sprite = upgradeGood;
		} else if (currentLevelData.recommendedMagazine > currentGunData.currentGunMagazine) {
			requireUpgrade = true;
			if (currentlySelectedTab == 1)
				upg2Icon.GetComponent<Image> ().sprite = upgradeUrgent;
			else
				upg2Icon.GetComponent<Image> ().sprite = upgradeNeeded;

		}
		upg3Icon.transform.GetChild (1).GetComponent<Text> ().text = selectedLevel.recommendedZoom.ToString ();
		if (currentLevelData.recommendedZoom <= currentGunData.currentGunZoom) {
			upg3Icon.GetComponent<Image> ().sprite = upgradeGood;
		} else if (currentLevelData.recommendedZoom > currentGunData.currentGunZoom) {
			requireUpgrade = true;
			if (currentlySelectedTab == 1)
				upg3Icon.GetComponent<Image> ().sprite = upgradeUrgent;
			else
				upg3Icon.GetComponent<Image> ().sprite = upgradeNeeded;

		}
		upg4Icon.transform.GetChild (1).GetComponent<Text> ().text = selectedLevel.recommendedStability.ToString ();
		if (currentLevelData.recommendedStability <= currentGunData.currentGunStability) {
			upg4Icon.GetComponent<Image> ().sprite = upgradeGood;
		} else {
			requireUpgrade = true;
			if (currentlySelectedTab == 1)
				upg4Icon.GetComponent<Image> ().sprite = upgradeUrgent;
			else
				upg4Icon.GetComponent<Image> ().sprite = upgradeNeeded;
		}
	}

	/// <summary>
	/// Switches the current gun on and has its Upgradation_Current recompute, then copies the four
	/// stats. The stability cast to int drops any fractional part.
	/// </summary>
	public void FetchDetailsFromCurrentGun () {
		Transform curWepTransform = theGC.currentGun.transform;
		Transform origParent = curWepTransform.parent;
		// The gun is detached from its parent while its stats are computed and reattached at the
		// end. It stays active afterward.
		curWepTransform.parent = null;
		GameObject currentWep = theGC.currentGun.gameObject;
		currentWep.SetActive (true);
		Upgradation_Current upgradationCurrent = currentWep.GetComponent<Upgradation_Current> ();
		upgradationCurrent.CalculateCurrentData ();
		currentGunData.currentGunDamage = upgradationCurrent.currentDamage;
		currentGunData.currentGunMagazine = upgradationCurrent.currentMagazineSize;
		currentGunData.currentGunStability = (int) upgradationCurrent.currentStability;
		currentGunData.currentGunZoom = upgradationCurrent.currentZoom;
		curWepTransform.parent = origParent;
	}

	/// <summary>
	/// On tab 1 the popup hides its start button, so the mission cannot be started from it; on
	/// other tabs the button stays so the player can go ahead. flag sets only visibility; the texts
	/// are written either way.
	/// </summary>
	public void ShowUpgradeUI (bool flag) {
		if (currentlySelectedTab == 1) {
			upgradeUI.SetActive (flag);
			upgradeRequiredHeadingText.text = "WEAPON UPGRADE COMPULSORY";
			upgradeRequiredBodyText.text = "It is mandatory to upgrade your weapon before starting the primary missions. Please upgrade your weapon!";
			upgradeRequiredStartMissionBTN.gameObject.SetActive (false);
		} else {
			upgradeUI.SetActive (flag);
			upgradeRequiredHeadingText.text = "WEAPON UPGRADE REQUIRED";
			upgradeRequiredBodyText.text = "It is recommended to upgrade your weapon before starting the mission.Do you want to proceed anyways ?";
			upgradeRequiredStartMissionBTN.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Shows the blocker and moves tab 1 under it, saving the old parent in initParent, then
	/// switches the primary lock's animator on.
	/// </summary>
	public void HideAllUIExceptPrimaryButton () {
		//make a blocking screen
		blockerIMG.SetActive (true);
		initParent = allTabs[1].transform.parent;
		allTabs[1].transform.parent = blockerIMG.transform;
		primaryLock.GetComponent<Animator> ().enabled = true;

	}

	/// <summary>
	/// Restores the parent saved by HideAllUIExceptPrimaryButton, clears tab 1's shockwaves and
	/// hides dialogues; ChangeTab calls it during primaryIntroduction.
	/// </summary>
	public void RemoveBlocker () {
		blockerIMG.SetActive (false);
		allTabs[1].transform.parent = initParent;
		allTabs[1].GetComponent<ShockwaveObjs> ().RemoveShockwaves ();
		theDM.HideDialogues ();
	}

	/// <summary>
	/// Setting isPrimaryUnlocked lets ChangeTab(1) go through; the next dialogue is requested with
	/// a delay of 2.2.
	/// </summary>
	public void UnlockPrimary () {
		HideAllUIExceptPrimaryButton ();
		isPrimaryUnlocked = true;
		theDM.DelayedNextDialogue (2.2f);
	}

	public void StartPrimaryBTNAnim () {
		allTabs[1].GetComponent<Animator> ().enabled = true;
	}

	/// <summary>
	/// Loads the saved tab (tab 0 during primaryIntroduction) and takes its index from PlayerPrefs
	/// without clamping, so stored progress must be below the mission count. No UI changes here.
	/// </summary>
	public void FetchMissionsData () {
		currentlySelectedTab = PlayerPrefs.GetInt (tabPPf);
		if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.primaryIntroduction) {
			currentlySelectedTab = 0;
		}
		selectedMissionsClass = allMissionsPossible[currentlySelectedTab];
		selectedMissionsClass.currentMissionIndex = PlayerPrefs.GetInt (selectedMissionsClass.playerPrefStorageName);
		selectedMission = selectedMissionsClass.Missions[selectedMissionsClass.currentMissionIndex];
	}

}
