/*
 * Holds one inspector-set trigger value, either starting or stopping a ladder climb.
 */
using UnityEngine;

public class Node_Behaviour : MonoBehaviour {
    public enum customTrigger {
        startClimbLadder,
        stopClimbLadder
    }
    public customTrigger trigger;
}
