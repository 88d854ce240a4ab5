/*
 * Start clears isSpotTaken; BookSpot sets it to claim the spot.
 */
using UnityEngine;

public class Hiding_Spot : MonoBehaviour {

    public bool isSpotTaken;

    private void Start () {
        this.isSpotTaken = false;
	}

    public void BookSpot() {
        this.isSpotTaken = true;
    }
}
