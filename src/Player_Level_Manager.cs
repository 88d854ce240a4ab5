/*
 * Tracks the player's experience and level, both kept in PlayerPrefs, and works out the rank name
 * and the progress within the current level. experiencePerLevel holds the total experience that
 * completes each level: level L ends at experiencePerLevel[L - 1]. Awake and AddExp raise the
 * level by counting the thresholds reached, capped at 20. When the level differs from lastLevel
 * they call LevelUp, which opens the reward panel through Menu_Manager, and the collect methods
 * pay out and close it. Menu_Manager and Resource_Manager must sit on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player_Level_Manager : MonoBehaviour
{
    /// <summary>
    /// Needs an entry for every reachable level, since index currentLvl - 1 is read.
    /// </summary>
    public int[] experiencePerLevel;
    public int currentExperience;
    public int neededExperience;

    /// <summary>
    /// Experience gained since the previous level and the span of the current level;
    /// Show_Experience_Bar divides the first by the second.
    /// </summary>
    public int thresholdCurrentExperience;
    public int thresholdNeededExperience;
    public int currentLvl;

    /// <summary>
    /// Read in Awake at currentLvl - 1, so it needs as many entries as the highest level reached.
    /// </summary>
    public string[] ranks;
    /// <summary>
    /// Level last announced; a recomputed currentLvl that differs from it triggers LevelUp.
    /// </summary>
    int lastLevel;

    public GameObject levelUpUI;

    Menu_Manager theMM;
    public bool aboutToLevelUp;
    Resource_Manager theRM;

    public string currentRank;

    private void Awake()
    {
        theMM = GetComponent<Menu_Manager>();
        theRM = GetComponent<Resource_Manager>();

        currentExperience = PlayerPrefs.GetInt("Player_Exp");
        currentLvl = PlayerPrefs.GetInt("Player_Level");
        lastLevel = currentLvl;
        // A missing key reads 0, so a first run starts at level 1 and saves it.
        if (currentLvl == 0)
        {
            currentLvl = 1;
            lastLevel = 1;
            PlayerPrefs.SetInt("Player_Level", 1);
        }

        // Each threshold from the current level on that currentExperience reaches adds one level.
        // Example: with thresholds {100, 250, 500}, level 1 and 300 experience, 300 meets 100 and
        // 250 but not 500, so the level becomes 3. i starts from the level before the loop;
        // raising currentLvl does not move it.
        for (int i = currentLvl; i <= experiencePerLevel.Length; i++)
        {
            if (currentExperience >= experiencePerLevel[i - 1])
            {
                currentLvl++;
            }
        }

        // Caps at 20, the highest level FindCurrentRank names.
        if (currentLvl > 20)
        {
            currentLvl = 20;
        }

        FindCurrentRank();

        // LevelUp also saves the level and sets lastLevel; the thresholds are recomputed below
        // once neededExperience is set for the new level.
        if(currentLvl != lastLevel)
        {
            LevelUp();
            PlayerPrefs.SetInt("Player_Level", currentLvl);
            lastLevel = currentLvl;
        }
        lastLevel = currentLvl;

        // Replaces the name just set by FindCurrentRank with the entry from ranks.
        currentRank = ranks[currentLvl - 1];

        //Set needed EXP
        neededExperience = experiencePerLevel[currentLvl - 1];

        //Set Threshold exp - Only used for showing progress in UI , doesnt change anything else !
        if (currentLvl > 1)
        {
            // In the example above (level 3, 300 experience) this gives 300 - 250 = 50 out of 500
            // - 250 = 250, a bar at 0.2.
            thresholdCurrentExperience = currentExperience - experiencePerLevel[currentLvl - 2];
            thresholdNeededExperience = neededExperience - experiencePerLevel[currentLvl - 2];
        }
        else {
            thresholdCurrentExperience = currentExperience;
            thresholdNeededExperience = neededExperience;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O)) {
            LevelUp();
        }
    }

    /// <summary>
    /// Experience is saved before the level is worked out; the level itself is saved only through
    /// LevelUp.
    /// </summary>
    public void AddExp(int ex) {
        Debug.Log("Added Experience : "+ex);

        currentExperience += ex;
        PlayerPrefs.SetInt("Player_Exp", currentExperience);

        for (int i = currentLvl; i <= experiencePerLevel.Length; i++)
        {
            if (currentExperience >= experiencePerLevel[i - 1])
            {
                currentLvl++;
            }
        }
        if (currentLvl > 20)
        {
            currentLvl = 20;
        }

        // The need and the progress within the level follow the gain, as in Awake.
        neededExperience = experiencePerLevel[currentLvl - 1];
        // Level 1 starts at 0 experience; later levels start at the previous level's threshold.
        int levelStart = currentLvl > 1 ? experiencePerLevel[currentLvl - 2] : 0;
        thresholdCurrentExperience = currentExperience - levelStart;
        thresholdNeededExperience = neededExperience - levelStart;
        FindCurrentRank();

        if (currentLvl != lastLevel)
        {
            LevelUp();
        }

    }

    /// <summary>
    /// Opens the level-up panel, saves the level and records it in lastLevel, so the same level is
    /// not announced twice. neededExperience must already hold the current level's need for the
    /// thresholds to match.
    /// </summary>
    void LevelUp()
    {
        Debug.Log("Levelled Up!");
        aboutToLevelUp = true;
        levelUpUI.SetActive(true);
        theMM.LevelUpUI(currentLvl);
        PlayerPrefs.SetInt("Player_Level", currentLvl);
        lastLevel = currentLvl;

        if (currentLvl > 1)
        {
            thresholdCurrentExperience = currentExperience - experiencePerLevel[currentLvl - 2];
            thresholdNeededExperience = neededExperience - experiencePerLevel[currentLvl - 2];
        }
        else {
            thresholdCurrentExperience = currentExperience;
            thresholdNeededExperience = neededExperience;
        }
    }

    /// <summary>
    /// Pays one diamond and five energy and closes the panel; IncreaseEnergy caps energy at 10.
    /// </summary>
    public void CollectRewards() {
        Player_Wallet theW = Player_Wallet._instance;

        theW.AddDiamonds(1);
        theRM.IncreaseEnergy(5);

        theMM.forwardTap.Play();

        levelUpUI.SetActive(false);
    }

    /// <summary>
    /// Same as CollectRewards but with two diamonds.
    /// </summary>
    public void Collect2XRewards()
    {
        Player_Wallet theW = Player_Wallet._instance;

        theW.AddDiamonds(2);
        theRM.IncreaseEnergy(5);

        theMM.forwardTap.Play();
        levelUpUI.SetActive(false);
    }

    /// <summary>
    /// Levels outside 1 to 20 leave currentRank unchanged.
    /// </summary>
    public void FindCurrentRank() {
        switch (currentLvl)
        {
            case 1:
                currentRank = "Beginner";
                break;
            case 2:
                currentRank = "Amateur";
                break;
            case 3:
                currentRank = "Rookie";
                break;
            case 4:
                currentRank = "Scout";
                break;
            case 5:
                currentRank = "Recruit";
                break;
            case 6:
                currentRank = "Apprentice";
                break;
            case 7:
                currentRank = "Gun For Hire";
                break;
            case 8:
                currentRank = "Professional";
                break;
            case 9:
                currentRank = "Guardian";
                break;
            case 10:
                currentRank = "Adept";
                break;
            case 11:
                currentRank = "Sharpshooter";
                break;
            case 12:
                currentRank = "Marksman";
                break;
            case 13:
                currentRank = "Skilled Marksman";
                break;
            case 14:
                currentRank = "Expert Marksman";
                break;
            case 15:
                currentRank = "Veteran Marksman";
                break;
            case 16:
                currentRank = "Elite Marksman";
                break;
            case 17:
                currentRank = "Global Marksman";
                break;
            case 18:
                currentRank = "Master Marksman";
                break;
            case 19:
                currentRank = "Ace Sniper";
                break;
            case 20:
                currentRank = "Legendary Sniper";
                break;
            default:
                break;
        }

    }

}
