/*
 * Shares fakeTimeScale through the static _instance; Awake sets both, scale 1.
 */
using UnityEngine;

public class Game_Time_Manager : MonoBehaviour {

    public static Game_Time_Manager _instance;
    public float fakeTimeScale;
    // Use this for initialization
    void Awake() {
        _instance = this;
        fakeTimeScale = 1;
    }
}
