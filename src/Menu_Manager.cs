using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the menu's panels: the hub, the missions screen, the weapon screen, the store and the
/// level-up panel, and the weapon shop tutorial's blocker.
/// </summary>
public class Menu_Manager : MonoBehaviour {
    [Header("Panels")]
    public GameObject mainMenuUI;
    public GameObject weaponScreenUI;
    public GameObject iapScreenUI;
    public GameObject energyScreenUI;

    [Header("Level Up")]
    public Text levelUpLevelText;
    public Text levelUpRankText;

    [Header("Weapon Shop Tutorial")]
    public GameObject blockerIMG;
    public Transform weaponShopButton;
    public GameObject weaponShopTutorialHand;
    [Tooltip("Shown on the hub's weapon button while the browsed mission asks for an upgrade")]
    public GameObject upgradeNeededBadge;

    [Header("Starting A Mission")]
    [Tooltip("The scene at build index 1")]
    public string missionSceneName;
    [Tooltip("The mission scene's level manager that holds the tutorial mission")]
    public int tutorialModeIndex = 3;
    [Tooltip("The energy that the tutorial mission costs")]
    public int tutorialEnergyCost = 1;
    public Loading_Manager theLM;

    public Mission_Selection_Manager theMSM;
    public Player_Level_Manager thePLM;
    public Resource_Manager theRM;
    public Gun_Selection.Gun_Upgradation theGU;

    public AudioSource forwardTap;
    public AudioSource backTap;

    private Transform weaponShopButtonParent;

    private void Start()
    {
        // After every Start of the frame, so the shop's current gun is known.
        Invoke("OpenStartingScreen", 0f);
    }

    /// <summary>
    /// The missions screen is set up open and closed once it has started; then the screen the
    /// mission scene asked for on its way home opens.
    /// </summary>
    void OpenStartingScreen()
    {
        // The missions screen stays open while its primary missions introduction is talking.
        if (!(theMSM.theDM.allUI.activeSelf && theMSM.theDM.dialogueSeries == Dialogue_Manager.tutorialDialogueTypes.primaryMissionsIntro))
        {
            theMSM.CloseMissionSelection();
        }
        if (theMSM.theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.firstPurchase)
        {
            theMSM.theDM.GiveDialogue(Dialogue_Manager.tutorialDialogueTypes.firstGunPurhase);
        }
        Info_Prompter ip = Info_Prompter.Instance;
        if (ip.goToMissionScreenDirectly)
        {
            ShowMissionsScreen();
        }
        else if (ip.goToUpgradeScreenDirectly)
        {
            OpenWeaponScreen();
            theGU.OpenUpgradeUI();
        }
        else if (ip.goToMaintenanceScreenDirectly)
        {
            OpenWeaponScreen();
            theGU.OpenMaintenanceUI();
        }
        else if (ip.goToEnergyScreenDirectly)
        {
            energyScreenUI.SetActive(true);
        }
        ip.goToMissionScreenDirectly = false;
        ip.goToUpgradeScreenDirectly = false;
        ip.goToMaintenanceScreenDirectly = false;
        ip.goToEnergyScreenDirectly = false;
    }

    /// <summary>
    /// The start button: a locked mission does not start, and one that asks for an upgrade shows
    /// the upgrade panel first.
    /// </summary>
    public void StartMission()
    {
        if (theMSM.MissionlockedBTN.gameObject.activeSelf)
        {
            return;
        }
        // The tutorial mission, which starts instead of the browsed one, asks for no upgrade.
        if (theMSM.requireUpgrade && !TutorialMissionStarts())
        {
            theMSM.ShowUpgradeUI(true);
            return;
        }
        LoadSelectedMission();
    }

    /// <summary>
    /// Until the tutorial mission is won, it is the mission that starts.
    /// </summary>
    bool TutorialMissionStarts()
    {
        return theMSM.theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.startingGame;
    }

    /// <summary>
    /// Spends the mission's energy and loads the mission scene on the browsed mission with the
    /// equipped gun; with too little energy the energy screen opens instead.
    /// </summary>
    public void LoadSelectedMission()
    {
        bool tutorial = TutorialMissionStarts();
        int cost = tutorial ? tutorialEnergyCost : theMSM.currentLevelData.requiredEnergy;
        if (theRM.energy < cost)
        {
            theMSM.ShowUpgradeUI(false);
            energyScreenUI.SetActive(true);
            return;
        }
        forwardTap.Play();
        theRM.UpdateEnergy(theRM.energy - cost);
        Info_Prompter.Instance.tutorialMode = tutorial;
        Info_Prompter.Instance.currentlySelectedMode = tutorial ? tutorialModeIndex : theMSM.currentlySelectedTab;
        Info_Prompter.Instance.currentlySelectedMissionIndex = tutorial ? 0 : theMSM.currentMissionIndex;
        Info_Prompter.Instance.currentlySelectedWeapon = theMSM.theGC.currentlySelectedGunIndex;
        theLM.StartLoadingScene(missionSceneName);
    }

    public void ShowMissionsScreen()
    {
        forwardTap.Play();
        mainMenuUI.SetActive(false);
        weaponScreenUI.SetActive(false);
        theMSM.OpenMissionSelection();
        // The browsed mission stays; its badges are worked out for the current gun.
        theMSM.FetchDetailsFromCurrentGun();
        theMSM.CalculateRecommendedUpgrades();
    }

    public void OpenWeaponScreen()
    {
        forwardTap.Play();
        mainMenuUI.SetActive(false);
        theMSM.CloseMissionSelection();
        weaponScreenUI.SetActive(true);
        if (blockerIMG.activeSelf)
        {
            blockerIMG.SetActive(false);
            weaponShopTutorialHand.SetActive(false);
            weaponShopButton.SetParent(weaponShopButtonParent, true);
        }
        // In the first purchase tutorial only the rifles button is left to tap.
        if (theMSM.theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.firstPurchase)
        {
            theMSM.theGC.HideAllUIExcpetRifles();
            theMSM.theDM.NextDialogue();
        }
    }

    /// <summary>
    /// Leaves the weapon shop for the hub.
    /// </summary>
    public void Back()
    {
        backTap.Play();
        weaponScreenUI.SetActive(false);
        theMSM.CloseMissionSelection();
        mainMenuUI.SetActive(true);
        CheckForUpgradeButton();
    }

    /// <summary>
    /// After an equip the shop moves on to the missions, where the equipped gun is used.
    /// </summary>
    public void Next()
    {
        ShowMissionsScreen();
    }

    public void ShowIAPScreen(bool flag)
    {
        iapScreenUI.SetActive(flag);
    }

    public void CheckForUpgradeButton()
    {
        upgradeNeededBadge.SetActive(theMSM.requireUpgrade);
    }

    public void LevelUpUI(int level)
    {
        levelUpLevelText.text = level.ToString();
        levelUpRankText.text = thePLM.currentRank;
    }

    /// <summary>
    /// Puts the weapon button above the blocker, so it is the only one that can be tapped.
    /// </summary>
    public void BlockAllMainMenuUIExceptWeaponShop()
    {
        blockerIMG.SetActive(true);
        weaponShopButtonParent = weaponShopButton.parent;
        weaponShopButton.SetParent(blockerIMG.transform, true);
    }

    /// <summary>
    /// Called every frame while its dialogue line shows; it switches the pointer on.
    /// </summary>
    public void ShowWeaponShopTutorial()
    {
        weaponShopTutorialHand.SetActive(true);
    }
}
