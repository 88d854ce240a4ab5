/*
 * Moves a lift along local Y and stretches its two ropes in step, pausing whenever the seated
 * enemy is frozen.
 */
using UnityEngine;

public class Lift_Script : MonoBehaviour {
    public Transform leftRope;
    public Transform rightRope;
    public float scaleFactor;
    public float liftMovementSpeed;
    public float yLimit;
    public Enemy_AI seater;
    void Update()
    {
        // Motion continues only while y is at or above yLimit, so it stops once a step carries the
        // lift below that limit.
        if(transform.localPosition.y >= yLimit && !seater.isFrozen){
            transform.localPosition += new Vector3(0,  liftMovementSpeed * Time.deltaTime, 0);
            leftRope.localScale += new Vector3(0, scaleFactor * Time.deltaTime, 0);
            rightRope.localScale += new Vector3(0, scaleFactor * Time.deltaTime, 0);
        }
    }
}
