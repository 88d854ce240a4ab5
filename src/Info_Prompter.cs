using UnityEngine;

/// <summary>
/// Carries the menu's choices into the mission scene and the mission's outcome back: it lives
/// across scene loads, and only the first one made is kept.
/// </summary>
public class Info_Prompter : MonoBehaviour {
    public static Info_Prompter Instance;

    [Header("Menu to mission")]
    public int currentlySelectedMode;
    public int currentlySelectedMissionIndex;
    public int currentlySelectedWeapon;
    public bool tutorialMode;

    [Header("Mission to menu")]
    public bool goToMissionScreenDirectly;
    public bool goToUpgradeScreenDirectly;
    public bool goToEnergyScreenDirectly;
    public bool goToMaintenanceScreenDirectly;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
