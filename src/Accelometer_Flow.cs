/*
 * Each frame the object eases toward its starting local position shifted by the device's tilt
 * reading times 300.
 */
using UnityEngine;

public class Accelometer_Flow : MonoBehaviour
{
    #region Local Variables

    Transform thisT;
    Vector2 initPos;

    #endregion



    #region Methods

    void Start ()
    {
        thisT = transform;
        initPos = thisT.localPosition;
    }

    void Update ()
    {
        Vector2 targPos = initPos + new Vector2 (Input.acceleration.x * 300, Input.acceleration.y * 300);
        // Assigning a Vector2 here sets local z to 0.
        thisT.localPosition = Vector2.Lerp (thisT.localPosition, targPos, Time.deltaTime * 10);
    }
    #endregion
}
