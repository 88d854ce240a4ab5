/*
 * Scales this object on x by the progress through the current level, so 50 of 250 gives 0.2; a
 * zero span gives an empty bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Show_Experience_Bar : MonoBehaviour {
    public Player_Level_Manager thePLM;

	// Update is called once per frame
	void Update () {
		
        if(thePLM.thresholdNeededExperience != 0)
            transform.localScale = new Vector3((float)thePLM.thresholdCurrentExperience / thePLM.thresholdNeededExperience,1f,1f);
        else
            transform.localScale = new Vector3(0, 1f, 1f);
    }
}
