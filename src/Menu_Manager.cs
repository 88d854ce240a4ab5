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

    [Header("Level Up")]
    public Text levelUpLevelText;
    public Text levelUpRankText;

    [Header("Weapon Shop Tutorial")]
    public GameObject blockerIMG;
    public Transform weaponShopButton;
    public GameObject weaponShopTutorialHand;
    [Tooltip("Shown on the hub's weapon button while the browsed mission asks for an upgrade")]
    public GameObject upgradeNeededBadge;

    public Mission_Selection_Manager theMSM;
    public Player_Level_Manager thePLM;

    public AudioSource forwardTap;
    public AudioSource backTap;

    public void ShowMissionsScreen()
    {
        forwardTap.Play();
        mainMenuUI.SetActive(false);
        weaponScreenUI.SetActive(false);
        theMSM.OpenMissionSelection();
        theMSM.CalculateRecommendedUpdatesInstantly();
    }

    public void OpenWeaponScreen()
    {
        forwardTap.Play();
        mainMenuUI.SetActive(false);
        theMSM.CloseMissionSelection();
        weaponScreenUI.SetActive(true);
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
        weaponScreenUI.SetActive(false);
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
        if (thePLM != null)
        {
            thePLM.FindCurrentRank();
            levelUpRankText.text = thePLM.currentRank;
        }
    }

    /// <summary>
    /// Puts the weapon button above the blocker, so it is the only one that can be tapped.
    /// </summary>
    public void BlockAllMainMenuUIExceptWeaponShop()
    {
        blockerIMG.SetActive(true);
        weaponShopButton.SetParent(blockerIMG.transform, true);
    }

    /// <summary>
    /// Called every frame while its dialogue line shows, so it only switches the pointer on.
    /// </summary>
    public void ShowWeaponShopTutorial()
    {
        if (!weaponShopTutorialHand.activeSelf)
        {
            weaponShopTutorialHand.SetActive(true);
        }
    }
}
