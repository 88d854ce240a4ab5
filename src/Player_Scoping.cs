/*
 * Switches the player between a third-person camera and a scope camera, handles scope zoom from
 * buttons or a slider, and every frame casts a ray along the scope camera to classify what the
 * crosshair is on. The results go into public fields such as aimingAtEnemy, aimedEnemy, aimedPoint
 * and aimedBody for other components, and the crosshair turns red, green or yellow. Zoom limits
 * and camera anchors come from Player_Guns' current gun, which is set in Player_Guns' Awake before
 * this Start reads it. Entering the scope flips scoping at once but swaps the cameras only after a
 * 0.2 s coroutine; leaving the scope stops that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player_Scoping : MonoBehaviour
{
    public Camera thirdPersonCam;
    public Camera scopeCam;

    public GameObject scopeUI;
    public GameObject nonScopeUI;

    public Transform gunScopePoint;
    


    Vector3 initPosition;
    public bool scoping;
    public bool allowScopeMovement;
   
    public bool scopeToggle;

    [HideInInspector]
    public bool aimingAtEnemy;
    [HideInInspector]
    public bool isEnemyBoss;
    [HideInInspector]
    public bool aimingAtInnocent;
    [HideInInspector]
    public bool aimingAtDrone;

    [HideInInspector]
    public bool aimingAtSomething;
    /// <summary>
    /// Lerp rate for moving the third-person camera toward the scope point or its resting anchor.
    /// </summary>
    public float scopeSmoothSpeed = 10f;
    /// <summary>
    /// Cooldown in seconds between zoom steps from IncreaseZoom and DecreaseZoom.
    /// </summary>
    public float minZoomGap = 0.10f;

    public Transform aimedEnemy;
    public Transform aimedEnemyDouble;
    [HideInInspector]

    public Vector3 aimedPoint;

    [HideInInspector]

    public Vector3 aimedDirection;

    [HideInInspector]

    public GameObject aimedObject;

    public bool doubleShot;
    Player_Fire thePF;
    Player_Scope_Movement thePSM;
    Player_UI thePUI;
    Player_Enemy_Stats thePES;
    Reloading_Script theRS;
    public bool playingOnDevice;
    Player_Guns thePG;

    private float minZoom;
    private float maxZoom;
    private float zoomInc;
    /// <summary>
    /// Magnification; the scope field of view is 50 / currentZoom.
    /// </summary>
    public float currentZoom;

    public AudioSource scopeClick;
    /// <summary>
    /// Counts down to 0 after each zoom step; a step is accepted only when it is exactly 0.
    /// </summary>
    private float zoomTimer;

    public enum zoomType
    {
        Pinch,
        Slider
    }
    public zoomType zoomMethod;

    public Slider zoomSlider;
    /// <summary>
    /// The last slider value seen, used to play the click only when the value changes.
    /// </summary>
    float tempSliderVal;

    public Text currentZoomTxt;

    /// <summary>
    /// Zoom taken from the slider, eased toward the slider's target and copied into currentZoom.
    /// </summary>
    float zFactor;

    public LayerMask antiBullet;

    /// <summary>
    /// Set by HideUI; while it is true, Update leaves the scope and non-scope UI as HideUI set
    /// them.
    /// </summary>
    bool forceHidden;
    /// <summary>
    /// Handle of the pending ApplyScope run, stopped if the scope is left before the camera swap.
    /// </summary>
    Coroutine applyScopeRoutine;
    public Image crosshairIMG;

    public LayerMask enemBodyPartLayer;

    public Rigidbody aimedBody;

    public Start_Cinematics theSC;

    public LayerMask shootDetectionLayer;

    /// <summary>
    /// Set from a ray when not scoped, and keeps its old value when that ray hits nothing.
    /// </summary>
    public bool aimingAtEnemyNonScope;
    private void Awake()
    {
        playingOnDevice = true;
        
        thePUI = GetComponent<Player_UI>();
    }
    void Start()
    {
        thePSM = GetComponent<Player_Scope_Movement>();
        thePG = GetComponent<Player_Guns>();
        thePES = GetComponent<Player_Enemy_Stats>();
        theRS = GetComponent<Reloading_Script>();
        thePF = GetComponent<Player_Fire>();
        // Player_Guns picks currentGun in its Awake, which Unity runs before any Start, so it is
        // set here.
        minZoom = thePG.currentGun.minZoom;
        maxZoom = thePG.currentGun.maxZoom;
        // The range is covered in five equal steps: min 2 and max 12 give steps of 2.
        zoomInc = (maxZoom - minZoom) * 0.20f;
        tempSliderVal = zoomSlider.value;
       
        thirdPersonCam.enabled = true;
        thirdPersonCam.transform.position = thePG.currentGun.thirdCamPoint.position;
        thirdPersonCam.transform.eulerAngles = thePG.currentGun.thirdCamPoint.eulerAngles;
        initPosition = thirdPersonCam.transform.localPosition;
        gunScopePoint = thePG.currentGun.gunScopePoint;

        // The scene starts out of scope with both UI groups hidden; Update turns the non-scope UI
        // on in its first frame unless HideUI has hidden it.
        scopeCam.enabled = false;
        zFactor = 0;
        scoping = false;
        aimingAtEnemy = false;

        scopeUI.SetActive(false);
        nonScopeUI.SetActive(false);
    }

    public void Scope()
    {
        // Zoom limits are read again from the current gun on every toggle, and a zoom of 0 or less
        // starts at the gun's minimum.
        minZoom = thePG.currentGun.minZoom;
        maxZoom = thePG.currentGun.maxZoom;
        zoomInc = (maxZoom - minZoom) * 0.20f;
        if (currentZoom <= 0)
        {
            currentZoom = minZoom;
        }
        // Nothing is toggled while Player_Fire reports a shot in progress, though the zoom refresh
        // above still runs.
        if (thePF.takingShot)
            return;
        scoping = !scoping;
        if (scoping)
        {
            // allowScopeMovement is set at once, but the cameras and UI switch after 0.2 s of
            // scaled time.
            applyScopeRoutine = StartCoroutine(ApplyScope(0.20f));
        }
        else
        {            
            // Stopping the routine keeps a pending swap from turning the scope camera on after the
            // scope is left.
            StopCoroutine(applyScopeRoutine);
            scopeCam.enabled = false;
            thirdPersonCam.enabled = true;
            Debug.Log("Handling Cameras!");
        }
    }
    void Update()
    {
        if (scoping)
        {
            if (!thePUI.isPaused)
            {
                // While scoped and not paused, the third-person camera slides toward the gun's
                // scope point.
                thirdPersonCam.transform.position = Vector3.Lerp(thirdPersonCam.transform.position, gunScopePoint.position, scopeSmoothSpeed * Time.deltaTime);
                // Example: a zoom of 5 gives a field of view of 10 degrees.
                scopeCam.fieldOfView = 50 / currentZoom;
                if (zoomTimer > 0)
                {
                    zoomTimer -= Time.deltaTime;
                }

                // Clamping to exactly 0 matters because the zoom methods test zoomTimer == 0, and
                // a leftover negative value would block them.
                if (zoomTimer < 0)
                {
                    zoomTimer = 0;
                }
            }
        }
        else
        {
            // Outside the scope, the camera and UI state is forced every frame, so other changes
            // are undone unless forceHidden is set.
            scopeCam.enabled = false;
            thirdPersonCam.enabled = true;
            if (!forceHidden)
            {
                scopeUI.SetActive(false);
                nonScopeUI.SetActive(true);
            }
            allowScopeMovement = false;
           

            // Paused or cinematic frames leave the third-person camera where it is.
            if (!thePUI.isPaused && !theSC.showingCinematics)
            thirdPersonCam.transform.position = Vector3.Lerp(thirdPersonCam.transform.position, thePG.currentGun.thirdCamPoint.position, scopeSmoothSpeed * Time.deltaTime);
        }

        if (zoomMethod == zoomType.Slider)
        {

            // When Reloading_Script does not report readiness, the slider is held at 0.
            if (theRS.readyForSlider)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    zoomSlider.value++;
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    zoomSlider.value--;
                }


                if (tempSliderVal != zoomSlider.value)
                {
                    tempSliderVal = zoomSlider.value;
                    scopeClick.Play();
                }

                // The target zoom maps the slider value linearly onto the gun's range: value 5 of
                // max 10 with range 1..9 gives 5. Below 1 the zoom jumps straight to the target;
                // from 1 up it moves toward it at 10 units per second.
                if (zoomSlider.value < 1f)
                {
                    zFactor = ((zoomSlider.value / zoomSlider.maxValue) * (maxZoom - minZoom)) + minZoom;
                }
                else
                {
                    zFactor = Mathf.MoveTowards(zFactor, ((zoomSlider.value / zoomSlider.maxValue) * (maxZoom - minZoom)) + minZoom, Time.deltaTime * 10);
                }

                // Slider zoom drives the scope toggle: a zFactor of exactly 1 leaves the scope and
                // anything above 1 enters it. Both go through Scope, so the takingShot guard still
                // applies.
                if (zFactor == 1 && scoping)
                {
                    Scope();
                }

                if (zFactor > 1 && !scoping)
                {
                    Scope();
                }

                // The label shows the slider's target zoom, not the eased zFactor.
                currentZoomTxt.text = (((zoomSlider.value / zoomSlider.maxValue) * (maxZoom - minZoom)) + minZoom).ToString();

                currentZoom = zFactor;
            }
            else
            {
                zoomSlider.value = 0;
            }



        }

        if (scoping)
        {

            // The aim ray uses the scope camera's position and facing, and is used even while that
            // camera is disabled.
            Ray ray = new Ray(scopeCam.transform.position, scopeCam.transform.forward);
            aimedDirection = ray.direction;
            Debug.DrawRay(ray.origin, aimedDirection * 1000, Color.black);

            RaycastHit[] hits;
            RaycastHit hit;
            bool needsBodyPart = false;
            // Two enemy hits that come one right after the other in the hit list count as a double
            // shot. RaycastAll gives no ordering, so the hits are sorted nearest first.
            hits = Physics.RaycastAll(ray, 500f, shootDetectionLayer);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            if (hits.Length > 0)
            {
                doubleShot = false;
                int enemy = 0;
                int objectCount = 0;
                int enemFirstLastNum = 0;

                Transform first = null;
                Transform second = null;
                Vector3 firstAimedPoint = new Vector3(0, 0, 0);
                // enemy records whether a first Enemy hit was found, and enemFirstLastNum holds
                // its place in the sorted list. A later Enemy hit sets doubleShot true only at the
                // very next place and false anywhere else, so the last such hit decides: Enemy,
                // Enemy, Wall, Enemy ends false.
                foreach (RaycastHit x in hits)
                {
                    if (enemy == 0)
                    {
                        if (x.collider.tag == "Enemy")
                        {
                            enemy = 1;
                            first = x.collider.transform;
                            firstAimedPoint = x.point;
                            enemFirstLastNum = objectCount;
                            doubleShot = false;
                        }
                    }
                    else if (enemy == 1)
                    {
                        if (x.collider.tag == "Enemy")
                        {
                            if (enemFirstLastNum == objectCount - 1)
                            {
                                second = x.collider.transform;
                                doubleShot = true;
                            }
                            else if (enemFirstLastNum != objectCount - 1)
                            {
                                doubleShot = false;
                            }
                        }
                    }
                    objectCount++;
                }
              
                // A double shot aims at the nearer enemy's transform and hit point, keeps the
                // second enemy in aimedEnemyDouble, and sets isEnemyBoss.
                if (doubleShot)
                {
                    aimedEnemy = first;
                    aimedEnemyDouble = second;
                    aimedObject = null;
                    aimedPoint = firstAimedPoint;
                    aimingAtEnemy = true;
                    aimingAtInnocent = false;
                    aimingAtSomething = true;
                    isEnemyBoss = true;
                    aimingAtDrone = false;
                    crosshairIMG.color = Color.red;
                    needsBodyPart = true;
                }
                else
                {
                    // Without a double shot the flags are cleared here and then filled again by
                    // the single ray below.
                    aimingAtEnemy = false;
                    isEnemyBoss = false;
                    aimingAtSomething = false;
                    crosshairIMG.color = Color.yellow;
                
                }

            }
            else
            {
                doubleShot = false;
            }


                if (!doubleShot)
                {
                    // This single ray has no distance limit and uses Physics' default layer mask,
                    // not shootDetectionLayer.
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Enemy, Boss_Enemy and Drone count as enemy targets and Civilian as
                        // innocent; all four set aimedEnemy to the hit transform and turn the
                        // crosshair red or green.
                        if (hit.collider.tag == "Enemy")
                        {

                            aimedEnemy = hit.collider.transform;
                            aimedObject = null;
                            aimedPoint = hit.point;
                            aimingAtEnemy = true;
                            aimingAtInnocent = false;
                            aimingAtSomething = true;
                            isEnemyBoss = false;
                            aimingAtDrone = false;
                            crosshairIMG.color = Color.red;
                            needsBodyPart = true;
                        }
                        else if (hit.collider.tag == "Boss_Enemy")
                        {
                            aimedEnemy = hit.collider.transform;
                            aimedObject = null;
                            aimedPoint = hit.point;
                            aimingAtEnemy = true;
                            aimingAtInnocent = false;
                            aimingAtSomething = true;
                            isEnemyBoss = true;
                            aimingAtDrone = false;
                            crosshairIMG.color = Color.red;
                            needsBodyPart = true;
                        }
                        else if (hit.collider.tag == "Civilian")
                        {
                            aimedEnemy = hit.collider.transform;
                            aimedObject = null;
                            aimedPoint = hit.point;
                            aimingAtEnemy = false;
                            aimingAtInnocent = true;
                            aimingAtSomething = true;
                            isEnemyBoss = false;
                            aimingAtDrone = false;
                            crosshairIMG.color = Color.green;
                            needsBodyPart = true;
                        }
                        else if (hit.collider.tag == "Drone")
                        {
                            aimedEnemy = hit.collider.transform;
                            aimedObject = null;
                            aimedPoint = hit.point;
                            aimingAtEnemy = true;
                            aimingAtInnocent = false;
                            aimingAtSomething = true;
                            isEnemyBoss = false;
                            aimingAtDrone = true;
                            crosshairIMG.color = Color.red;
                            needsBodyPart = false;
                        }
                        else if (hit.collider.tag != "Bullet")
                        {
                            aimedPoint = hit.point;
                            aimedObject = hit.collider.gameObject;
                            aimingAtEnemy = false;
                            aimingAtInnocent = false;
                            isEnemyBoss = false;
                            aimingAtSomething = true;
                            aimingAtDrone = false;
                            crosshairIMG.color = Color.yellow;
                            needsBodyPart = false;

                        }


                        // Only people need a body part: a second ray of up to 2000 units against
                        // enemBodyPartLayer takes the Rigidbody of the part it hits, or null if it
                        // hits none. Drones and objects leave aimedBody unchanged.
                        if (needsBodyPart)
                        {
                            aimedDirection = ray.direction;

                            RaycastHit hit2;
                            if (Physics.Raycast(ray, out hit2, 2000f, enemBodyPartLayer))
                            {
                                aimedBody = hit2.collider.GetComponent<Rigidbody>();
                            }
                            else
                            {
                                aimedBody = null;
                            }
                        }
                    }
                    else
                    {
                        // When nothing is hit, every flag is cleared, while aimedPoint, aimedEnemy
                        // and aimedBody keep their last values.
                        aimingAtEnemy = false;
                        aimingAtInnocent = false;
                        aimingAtDrone = false;
                        isEnemyBoss = false;
                        aimingAtSomething = false;
                        crosshairIMG.color = Color.yellow;
                    }
                }
        }

        else
        {
            // Outside the scope only aimingAtEnemyNonScope is updated, and both Enemy and
            // Boss_Enemy tags count.
            Ray ray = new Ray(scopeCam.transform.position, scopeCam.transform.forward);
            aimedDirection = ray.direction;
            Debug.DrawRay(ray.origin, aimedDirection * 1000, Color.black);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                    if (hit.collider.tag == "Enemy"|| hit.collider.tag == "Boss_Enemy")
                    {
                        aimingAtEnemyNonScope = true;  
                    }
                    else
                    {
                        aimingAtEnemyNonScope = false;
                    }
            }
        
        }
    }

    /// <summary>
    /// allowScopeMovement turns true immediately, so Player_Scope_Movement snaps the player to the
    /// scope camera during the delay.
    /// </summary>
    IEnumerator ApplyScope(float f)
    {
        allowScopeMovement = true;
        yield return new WaitForSeconds(f);
        scopeCam.enabled = true;        
        thirdPersonCam.enabled = false;
        scopeUI.SetActive(true);
        nonScopeUI.SetActive(false);
    }

    /// <summary>
    /// Turns both cameras off while still showing the non-scope UI.
    /// </summary>
    public void DisableAllCams()
    {
        thirdPersonCam.enabled = false;
        scopeCam.enabled = false;
        scopeUI.SetActive(false);
        nonScopeUI.SetActive(true);
    }

    /// <summary>
    /// Enables the scope camera and then calls Scope, which flips scoping: if it was off, this
    /// enters the scope with its delayed swap; if it was on, it leaves; and during a shot nothing
    /// flips.
    /// </summary>
    public void EnableAllCams()
    {
        thirdPersonCam.enabled = false;
        scopeCam.enabled = true;
        Scope();
    }

    /// <summary>
    /// Switches to the scope camera without changing scoping or the UI.
    /// </summary>
    public void EnableCamsInScope()
    {
        thirdPersonCam.enabled = false;
        scopeCam.enabled = true;
    }

    /// <summary>
    /// Raises zoom by zoomInc, capped at maxZoom, then blocks further steps for minZoomGap seconds;
    /// for example, 11 with max 12 and step 2 ends at 12.
    /// </summary>
    public void IncreaseZoom()
    {
        if (zoomTimer == 0)
        {
            currentZoom += zoomInc;
            if (currentZoom > maxZoom)
            {
                currentZoom = maxZoom;
            }

            scopeClick.Play();
            zoomTimer = minZoomGap;
        }

    }

    /// <summary>
    /// Works like IncreaseZoom in the other direction, with minZoom as the floor.
    /// </summary>
    public void DecreaseZoom()
    { if (zoomTimer == 0)
        {
            currentZoom -= zoomInc;
            if (currentZoom < minZoom)
            {
                currentZoom = minZoom;
            }

            scopeClick.Play();
            zoomTimer = minZoomGap;
        }

    }

    /// <summary>
    /// Snaps the third-person camera to the current gun's anchor and sets its field of view back to
    /// 60.
    /// </summary>
    public void ResetThirdPersonCam()
    {
        thirdPersonCam.transform.position = thePG.currentGun.thirdCamPoint.position;
        thirdPersonCam.transform.eulerAngles = thePG.currentGun.thirdCamPoint.eulerAngles;
        thirdPersonCam.fieldOfView = 60;
    }

    /// <summary>
    /// true hides both UI groups and stops Update from showing them again; false shows only the
    /// group that matches the current scoping state.
    /// </summary>
    public void HideUI(bool flag)
    {
        scopeUI.SetActive(!flag && scoping);
        nonScopeUI.SetActive(!flag && !scoping);
        forceHidden = flag;
    }

    /// <summary>
    /// Sets the zoom slider to 0, hides the mission complete screen and reads purchased buffs from
    /// PlayerPrefs again through Player_Guns, then resets the fire follower and the enemy stat
    /// lists.
    /// </summary>
    public void ResetPlayer()
    {
        zoomSlider.value = 0;
        thePUI.missionCompleteScreen.SetActive(false);
        thePG.CheckForAbilities();
        thePF.ResetFollower();
        thePES.FillLists();
    }
}
