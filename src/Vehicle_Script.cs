/*
 * Drives a vehicle along an ordered list of waypoints in one of four modes set by config, and ties
 * passenger characters, game over and end-of-path effects to its progress. Start snaps the vehicle
 * to its start pose and prepares passengers. FixedUpdate counts down startDelay, then moves toward
 * pathPoints[pathIndex] through Movement until close enough, and calls IncreaseIndex either
 * directly or after a pause. IncreaseIndex advances the index and runs the events for each mode at
 * the new point, such as hiding picked passengers, revealing dropped ones or looping traffic. The
 * increasedOnce and calledOnce flags keep these steps from repeating while the vehicle stays at a
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Vehicle_Script : MonoBehaviour
{
    public Player_UI thePUI;
    /// <summary>
    /// Selects which branch of FixedUpdate and IncreaseIndex runs.
    /// </summary>
    public typeOfConfigs config;
    [Tooltip ("Delay in basic Functions")]
    public float startDelay;
    float initSD;
    public float speed;
    float relSpeed;
    public Transform startPoint;
    public Transform[] pathPoints;
    public Vector3 tyreRotationAxis;
    /// <summary>
    /// Index into pathPoints of the waypoint being driven toward; Start sets it and IncreaseIndex
    /// advances or rewinds it.
    /// </summary>
    [SerializeField]int pathIndex ;
    public passengers[] allPassengers;
    public string gameOverMessage;
    public float turnSpeed = 10f;
    public Transform[] tyres;
    /// <summary>
    /// Set on reaching a waypoint and cleared at the start of IncreaseIndex, so arriving schedules
    /// one index change however many physics steps the vehicle stays in range.
    /// </summary>
    bool increasedOnce ;
    public bool destroyVehicle;
    public GameObject destructionOBJ;
    public AudioSource destructionSound;
    public Material busMat;
    public Texture busBurnedTexture , busNormalTexture;
    public bool repetitiveTraffic = true;
    public bool waitingForSomeone;
    bool waitedSituation;
    /// <summary>
    /// Set in Start to the last passenger in allPassengers flagged waitedTarget; read only while
    /// waitedSituation is true.
    /// </summary>
    passengers waitedPassenger;
    public bool calledOnce;
    public Game_Time_Manager theGTMInstance;
    [Tooltip ("Only for Drive and Picker")]
        public float pauseAtPoints = 3f; 

    [Tooltip ("If enabled , will force the car to take nearest point on path as start point , works only in case of traffic config")]
    public bool takeNearestPoint;

    [Tooltip ("Making this true , will cause game over when vehicle's path ends")]
    public bool gameOverOnPathEnd;
    public float gameOverTime = 3f;

    [Tooltip ("USE ONLY IF U WANT VEHICLE TO ACT ACCORDING TO THE PLAYER'S SLOW MO")]
    public Player_Fire playerTakingFinal;

    public GameObject particleAtPathEnd;

    public bool makeCivilianRunAtEnd = false;
    public float civilianRunDelay;


    [System.Serializable]
    public class passengers
    {
        [Tooltip ("Used in Picker config")]
        public int pickPosition;
        [Tooltip ("Assign the passenger here !")]
        public GameObject passenger;
        [Tooltip ("Used in Picker")]
        public float pickDistance = 4f;
        public bool primeTarget;
        [Tooltip ("If this flag is true , that means the car is waiting for this passenger")]
        public bool waitedTarget;

        /// <summary>
        /// pickPosition and dropPosition are compared with pathIndex right after it advances, so
        /// the default of -1 never triggers a drop.
        /// </summary>
        [Tooltip ("Used in Dropper config")]
        public int dropPosition = -1;
        [Tooltip ("Other related objects that need to be turned off")]
        public GameObject[] relatedObjects;
        public float dropDelay;
    }
    public enum typeOfConfigs
    {
        picker,
        drive,
        traffic,
        dropper
    }

    // Start is called before the first frame update
    void Start()
    {
        theGTMInstance = Game_Time_Manager._instance;
        if(busNormalTexture != null)
        busMat.mainTexture = busNormalTexture;
        pathIndex = 0 ;
        
        // Only traffic vehicles with takeNearestPoint choose their start. The first loop keeps the
        // closest waypoint, and because dist starts at 1000, waypoints 1000 units or more away are
        // never picked and pathPoints[0] stays the choice.
        if(takeNearestPoint && config == typeOfConfigs.traffic)
        {
            relSpeed = speed;
            float dist = 1000;
            Transform theChosenOne = pathPoints[0];
            startPoint = theChosenOne;
            int chosenIndex = 0;
            foreach(Transform t in pathPoints)
            {
                // If the waypoint is nearer than a previous one, remember its position and transform.
                if(Vector3.Distance(transform.position , t.position) < dist)
                {
                    dist = Vector3.Distance(transform.position , t.position);
                    theChosenOne = t;
                }
            }
            // Counts the waypoints before the chosen one to recover its index; if the nearest is
            // the third entry, chosenIndex ends at 2.
            foreach(Transform t in pathPoints)
            {
                if(t != theChosenOne)
                    chosenIndex++;
                else
                    break;
            }

            pathIndex = chosenIndex;
            startPoint = theChosenOne;
        }
        else
        {relSpeed = 0f;}

        // With no start point, an empty GameObject is made at the vehicle's own pose, so the snap
        // below leaves it where it was placed.
        if(startPoint == null)
        {
            GameObject obj = new GameObject();
            startPoint = obj.transform;
            startPoint.position = transform.position;
            startPoint.eulerAngles = transform.eulerAngles;
        }
        initSD = startDelay;
        transform.position = startPoint.position;
        transform.eulerAngles = startPoint.eulerAngles;
        
        foreach(passengers p in allPassengers)
        {
            // Dropper passengers and their related objects start hidden and are revealed later by
            // DropMeAfter.
            if(config == typeOfConfigs.dropper)
            {
                foreach(GameObject obj in p.relatedObjects)
                {
                    obj.SetActive(false);
                }
                p.passenger.GetComponent<Enemy_Script>().MakeMeInvisibleFrozen(true);
                
            }

            if(p.waitedTarget)
            {
                waitedSituation = true;
                waitedPassenger = p;
            }
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep. Movement starts only on the
        // step after the delay drops below zero, so even a delay of zero costs one step.
        if(startDelay >= 0)
        {
            startDelay -= Time.deltaTime ;
        }
        else if(startDelay <= 0)
        {
            startDelay = 0f;

            if(config == typeOfConfigs.picker || config == typeOfConfigs.drive)
            {                
                // While a waited passenger exists, the vehicle holds still. The hold lifts if that
                // passenger is dead. Once the passenger comes within 1.5 units, it is hidden as if
                // boarded, and StartWaitingForNPC lifts the hold one second later.
                if(waitedSituation)
                {
                    waitingForSomeone = true;
                    
                        if(waitedPassenger.passenger.GetComponent<Enemy_Script>().isDead)
                        {
                            waitingForSomeone = false;
                        }
                        else if(Vector3.Distance(transform.position , waitedPassenger.passenger.transform.position) <= 1.5f)
                        {
                            waitedSituation = false;
                            waitedPassenger.passenger.GetComponent<Enemy_Script>().MakeMeInvisible(true);
                            waitedPassenger.waitedTarget = false;
                            StartCoroutine(StartWaitingForNPC());
                        }
                    
                }
                
                // Picker and drive vehicles count a waypoint as reached within 1 unit. They stop
                // while the first passenger's Enemy_AI is frozen, so allPassengers needs at least
                // one entry with that component.
                if(Vector3.Distance(transform.position , pathPoints[pathIndex].position) >= 1f)
                {

                    if(!allPassengers[0].passenger.GetComponent<Enemy_AI>().isFrozen && !waitingForSomeone)
                    {
                        Movement();
                    }
                }
                else
                {
                    if(!increasedOnce)
                    {
                        increasedOnce = true;
                        // Waits pauseAtPoints seconds at the waypoint before advancing.
                        Invoke("IncreaseIndex" , pauseAtPoints);
                    }
                }
            }
            else if(config == typeOfConfigs.traffic || config == typeOfConfigs.dropper)
            {                startDelay = 0f;

                // Traffic and dropper vehicles use a 1.5 unit radius and advance with no pause; if
                // playerTakingFinal is assigned, they halt once its bossShot is set.
                if(Vector3.Distance(transform.position , pathPoints[pathIndex].position) >= 1.5f)
                {
                    if(playerTakingFinal != null)
                    {
                        if(!playerTakingFinal.bossShot)
                        {
                             Movement();
                        }
                    }
                    else
                    {
                        Movement();
                    }
                }
                else
                {
                    if(!increasedOnce)
                    {
                        increasedOnce = true;
                        IncreaseIndex();
                    }
                }
            }

            // Picker vehicles end the game with no delay once the index reaches the last waypoint.
            // calledOnce is shared with the prime-target game over in IncreaseIndex, so only one
            // GameOver coroutine starts from either path.
            if(gameOverOnPathEnd)
            {
                if(config == typeOfConfigs.picker)
                {
                    if(pathIndex == pathPoints.Length - 1)
                    {
                        if(!calledOnce)
                        {
                            StartCoroutine(GameOver(0f));
                            calledOnce = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances to the next waypoint and fires the events tied to the new index; at the last
    /// waypoint it loops traffic or triggers end-of-path effects instead.
    /// </summary>
    void IncreaseIndex()
    {
        increasedOnce = false;

        if(pathIndex != pathPoints.Length -1)
        {
            pathIndex ++ ;

            if(config != typeOfConfigs.traffic)
            {
                foreach(passengers a in allPassengers)
                {
                    if(config == typeOfConfigs.picker)
                    {
                        Debug.Log(Vector3.Distance(transform.position , a.passenger.transform.position));
                        // A passenger is taken only when the new index equals its pickPosition and
                        // it is closer than pickDistance. A living passenger is hidden, and a
                        // prime target also ends the game after gameOverTime.
                        if(pathIndex == a.pickPosition && Vector3.Distance(transform.position , a.passenger.transform.position) < a.pickDistance)
                        {
                            if(a.primeTarget)
                            {
                                if(!a.passenger.GetComponent<Enemy_AI>().isDead)
                                {
                                    a.passenger.GetComponent<Enemy_Script>().MakeMeInvisible(true);

                                    if(!calledOnce)
                                    {
                                        StartCoroutine(GameOver(gameOverTime));
                                        calledOnce= true;                      
                                    }
                                }
                            }
                            else if(!a.primeTarget)
                            {
                                if(!a.passenger.GetComponent<Enemy_AI>().isDead)
                                {
                                    a.passenger.GetComponent<Enemy_Script>().MakeMeInvisible(true);
                                }
                            }

                        }
                    }

                    // Passengers whose dropPosition equals the new index are revealed after their
                    // own dropDelay.
                    if(config == typeOfConfigs.dropper)
                    {
                        if(pathIndex == a.dropPosition)
                        {
                            StartCoroutine(DropMeAfter(a.dropDelay , a));
                        }
                    }
                }
            }
            
        }
        else if(config == typeOfConfigs.traffic)
        {
            // Repeating traffic jumps straight back to the first waypoint's pose rather than
            // driving there.
            if(repetitiveTraffic && pathIndex == pathPoints.Length - 1)
            {
                pathIndex = 0 ;
                transform.position = pathPoints[0].position;
                transform.eulerAngles = pathPoints[0].eulerAngles;
            }
        }
        else
        {
            // Non-traffic vehicles at the last waypoint show the end particle and, if enabled,
            // start the civilian run timer.
            if(particleAtPathEnd != null)
            {
                particleAtPathEnd.SetActive(true);
            }

            if(makeCivilianRunAtEnd)
            {
                StartCoroutine(MakeCiviliansRunAfter(civilianRunDelay));
            }
        }
    }

    /// <summary>
    /// Waits f seconds. If destroyVehicle is set, it shows the destruction effect for one second,
    /// with the burned texture and speed zeroed so Movement neither moves nor spins tyres. Then it
    /// hands gameOverMessage to the player UI.
    /// </summary>
    IEnumerator GameOver(float f)
    {
        Debug.Log("I was called");
        yield return new WaitForSeconds(f);
        if(destroyVehicle)
        {
            destructionOBJ.SetActive(true);
            destructionSound.Play();
            busMat.mainTexture = busBurnedTexture;
            speed = 0;
            yield return new WaitForSeconds(1f);
            destructionOBJ.SetActive(false);
        }
        thePUI.GameOver(gameOverMessage);
    }

    IEnumerator StartWaitingForNPC()
    {
        yield return new WaitForSeconds(1);
        waitingForSomeone = false;
    }

    void Movement()
    {
        Vector3 direction = Vector3.Normalize(pathPoints[pathIndex].position - transform.position);
        // y is zeroed after normalizing, so the vector can be shorter than one; LookRotation uses
        // only its direction, which keeps the vehicle upright.
        direction.y = 0;

        Quaternion targetRot = Quaternion.LookRotation(direction);
        // The factor deltaTime * turnSpeed turns a share of the remaining angle each step; for
        // example, 0.02 * 10 turns 0.2 of it.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * turnSpeed);
        
        // Lerping toward one unit ahead with factor speed * deltaTime moves that many units per
        // step; speed 10 at a 0.02 s step moves 0.2 units. Lerp clamps the factor, so one step
        // never moves more than one unit.
        transform.position = Vector3.Lerp(transform.position, transform.position + transform.forward,speed * Time.deltaTime);

        foreach(Transform t in tyres)
        {
            // Tyres spin a fixed amount each step whatever the speed, as long as it is positive.
            if(speed > 0)
                t.Rotate(tyreRotationAxis*-50);
        }

    }

    /// <summary>
    /// Undoes Start's dropper setup for one passenger after f seconds.
    /// </summary>
    IEnumerator DropMeAfter(float f , passengers p)
    {
        yield return new WaitForSeconds(f);
        foreach(GameObject obj in p.relatedObjects)
        {
            obj.SetActive(true);
        }
        p.passenger.GetComponent<Enemy_Script>().MakeMeInvisibleFrozen(false);
    }

    IEnumerator MakeCiviliansRunAfter(float f)
    {
        yield return new WaitForSeconds(f);
        // Asks the Player_Fire on the player UI's object to make civilians within 25 units of the
        // vehicle run.
        thePUI.GetComponent<Player_Fire>().MakeCiviliansNearPointRun(transform.position , 25f);
    }
}
