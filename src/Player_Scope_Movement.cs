/*
 * Turns movement-pad input into scope camera rotation every frame, then makes the player's movable
 * transform, and the third-person camera when not scoped, follow that rotation. While the player
 * is scoped, not firing and not touching the pad, a random sway offset is added to the rotation
 * target and replaced on a timer, which makes the aim drift. Any pad input or leaving the scope
 * clears the sway. The scoping state comes from Player_Scoping, the shot state from Player_Fire
 * and the input scale from Player_UI. UpdateStability scales the sway from the values captured in
 * Start, so it must run after Start.
 */
using UnityEngine;

public class Player_Scope_Movement : MonoBehaviour
{
    Player_Guns thePG;
    public Movement_Pad theMP;
    public Transform scopeCam;
    public Transform thirdPersonCam;

    Player_Scoping thePS;
    Player_Fire thePF;
    Player_UI thePUI;

    public bool allowAimJizziness;

    /// <summary>
    /// Used as a lerp rate: each frame the camera covers Time.deltaTime * Sensitivity of the gap to
    /// its target.
    /// </summary>
    [Range(0, 10)]
    public float Sensitivity = 22f;
    [Tooltip ("The randomness in movement is created by this intensity")]
    public float scopeJizzStrength = 2f;
    [Tooltip("How mcuh the strength should change in 1 sec")]
    public float scopeJizzFrequency = 1f;

    /// <summary>
    /// The inspector sway settings, captured in Start. UpdateStability always scales from these, so
    /// repeated calls do not compound.
    /// </summary>
    float initSJS;
    float initSJF;

    float jizzinessDirX = 1;
    float jizzinessDirY = 1;
    /// <summary>
    /// Seconds until a new sway target is picked, reset to 1 / scopeJizzFrequency; for example, a
    /// frequency of 2 gives 0.5 s.
    /// </summary>
    float jizzTimer;


    float xRot;
    float yRot;
    public float yOffset;
    [Range(10f, 70f)]
    public float yRotLimit = 40;

    public Transform currentPlayerMovableTransform;

    public Vector2 deviation;
   
    public Vector3 posOffset;
    void Start()
    {
        thePS = GetComponent<Player_Scoping>();
        thePF = GetComponent<Player_Fire>();
        thePG = GetComponent<Player_Guns>();
        thePUI = GetComponent<Player_UI>();

        // A frequency of 0 leaves the timer at 0, which makes Update pick a new sway target on
        // every still frame.
        if(scopeJizzFrequency == 0)
        {
            jizzTimer = 0;
        }
        else
        {
            jizzTimer = 1 / scopeJizzFrequency;
        }

        initSJF = scopeJizzFrequency;
        initSJS = scopeJizzStrength;
    }

    void Update()
    {
        if (thePS.allowScopeMovement)
        {
            // Snaps the player to the scope camera before the camera turns this frame; the lerp at
            // the end of Update then runs on top of this.
            currentPlayerMovableTransform.eulerAngles = new Vector3(scopeCam.eulerAngles.x, scopeCam.eulerAngles.y + yOffset, scopeCam.eulerAngles.z);
        }

        // Horizontal input turns yaw and vertical input is subtracted from pitch, both scaled by
        // Player_UI.scopeFactor; for example, xVal 0.5 with scopeFactor 2 aims 1 degree more yaw.
        yRot = scopeCam.localEulerAngles.y + theMP.xVal * thePUI.scopeFactor;
        xRot = scopeCam.localEulerAngles.x - theMP.yVal * thePUI.scopeFactor;
        // Sway applies only while scoped, allowed and not mid-shot; every other path sets it and
        // the timer to zero.
        if (thePS.scoping && !thePF.takingShot)
        {
            if (allowAimJizziness)
            {
                if (theMP.xVal == 0 && theMP.yVal == 0)
                {
                    if (jizzTimer > 0)
                    {
                        jizzTimer -= Time.deltaTime;
                    }
                    else if (jizzTimer <= 0)
                    {
                        if (scopeJizzFrequency == 0)
                        {
                            jizzTimer = 0;
                        }
                        else
                        {
                            jizzTimer = 1 / scopeJizzFrequency;
                        }


                        // Each axis gets a random sign from a coin flip and a size between 70% and
                        // 100% of the strength: a strength of 2 gives an offset of 1.4 to 2
                        // degrees in either direction.
                        int r1 = Random.Range(0, 2);
                        int r2 = Random.Range(0, 2);
                        int l = 0; int m = 0;
                        if (r1 == 0)
                        {
                            l = -1;
                        }
                        else
                        {
                            l = 1;
                        }
                        if (r2 == 0)
                        {
                            m = -1;
                        }
                        else
                        {
                            m = 1;
                        }

                        float jizz1 = Random.Range(scopeJizzStrength * 0.7f, scopeJizzStrength);
                        float jizz2 = Random.Range(scopeJizzStrength * 0.7f, scopeJizzStrength);

                        jizzinessDirX = l * jizz1;
                        jizzinessDirY = m * jizz2;
                    }
                }
                else
                {
                    // Moving the pad drops the sway and zeroes the timer, so the next still frame
                    // picks a new target at once.
                    jizzinessDirX = 0;
                    jizzinessDirY = 0;
                    jizzTimer = 0;
                }
            }
            else
            {
                jizzinessDirX = 0;
                jizzinessDirY = 0;
                jizzTimer = 0;
            }
        }
        else
        {
            jizzinessDirX = 0;
            jizzinessDirY = 0;
            jizzTimer = 0;
        }

        // Eases toward the input target plus sway, with roll forced to 0.
        scopeCam.localEulerAngles = new Vector3(Mathf.Lerp(scopeCam.localEulerAngles.x, xRot + jizzinessDirX, Time.deltaTime * Sensitivity),
             Mathf.Lerp(scopeCam.localEulerAngles.y, yRot + jizzinessDirY, Time.deltaTime * Sensitivity),
            0);

        // Pitch is kept within -40..40 degrees and yaw within +/- yRotLimit, both around the
        // camera's local zero.
        scopeCam.localEulerAngles = new Vector3(ClampAngle(scopeCam.localEulerAngles.x, -40, 40), ClampAngle(scopeCam.localEulerAngles.y, -yRotLimit, yRotLimit), 0);       
        
        if (!thePS.scoping)
        {
            // Only outside the scope, the third-person camera eases toward the scope camera's
            // angles plus deviation at a fixed rate of 10. LerpAngle takes the short way across
            // 0/360.
            thirdPersonCam.eulerAngles = new Vector3(Mathf.LerpAngle(thirdPersonCam.eulerAngles.x, 
                scopeCam.eulerAngles.x + deviation.x, Time.deltaTime * 10), 
                Mathf.LerpAngle(thirdPersonCam.eulerAngles.y, 
                scopeCam.eulerAngles.y + deviation.y, Time.deltaTime*10),0);
        }

        currentPlayerMovableTransform.eulerAngles = new Vector3(Mathf.LerpAngle(currentPlayerMovableTransform.eulerAngles.x, scopeCam.eulerAngles.x, Time.deltaTime * 10),
          Mathf.LerpAngle(currentPlayerMovableTransform.eulerAngles.y, scopeCam.eulerAngles.y + yOffset, Time.deltaTime * 10),
            Mathf.LerpAngle(currentPlayerMovableTransform.eulerAngles.z, scopeCam.eulerAngles.z, Time.deltaTime * 10));
    }

    /// <summary>
    /// Clamps an angle to a range that may cross 0 by wrapping every value into 0..360 and
    /// comparing them on half circles. Traced with min -40 and max 40: 350 stays 350 (that is -10),
    /// 300 becomes 320 (-40) and 60 becomes 40. The result is in 0..360 form and is never negative.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        angle = Mathf.Repeat(angle, 360);
        min = Mathf.Repeat(min, 360);
        max = Mathf.Repeat(max, 360);
        bool inverse = false;
        var tmin = min;
        var tangle = angle;
        if (min > 180)
        {
            inverse = !inverse;
            tmin -= 180;
        }
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        var result = !inverse ? tangle > tmin : tangle < tmin;
        if (!result)
            angle = min;

        inverse = false;
        tangle = angle;
        var tmax = max;
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180)
        {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result)
            angle = max;
        return angle;
    }

    /// <summary>
    /// Stability is a percentage: 25 with a starting strength of 2 gives 1.5, and 100 sets strength
    /// and frequency to 0, so every sway offset becomes 0.
    /// </summary>
    public void UpdateStability(float stability)
    {
        scopeJizzStrength = initSJS * (100 - stability) / 100;
        scopeJizzFrequency = initSJF * (100 - stability) / 100;
    }
}
