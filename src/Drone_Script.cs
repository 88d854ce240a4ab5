/*
 * Drives a drone or helicopter each physics step along a list of waypoints, in one of three
 * behaviours chosen by actions: scouting with a pause at each point, bombing that arms a countdown
 * at the final point and then explodes, or a chopper that waits until its passengers are dead or
 * sniping. Rotors spin until the drone is destroyed, and every intact drone rechecks whether it is
 * the last one standing. IncreaseReconIndex alone moves the waypoint index, advancing it, wrapping
 * it or, at the end of a non-cyclic path, possibly ending the game through Player_UI. DestroyDrone
 * and AntiGravityDestroyDrone break the drone into its rigidbody parts, and FreezeDrone halts its
 * motion.
 */
using UnityEngine;


public class Drone_Script : MonoBehaviour
{
    #region Public Variables

    [Header ("Movement")]
    public Transform[] rotors;
    /// <summary>
    /// Replaced in Start by every Rigidbody on this object and its children, so the Inspector value
    /// is not kept.
    /// </summary>
    public Rigidbody[] allParts;
    public Player_UI thePUI;
    public float rotorSpeed, movementSpeed;
    public Vector3 rotorAxis;
    /// <summary>
    /// Current scouting speed: reset to 0 at each new waypoint and ramped back toward
    /// movementSpeed, so each leg starts slowly.
    /// </summary>
    [HideInInspector] public float fakeMS;
    /// <summary>
    /// Once set, FixedUpdate does nothing more for this drone, and other drones leave it out of
    /// their live count.
    /// </summary>
    public bool isDestroyed;

    private Enemy_AI theEAI;

    [Header ("Actions")]
    public Transform[] reconPath;
    public bool cyclicPath;
    /// <summary>
    /// Index into reconPath of the waypoint being approached; changed only by IncreaseReconIndex.
    /// </summary>
    private int reconIndex;
    private Transform lastScoutPoint;
    public typeOfActions actions;

    [Header ("For Chopper")]
    public Enemy_AI[] chopperPassengers;
    public bool allPassengersDead;

    [Header ("For Bombing Drones")]
    public float startTimer;
    public float tempTimer;
    public enemyCharacteristics stats;
    /// <summary>
    /// Scouts face this until their last two waypoints; bombers overwrite it each step with the
    /// final waypoint.
    /// </summary>
    public Transform target;
    public Drone_Script[] allOtherDrones;
    /// <summary>
    /// One-shot guard: in scouting it keeps the advance from being scheduled more than once per
    /// waypoint, and in bombing it arms the bomb once.
    /// </summary>
    bool hasClickePic;
    /// <summary>
    /// True while at most one of the drones found at Start, this one included, is still intact.
    /// </summary>
    public bool isSpecial;
    /// <summary>
    /// Set by FreezeDrone or by a frozen chopper passenger; it blocks all movement and pauses the
    /// bomb countdown, and nothing in this class clears it.
    /// </summary>
    bool frozen;
    [Tooltip ("Only to be used in bomber drones")]
    public GameObject bombLED;
    /// <summary>
    /// Seconds left before a bomber explodes; loaded from droneBombTimer when the LED is armed and
    /// clamped at 0.
    /// </summary>
    float dTimer;
    public float droneBombTimer = 3;
    public float droneExplosionAnglesX;
    bool readyToExplode;
    public GameObject droneExplodeObj;
    public bool gameOverOnPathEnd;
    public string gameOverMSG = "Drones successfuly bombed the building.";
    public GameObject droneDestructionParticles;
    #endregion



    #region Local Variables

    /// <summary>
    /// Ramps up by 1 per second while flying and is reset to 0 while waiting, so every chopper
    /// departure starts from rest.
    /// </summary>
    float chopperSpeed;

    #endregion



    #region Enumerations

    /// <summary>
    /// alert and attacking have no case in FixedUpdate and fall through to the default log.
    /// </summary>
    public enum typeOfActions
    {
        scouting,
        alert,
        attacking,
        bombing,
        chopper
    }

    [System.Serializable]
    public class enemyCharacteristics
    {
        public bool canAttack;
        public int damage;
        public int health;
        public float responseTime = 4;
    }

    #endregion



    #region Common Methods

    private void Start ()
    {
        theEAI = GetComponent<Enemy_AI> ();
        allParts = GetComponentsInChildren<Rigidbody> ();

        // Bombers keep the LED off until they are armed at the target, while scouts show it from
        // the start.
        if (bombLED != null)
        {
            if (actions == typeOfActions.bombing)
            {
                bombLED.SetActive (false);
            }
            else if (actions == typeOfActions.scouting)
            {
                bombLED.SetActive (true);
            }
        }

        // The result includes this drone itself, which is why the last-drone check below tests for
        // at most one.
        allOtherDrones = FindObjectsOfType<Drone_Script> ();

        tempTimer = startTimer;
        if (droneDestructionParticles != null)
        {
            droneDestructionParticles.SetActive (false);
        }

    }

    private void FixedUpdate ()
    {
        if (!isDestroyed)
        {
            foreach (Transform rotor in rotors)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step, so each rotor turns
                // rotorSpeed degrees per second about rotorAxis.
                rotor.Rotate (rotorAxis * rotorSpeed * Time.deltaTime);
            }

            // Show-off drones only spin their rotors and update isSpecial; they neither move nor
            // act.
            if (!forShowOff)
            {
                switch (actions)
                {
                    case typeOfActions.scouting:
                        lastScoutPoint = reconPath[reconIndex];

                        // With a path of 5 points, indices 0 to 2 face target, and indices 3 and 4
                        // face the waypoint itself.
                        if (reconIndex < reconPath.Length - 2)
                        {
                            transform.LookAt (target);
                        }
                        else
                        {
                            transform.LookAt (lastScoutPoint);
                        }


                        if (fakeMS != movementSpeed)
                        {
                            // The ramp rate is 4 per second, so with movementSpeed 2 full speed is
                            // reached after half a second.
                            fakeMS = Mathf.MoveTowards (fakeMS, movementSpeed, Time.deltaTime * 4);
                        }

                        if (Vector3.Distance (transform.position, lastScoutPoint.position) > 1)
                        {
                            if (!frozen)
                            {
                                // Lerp covers fakeMS times the step of the remaining gap, so at
                                // speed 2 and a 0.02 s step the drone closes 4% per step and slows
                                // as it nears the point.
                                transform.position = Vector3.Lerp (transform.position, lastScoutPoint.position, fakeMS * Time.deltaTime);
                            }

                        }
                        else
                        {
                            if (!hasClickePic)
                            {
                                // Within 1 unit the drone waits 2 to 3 seconds before heading to
                                // the next point.
                                Invoke ("IncreaseReconIndex", Random.Range (2f, 3f));
                                hasClickePic = true;
                            }

                        }
                        break;

                    case typeOfActions.bombing:

                        lastScoutPoint = reconPath[reconIndex];
                        target = reconPath[reconPath.Length - 1];

                        if (Vector3.Distance (transform.position, target.position) > 1)
                        {
                            transform.LookAt (target);

                            if (Vector3.Distance (transform.position, lastScoutPoint.position) > 1)
                            {

                                if (!frozen)
                                {
                                    // Unlike scouting, this is a constant speed of four times
                                    // movementSpeed, and the next waypoint is taken as soon as one
                                    // is reached.
                                    transform.position = Vector3.MoveTowards (transform.position, lastScoutPoint.position, movementSpeed * Time.deltaTime * 4);

                                }
                            }
                            else
                            {
                                IncreaseReconIndex ();
                            }
                        }
                        else
                        {
                            // Near the target the drone tilts its pitch toward
                            // droneExplosionAnglesX and arms the bomb once.
                            transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (transform.localEulerAngles.x, droneExplosionAnglesX, Time.deltaTime * 10), transform.localEulerAngles.y, transform.localEulerAngles.z);
                            if (!hasClickePic)
                            {
                                EnableBombLED ();
                                hasClickePic = true;
                            }
                        }

                        if (readyToExplode)
                        {
                            if (!frozen)
                            {
                                if (dTimer > 0)
                                {
                                    dTimer -= Time.deltaTime;
                                }
                                else if (dTimer <= 0)
                                {
                                    dTimer = 0;
                                }

                                // Reaching 0 fires once: DestroyDrone sets isDestroyed, which
                                // stops all further FixedUpdate work.
                                if (dTimer == 0 && !isDestroyed)
                                {
                                    // The explosion is shown and the game-over call scheduled only
                                    // if the object exists and is still inactive; the drone breaks
                                    // apart either way.
                                    if (droneExplodeObj != null && !droneExplodeObj.activeSelf)
                                    {
                                        droneExplodeObj.SetActive (true);
                                        Destroy (droneExplodeObj, 2);

                                        Invoke ("GameOver", 1);
                                    }
                                    DestroyDrone ();
                                }
                            }
                        }

                        break;

                    case typeOfActions.chopper:

                        // n counts the passengers still holding the chopper, and each dead or
                        // sniping one lowers it; with 3 passengers, one dead and two sniping, n
                        // reaches 0 and the chopper leaves.
                        int n = chopperPassengers.Length;
                        int d = 0;
                        if (!allPassengersDead)
                        {
                            foreach (Enemy_AI e in chopperPassengers)
                            {
                                if (!e.isDead)
                                {
                                    if (e.isFrozen)
                                    {
                                        frozen = true;
                                    }

                                    if (e.customIdleState == (int)Enemy_AI.customIdle.Sniping)
                                        n--;

                                }
                                else
                                {
                                    n--;
                                    d++;
                                }

                                // d can equal the passenger count only after every passenger has
                                // been seen dead; after that the loop is skipped and n stays at
                                // the full count, which the allPassengersDead test below covers.
                                if (d == chopperPassengers.Length)
                                {
                                    allPassengersDead = true;
                                }
                            }
                        }


                        if (n == 0 || allPassengersDead)
                        {
                            lastScoutPoint = reconPath[reconIndex];

                            chopperSpeed = Mathf.MoveTowards (chopperSpeed, movementSpeed, Time.deltaTime * 1);

                            if (Vector3.Distance (transform.position, lastScoutPoint.position) > 1)
                            {
                                if (!frozen)
                                {
                                    transform.position = Vector3.MoveTowards (transform.position, lastScoutPoint.position, chopperSpeed * Time.deltaTime * 10);

                                    Vector3 relativePos = Vector3.Normalize (lastScoutPoint.position - transform.position);
                                    // Zeroing y keeps the chopper level, so it turns only about
                                    // the vertical axis.
                                    relativePos.y = 0;
                                    Quaternion targetRotation = Quaternion.LookRotation (relativePos);
                                    transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * 10);
                                }
                            }
                            else
                            {
                                IncreaseReconIndex ();
                            }
                        }
                        else
                        {
                            chopperSpeed = 0;
                        }

                        break;

                    default:
                        Debug.Log ("Drone - Unspecified Actions!");
                        break;
                }

            }

            int liveDrones = 0;

            foreach (Drone_Script d in allOtherDrones)
            {
                if (!d.isDestroyed)
                {
                    liveDrones++;
                }
            }

            // For example, 3 drones with 2 destroyed give liveDrones 1, so isSpecial becomes true.
            if (liveDrones <= 1)
            {
                isSpecial = true;
            }
            else
            {
                isSpecial = false;
            }
        }

    }
    #endregion



    #region Destruction Methods


    public void DestroyDrone ()
    {
        // The isDestroyed guard makes later calls do nothing, so the effects and forces are
        // applied once.
        if (!isDestroyed)
        {
            if (droneDestructionParticles != null)
            {
                droneDestructionParticles.SetActive (true);
            }

            if (GetComponent<AudioSource> () != null)
            {
                GetComponent<AudioSource> ().Stop ();
            }

            // Smoke is turned off after 5 seconds.
            Invoke ("StopSmoke", 5);

            if (bombLED != null)
            {
                bombLED.SetActive (false);
            }

            foreach (Rigidbody rb in allParts)
            {
                // Turning off the root box collider and turning on each part's own collider lets
                // the parts fall and collide separately.
                GetComponent<BoxCollider> ().enabled = false;
                rb.useGravity = true;

                rb.GetComponent<Collider> ().enabled = true;
                // Each part is pushed away from the root along the line between them, with strength
                // 90. The root itself, whose offset is zero, gets no push.
                rb.AddForce ((rb.transform.position - transform.position).normalized * 90, ForceMode.Impulse);
                // VelocityChange adds angular velocity directly, ignoring each part's mass and
                // inertia; the root likewise gets no spin.
                rb.AddTorque ((transform.position - rb.transform.position).normalized * 90, ForceMode.VelocityChange);
            }

            isDestroyed = true;
        }
    }

    /// <summary>
    /// Parts float upward with gravity off, with no particles, no sound stop and no LED change.
    /// </summary>
    public void AntiGravityDestroyDrone ()
    {
        if (!isDestroyed)
        {
            foreach (Rigidbody rb in allParts)
            {
                GetComponent<BoxCollider> ().enabled = false;
                rb.useGravity = false;
                rb.AddForce (Vector3.up * 10, ForceMode.Impulse);

                rb.GetComponent<Collider> ().enabled = true;
                isDestroyed = true;
            }
        }
    }

    void IncreaseReconIndex ()
    {
        fakeMS = 0;

        // For a 4-point path index 3 is the last, so it wraps to 0 if cyclicPath is set and
        // otherwise may end the game.
        if (reconIndex < reconPath.Length - 1)
        {
            reconIndex++;
            // hasClickePic is cleared when advancing or wrapping, so once a non-cyclic path has
            // ended, the end-of-path action does not repeat on later steps.
            hasClickePic = false;
        }
        else if (cyclicPath)
        {
            reconIndex = 0;
            hasClickePic = false;
        }
        else if (gameOverOnPathEnd)
        {
            if (actions == typeOfActions.chopper)
            {

                // A chopper ends the game at the path's end only while some passenger is still
                // alive.
                if (!allPassengersDead)
                {
                    GameOver ();
                }
            }
            else
            {
                GameOver ();
            }

        }
    }

    void EnableBombLED ()
    {
        bombLED.SetActive (true);
        // Arming starts the countdown that FixedUpdate runs while readyToExplode is set.
        dTimer = droneBombTimer;
        readyToExplode = true;
    }

    void GameOver ()
    {
        // Also reached by name, 1 second after a bomber's explosion.
        thePUI.GameOver (gameOverMSG);
    }

    public void FreezeDrone ()
    {
        frozen = true;
        // Zeroing movementSpeed also stops the scouting and chopper speed ramps.
        movementSpeed = 0;
    }

    void StopSmoke ()
    {
        if (droneDestructionParticles != null)
            droneDestructionParticles.gameObject.SetActive (false);
    }
    #endregion



    #region Show Off Variables

    public bool forShowOff;
    #endregion
}
