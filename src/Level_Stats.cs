/*
 * Picks and sets up a level from a 1-based selectedLevel, counting levels across classes in array
 * order. Start takes the mission from Info_Prompter when one exists, as its 0-based index plus
 * one. CalculateLevel turns that number into class and level indices. ChangeLevel then turns off
 * every level's resources, turns on the current level's, and moves the player to its start point.
 * IncreaseLevelByOne moves to the next level and restarts the cinematics. GetCurrentLevel works
 * the indices out again from the prompter on every call.
 */
using UnityEngine;

public class Level_Stats : MonoBehaviour {


    [System.Serializable]
    public class levelInfo {
        public string name;
        public Transform startPos;
        public string levelDescription;
        public string shortDescription;
        public int enemyHealth;
        public int completionAmount;
        public int headShotAmount;
        public int accuracyAmount;
        public float levelCompletionTime;
        public GameObject levelResources;
        /// <summary>
        /// Defaults to 1 when not set in the inspector.
        /// </summary>
        public int energyCost = 1;
        [Header("REGARDING CINEMATICS")]
        public Transform[] cinematicPoints;
    }


    [System.Serializable]
    public class classInfo {
        public string name;
        public levelInfo[] allLevels;
    }

    public string managerName;
    public GameObject enemyPrefab;

    public classInfo[] allClasses;

    [HideInInspector]
    public int currentClass;
    [HideInInspector]
    public int currentLevel;

    public GameObject player;

    [Header("The Level")]
    public int selectedLevel;

    /// <summary>
    /// After CalculateLevel this holds the total number of levels in all classes.
    /// </summary>
    private int levelCount;

    public bool allowTimer;

    /// <summary>
    /// Lets the first ChangeLevel, called from Start, skip ResetPlayer.
    /// </summary>
    private bool firstTime = true;

    // Use this for initialization
    void Start() {
        Debug.Log("Level_Stats is choosing level, player is active : " + player.activeSelf);
        if (Info_Prompter.Instance != null) {
            this.selectedLevel = Info_Prompter.Instance.currentlySelectedMissionIndex + 1;
        }

        CalculateLevel();
        ChangeLevel();
        // Called after ChangeLevel so that the current level's resources are already active.
        player.GetComponent<Player_Enemy_Stats>().FillLists();
    }

    public void ChangeLevel() {
        foreach (classInfo c in allClasses) {
            foreach (levelInfo l in c.allLevels) {
                if (l.levelResources != null) {
                    l.levelResources.SetActive(false);
                }
            }
        }
        // Both indices must be in range; nothing here checks them.
        levelInfo currlevelStats = allClasses[currentClass].allLevels[currentLevel];
        player.transform.position = currlevelStats.startPos.position;
        player.transform.eulerAngles = currlevelStats.startPos.eulerAngles;
        // A time of zero or less turns the timer off for this level.
        if (currlevelStats.levelCompletionTime > 0) {
            allowTimer = true;
        } else {
            allowTimer = false;
        }
        player.GetComponent<Player_UI>().UpdateMissionText(currlevelStats.shortDescription, this.selectedLevel);
        currlevelStats.levelResources.SetActive(true);
        if (!firstTime) {
            player.GetComponent<Player_Scoping>().ResetPlayer();
        }
        firstTime = false;
    }

    private void CalculateLevel() {
        this.levelCount = 0;
        for (int i = 0; i < this.allClasses.Length; i++) {
            for (int j = 0; j < this.allClasses[i].allLevels.Length; j++) {
                // For example, with classes of 3 and 2 levels, selectedLevel 4 matches at count 3,
                // giving class 1, level 0. If selectedLevel is out of range, the indices keep
                // their previous values.
                if (levelCount == selectedLevel - 1) {
                    this.currentClass = i;
                    this.currentLevel = j;
                }
                levelCount++;
            }
        }
    }

    public bool isGameCompleted() {
        // True only when selectedLevel equals the total counted by the last CalculateLevel call,
        // that is, on the final level.
        return this.selectedLevel == this.levelCount;
    }

    public void IncreaseLevelByOne() {
        // selectedLevel and the prompter advance first, since the cinematic restarted below reads
        // the level from them. At the last level of the last class, only they advance.
        this.selectedLevel++;
        if (Info_Prompter.Instance != null) {
            Info_Prompter.Instance.currentlySelectedMissionIndex = this.selectedLevel - 1;
        }
        // At the last level of a class, play moves to level 0 of the next class.
        if (currentLevel == allClasses[currentClass].allLevels.Length - 1) {
            if (currentClass == allClasses.Length - 1) {
                Debug.Log("Completed all classes");
            } else {
                currentClass++;
                currentLevel = 0;
                GetComponent<Start_Cinematics>().RestartCinematics();
            }
        } else {
            currentLevel++;
            GetComponent<Start_Cinematics>().RestartCinematics();
        }
    }


    public levelInfo GetCurrentLevel() {
        // This overwrites selectedLevel, so the prompter's index wins over any local value
        // whenever the prompter exists.
        if (Info_Prompter.Instance != null) {
            this.selectedLevel = Info_Prompter.Instance.currentlySelectedMissionIndex + 1;
        }
        CalculateLevel();
        return allClasses[currentClass].allLevels[currentLevel];
    }
}
