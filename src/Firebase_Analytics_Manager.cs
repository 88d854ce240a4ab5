/*
 * Keeps one instance alive across scene loads and turns a mission state code into a Firebase
 * Analytics event that carries the level name.
 */
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Logs the mission events: state 1 is a start, 2 a completion, 3 a failure.
/// </summary>
public class Firebase_Analytics_Manager : MonoBehaviour {
    public static Firebase_Analytics_Manager _instance;

    private void Awake()
    {
        // A later copy destroys its own object, so _instance stays the first one.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void AnalyticsLevelStart(string levelName, int state)
    {
        // Any state other than 1, 2 or 3 logs nothing.
        switch (state)
        {
            case 1:
                FirebaseAnalytics.LogEvent("level_start", "level_name", levelName);
                break;
            case 2:
                FirebaseAnalytics.LogEvent("level_end", "level_name", levelName);
                break;
            case 3:
                FirebaseAnalytics.LogEvent("level_fail", "level_name", levelName);
                break;
        }
    }
}
