/*
 * Turns off the shockwave effect: stops the Animator, hides the images and restores the scale
 * recorded in Start.
 */
using UnityEngine;


public class ShockwaveObjs : MonoBehaviour {
    Animator thisAnime;
    public GameObject[] shockwaveImages;
    Vector3 initScale;

	void Start () {
        initScale = transform.localScale;
	}

    public void RemoveShockwaves() {
        thisAnime = GetComponent<Animator>();
        thisAnime.enabled = false;

        foreach (GameObject shockwaveImage in shockwaveImages)
        {
            shockwaveImage.SetActive(false);
        }

        // A zero x means no usable scale was recorded, for instance before Start ran, so full size
        // is used instead of collapsing the object.
        if (initScale.x == 0)
        {
            initScale = new Vector3(1, 1, 1);
        }

        transform.localScale = initScale;
    }
}
