/*
 * Turns to face target every frame and can rescale itself from Player_UI's scope factor. When the
 * parent has an Enemy_AI and an Enemy_Script, it destroys itself once that enemy is dead or
 * invisible.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {

    public enum scalingTechs { Absolute, Smooth }
    public Transform target;

    [Tooltip("Setting this to true will scale this object according to the scope factor of Player UI")]
    public bool autoScaling;
    [Tooltip("Only Required in case of auto scaling")]
    public Player_UI thePUI;

    private Vector3 initScale;
    public float factor;

    private Enemy_AI thisAI;
    private Enemy_Script thisES;

    public scalingTechs scalingMode;

	void Start () {
        if (autoScaling) {
            // initScale is captured only when autoScaling is on, which is the only case where
            // Update reads it.
            initScale = transform.localScale;
        }
        if (transform.parent == null) {
            return;
        }
        // Only a parent with an Enemy_AI gets its references set, so other parents never trigger
        // self-destruction.
        if (transform.parent.GetComponent<Enemy_AI>() != null) {
            thisAI = transform.parent.GetComponent<Enemy_AI>();
            thisES = transform.parent.GetComponent<Enemy_Script>();
        }
    }

    private void Update() {
        transform.LookAt(target.position);
        if (autoScaling) {
            factor = thePUI.scopeFactor;
            if (scalingMode == scalingTechs.Smooth) {
                // The target scale grows with distance. For example, scope factor 2 at distance 40
                // gives initScale × 2 × 2 = 4×, reached gradually at a lerp fraction of deltaTime
                // × 10 per frame.
                transform.localScale = Vector3.Lerp(transform.localScale, initScale * thePUI.scopeFactor * (thePUI.targetDistance / 20), Time.deltaTime * 10);
            } else {
                // Absolute mode ignores distance and snaps straight to the scope factor.
                transform.localScale = initScale * thePUI.scopeFactor;
            }
        }
        if (thisAI != null) {
            if (thisAI.isDead) {
                Destroy(this.gameObject);
            }
        }
        if (thisES != null) {
            if (thisES.isInvisible) {
                Destroy(this.gameObject);
            }
        }
    }
}
