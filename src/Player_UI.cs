/*
 * Runs the in-game HUD and game flow for a scoped-shooter player. Each frame Update computes the
 * scope zoom factor, ducks the music and schedules breathing while scoped, sets a scope glint from
 * the gun's yaw, shows the target distance in feet and fades night vision. It also samples FPS to
 * step quality down and, in zombie mode, drives the countdown and kill counter. Awake picks the
 * active Level_Stats manager, and Start fetches sibling player components, freezes time behind the
 * pre-mission screen, restores the saved hand, sound and music settings and applies quality.
 * GameOver and Mission_Complete lock each other out through shared flags; completion pays gold,
 * experience and counters into PlayerPrefs, and NextLevel, Reset and the menu shortcuts either
 * continue in this scene or leave it after restoring normal time.
 */
using UnityEngine;
using UnityEngine.UI;
using Homebrew;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class Player_UI : MonoBehaviour
{
    // Basics
    [Foldout("BASICS", true)]
    public float targetDistance;
    public Text enemyDistanceText;
    /// <summary>
    /// These player components are fetched from this same GameObject in Start, and the public
    /// thePSM and thePF fields are overwritten there as well.
    /// </summary>
    Player_Scoping thePS;
    Player_Enemy_Stats thePES;
    Player_Guns thePG;
    public Player_Scope_Movement thePSM;
    public Player_Fire thePF;
    public Slider scopeZoomSlider;
    /// <summary>
    /// Ratio of the gun's minimum zoom to the current zoom while scoped, and 1 otherwise; for
    /// example a minZoom of 10 at a currentZoom of 40 gives 0.25.
    /// </summary>
    public float scopeFactor;
    public GameObject pauseScreen;
    [Tooltip("The UI independent of both screens")]
    public GameObject[] allOtherUI;
    /// <summary>
    /// True while the pause screen is open; Pause flips it and freezes or resumes time to match.
    /// </summary>
    public bool isPaused = false;

    // Enemy detection
    [Foldout("ENEMY DETECTION", true)]
    public Material normalMaterial;
    public Material glowMaterial;
    public bool nightVisionAvailable;
    /// <summary>
    /// Decides whether Update eases the night-vision overlay toward 80 or back to 0; Start sets it
    /// to false.
    /// </summary>
    bool startNV = false;
    public ScreenOverlay nvOverlay;
    public NoiseAndScratches ng;
    public AudioSource nvSound;
    public Rain_System myRS;

    // Abilities
    [Header("Abilities")]
    public bool explosiveBullets = false;
    public Image explosionButton;
    public bool fireBullets = false;
    public Image fireButton;
    public bool suckBullets = false;
    public Image suckButton;
    public bool antiGravity = false;
    public Image agButton;
    /// <summary>
    /// Set by Tag_Kill and cleared by CompleteTaggedShot, always together with the tagging UI.
    /// </summary>
    public bool taggingEnemies = false;
    public GameObject specialPowersScreen, taggingUI;
    public bool highVelocity = false;
    public Image hvButton;
    public bool decoyMine = false;
    public Image dmButton;
    public Image scopeShine;
    /// <summary>
    /// Copied from Tag_Kill's argument each time tagging starts.
    /// </summary>
    public bool quickShot;           

    // game sequencing
    [Foldout("GAME SEQUENCING", true)]
    public GameObject missionFailScreen;
    public Text gameOverText;
    /// <summary>
    /// GameOver runs only while canGameOver is true and then clears both flags, and
    /// Mission_Complete clears canGameOver, so whichever ends the mission first locks the other out
    /// until NextLevel or Reset raises them again.
    /// </summary>
    public bool canGameOver = true;
    /// <summary>
    /// Set by GameOver and cleared again by Reset.
    /// </summary>
    public bool isPlayerKilled;
    public bool canMissionComplete = true;
    public GameObject missionCompleteScreen, missionCompleteScreenZombies;
    public GameObject noEnergyOnMissionComplete;
    public GameObject beforeMissionScreen;
    public Text beforeMissionScreenLevelTitleTxt;
    public Text beforeMissionScreenLevelDescTxt;
    /// <summary>
    /// The active level manager; Awake replaces it with the selected entry of allManagers when
    /// Info_Prompter exists, otherwise the inspector value is used.
    /// </summary>
    public Level_Stats theLS;
    
    // game UI
    [Foldout("GAME UI", true)]
    public Text missionNumberTxt;
    public Text currentMissionTxt;
    /// <summary>
    /// Refilled to the current gun's magazine size by ResetBullets and after the reload delay.
    /// </summary>
    public int bulletsRemaining;
    public Text bulletsRemainingText;
    public Reloading_Script theRS;
     
    // score items
    public Text missionCompletionBonusTxt;
    public Text headshotsBonusTxt;
    public Text accuracyBonusTxt;
    public Text totalAmountText;
    public Text zombiesKilledText;
    public Text zombiesRewardText;
    public Text fpsText;
    /// <summary>
    /// ShowFPS adds frames and seconds here and recomputes fps once per 1/updateRate seconds, so a
    /// rate of 2 gives a new reading every half second.
    /// </summary>
    int frameCount = 0;
    float dT = 0.0f;
    float fps = 0.0f;
    float updateRate = 2.0f;
    /// <summary>
    /// Fixed time step captured in Start, before anything here changes it, so Reset and Home can
    /// put it back.
    /// </summary>
    float initFixedDT;
    /// <summary>
    /// Set when Mission_Complete pays out. While true, Update no longer restarts the breathing
    /// sound or updates the zombie timer and kill text. NextLevel and Reset clear it.
    /// </summary>
    public bool missionCompleted = false;
    public Image missionCompleteSS_IMG;
    public Screenshot_Camera theSSC;
    public Loading_Manager theLM;

    // zombie
    public GameObject gameCompleteUI;
    /// <summary>
    /// Text children of gameTimer and zombieKillsCounter, looked up only in
    /// ApplyZombieModeSettings.
    /// </summary>
    Text timerText, zombieKillsText;
    public GameObject gameTimer, zombieKillsCounter;

    // for low-end devices - adaptive sampling
    [Foldout("QUALITY SETTINGS", true)]
    public Text qualityLevelTxt;
    public enum qualityLevels { Low, Mid, High };
    /// <summary>
    /// Starts at High in Start; ShowFPS steps it down on low frame rates and the parameterless
    /// ChangeQualitySettings cycles it.
    /// </summary>
    public qualityLevels currentQualityLevel;
    /// <summary>
    /// Seconds to wait before the next frame-rate check; the ChangeQualitySettings(level) overload
    /// resets it to 2, so each automatic drop is followed by a fresh wait.
    /// </summary>
    public float qualityDetectionDelay = 2f;
    public Camera thirdPersonCam, scopeCamera;
    public MotionBlur[] theMB;
    public VignetteAndChromaticAberration[] theVGA;
    bool runTimer = false;

    // mission managers
    [Foldout("MISSION MANAGERS", true)]
    public Level_Stats[] allManagers;
    public Level_Stats zombieManager;

    // zombie variables
    public bool inZombieMode;
    /// <summary>
    /// Update shows this count, and Mission_Complete pays 20 gold per kill in zombie mode.
    /// </summary>
    public int zombieKills = 0;

    // maintenance items variables
    [Foldout("MAINTENANCE ITEMS", true)]
    public GameObject maintenanceUI;
    public GameObject noMaintenanceItems_Start, maintenanceItems_Start;
    public Text currentMaintenanceName, currentMaintenanceDuration;
    /// <summary>
    /// Indexed 0 to 10 by the item-name switches in the maintenance methods, so the array order
    /// must match those cases.
    /// </summary>
    public Button[] maintenanceButtons;
    public Image selectedItemIMG;
    public RectTransform addMoreBTN;

    // new settings variables
    [Foldout("SETTINGS", true)]
    public Music_Manager theMM;
    /// <summary>
    /// Hand, sound and music preferences; SetSettings saves them as a three-letter string and
    /// GetSettings restores them in Start.
    /// </summary>
    public bool rightHanded = true;
    public Pause_Manager thePM;
    public bool soundsOn = true, musicOn = true;
    /// <summary>
    /// Used by SwapControlsPause: the right-handed layout puts the slider and handle at the Left
    /// pair and the shoot and reload buttons at their Right pairs, and left-handed does the
    /// reverse.
    /// </summary>
    public Vector2 sliderPosRight, sliderPosLeft;
    public Vector2 sliderHandlePosRight, sliderHandlePosLeft;
    public RectTransform shootBTN, reloadBTN;
    public Vector2 shootBtnPosRight, shootBtnPosLeft;
    public Vector2 reloadBtnPosRight, reloadBtnPosLeft;

    // sounds
    [Foldout("SOUNDS", true)]
    public AudioSource forwardTap;
    [Foldout("SOUNDS", true)]
    public AudioSource backTap;
    public AudioSource breathingSound;
    /// <summary>
    /// Seconds until the breathing sound replays while scoped; each time it plays, Update picks a
    /// new value between 4 and 7.
    /// </summary>
    public float breathtimer;
    /// <summary>
    /// Lets the scope-out branch in Update run once per scope-out instead of every frame.
    /// </summary>
    bool scopedOutOnce = false;


    /// <summary>
    /// Runs before Start, so the mode chosen here sets inZombieMode before ApplyQualitySettings
    /// reads it and sets theLS before ShowMissionStartScreen uses it.
    /// </summary>
    private void Awake()
    {
        if (Info_Prompter.Instance != null)
        {
            // turn off all the managers first
            foreach (Level_Stats ls in allManagers)
            {
                ls.gameObject.SetActive(false);
                ls.transform.parent.gameObject.SetActive(false);
            }
            // enable the selected one
            theLS = allManagers[Info_Prompter.Instance.currentlySelectedMode];
            theLS.gameObject.SetActive(true);
            theLS.transform.parent.gameObject.SetActive(true);

            // zombie mode
            if (theLS == zombieManager)
            {
                inZombieMode = true;
                ApplyZombieModeSettings();
            }
            else
            {
                gameTimer.SetActive(false);
                zombieKillsCounter.SetActive(false);
            }
        }
        else
        {
            // Without Info_Prompter the inspector-assigned theLS decides the mode, with the same
            // zombie check.
            if (theLS == zombieManager)
            {
                inZombieMode = true;
                ApplyZombieModeSettings();
            }
            else
            {
                gameTimer.SetActive(false);
                zombieKillsCounter.SetActive(false);
            }
        }
    }
    void ApplyZombieModeSettings()
    {
        // Removes the skybox, turns fog on, paints both camera backgrounds with the fog colour and
        // sets both far clip planes to 80 units.
        RenderSettings.skybox = null;
        RenderSettings.fog = true;
        gameTimer.SetActive(true);
        zombieKillsCounter.SetActive(true);
        // Caches the first child Text of each counter for Update to write into.
        timerText = gameTimer.transform.GetChild(0).GetComponent<Text>();
        zombieKillsText = zombieKillsCounter.transform.GetChild(0).GetComponent<Text>();
        thirdPersonCam.backgroundColor = RenderSettings.fogColor;
        scopeCamera.backgroundColor = RenderSettings.fogColor;
        thirdPersonCam.farClipPlane = 80f;
        scopeCamera.farClipPlane = 80f;
    }
    void Start()
    {
        // Shows a dash until something has been aimed at.
        enemyDistanceText.text = "-";
        initFixedDT = Time.fixedDeltaTime;      // by default it is 0.02

        currentQualityLevel = qualityLevels.High;
        qualityLevelTxt.text = currentQualityLevel.ToString() + " Quality";

        thePS = GetComponent<Player_Scoping>();
        thePG = GetComponent<Player_Guns>();
        thePSM = GetComponent<Player_Scope_Movement>();
        thePES = GetComponent<Player_Enemy_Stats>();
        theRS = GetComponent<Reloading_Script>();
        thePF = GetComponent<Player_Fire>();

        isPaused = false;
        missionFailScreen.SetActive(false);
        missionCompleteScreen.SetActive(false);
        missionCompleteScreenZombies.SetActive(false);
        gameCompleteUI.SetActive(false);
        // Freezes time until StartGame; it needs theLS, which Awake has already settled.
        ShowMissionStartScreen();
        pauseScreen.SetActive(false);
        taggingUI.SetActive(false);

        maintenanceUI.SetActive(false);
        selectedItemIMG.gameObject.SetActive(false);
        foreach (Button b in maintenanceButtons)
        {
            b.gameObject.SetActive(false);
        }
        // With night vision the noise effect starts off, the overlay starts at zero intensity and
        // the rain system is looked up for ForceThunder and StopForceThunder.
        if (nightVisionAvailable)
        {
            ng.enabled = false;
            startNV = false;
            nvOverlay.intensity = 0f;
            myRS = FindObjectOfType<Rain_System>();

        }
        // Settings start from right-handed High defaults; GetSettings then applies the saved
        // string through the same toggles the pause menu uses, and each toggle flips its field
        // from this starting value.
        currentQualityLevel = qualityLevels.High;
        rightHanded = true;
        GetSettings();
        // Applied last so the far clip planes reflect the quality level and the zombie-mode flag
        // from Awake.
        ApplyQualitySettings();
    }
    void Update()
    {
        // change the zoomfactor when scoping
        if (thePS.scoping)
        {
            // While scoped, the music is ducked every frame and the scope-out branch is re-armed
            // for the next time the scope is left.
            scopedOutOnce = false;
            // Example: a gun minZoom of 10 at currentZoom 40 gives a scopeFactor of 0.25.
            scopeFactor = thePG.currentGun.minZoom / thePS.currentZoom;
            if (musicOn)
            {
                theMM.GetMusic("BG_1").volume = 0.01f;
            }
            // The countdown can dip below zero for one frame, and the next frame pins it to
            // exactly 0, the only value that triggers a breath. A timer that is already 0 plays a
            // breath on the first scoped frame.
            if (breathtimer > 0)
            {
                breathtimer -= Time.deltaTime;
            }
            else
            {
                breathtimer = 0f;
            }
            if (breathtimer == 0f && !missionCompleted)
            {
                breathingSound.Play();
                breathtimer = Random.Range(4f, 7f);
            }

            // get the rotation of the reticle yu are aiming at
            Vector3 tRotVect = new Vector3(0, 0, thePG.currentGun.transform.eulerAngles.y * 4f);
            // The yaw times four is clamped to the arc from -100 through 0 to 100 degrees, stored
            // as 260..360 and 0..100, then shifted by 100. For example, 300 stays 300 and becomes
            // 400, while 150 lies outside the arc, ends as 100 and becomes 200.
            tRotVect.z = ClampAngle(tRotVect.z, -100, 100);
            tRotVect.z += 100;
            scopeShine.transform.localEulerAngles = tRotVect;
            // The rotation above has already used the unwrapped value, so this wrap only feeds the
            // alpha: 400 becomes 40.
            if (tRotVect.z >= 360)
            {
                tRotVect.z = tRotVect.z % 360;
            }
            float tVal = 0;
            // Alpha rises from 0 at 0 to 1.25 at 100 and falls back to 0 at 200, peaking where the
            // clamped angle was 0; 40 gives 0.5, and 150 (from a clamped 50) gives |150 - 200| /
            // 80 = 0.625.
            if (tRotVect.z <= 100)
            {
                tVal = tRotVect.z / 80f;
            }
            else
            {
                tVal = Mathf.Abs(tRotVect.z - 200f) / 80f;
            }
            scopeShine.color = new Color(1, 1, 1, tVal);
        }
        else
        {
            scopeFactor = 1;
            if (!scopedOutOnce)
            {
                // Restores the music volume and stops breathing once, when the scope is first
                // left.
                scopedOutOnce = true;
                // As everywhere else, music switched off in the settings stays off.
                if (musicOn)
                {
                    theMM.GetMusic("BG_1").volume = 0.06f;
                }
                breathingSound.Stop();
            }
        }

        // show the distance to the target
        if (thePS.aimingAtEnemy)
        {
            if (thePS.aimedEnemy != null)
            {
                // With an enemy 50 units away the text reads 328.0ft (50 × 2 × 3.28). If
                // aimedEnemy is null the text keeps its last value.
                targetDistance = Vector3.Distance(transform.position, thePS.aimedEnemy.position);
                // convert it into feet
                enemyDistanceText.text = ((targetDistance * 2 * 3.28f)).ToString("F1") + "ft";
            }
        }
        else if (thePS.aimingAtSomething)
        {
            // Same conversion for a non-enemy hit point.
            targetDistance = Vector3.Distance(transform.position, thePS.aimedPoint);
            // convert it into feet
            enemyDistanceText.text = ((targetDistance * 2 * 3.28f)).ToString("F1") + "ft";
        }

        // pause screen invoked here
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While scoped, Pause only leaves the scope, so a second press opens the pause screen.
            Pause();
        }
        // Lerping with Time.deltaTime × 4 closes a fraction of the remaining gap each frame, so
        // the intensity eases toward 80 or 0 instead of jumping.
        if (nightVisionAvailable)
        {
            if (startNV)
            {
                // enable NV effect
                nvOverlay.intensity = Mathf.Lerp(nvOverlay.intensity, 80, Time.deltaTime * 4f);
            }
            else
            {
                // disable NV effect
                nvOverlay.intensity = Mathf.Lerp(nvOverlay.intensity, 0f, Time.deltaTime * 4f);
            }
        }

        // show the real time fps
        ShowFPS();

        // Timer and kill text stop updating once the mission is completed.
        if (!missionCompleted)
        {
            if (gameTimer.activeSelf)
            {
                if (theLS.allowTimer)
                {
                    // Remaining time is the level's completion time minus Player_Fire's elapsed
                    // timerTime; 90 and 30.5 show 59.50 with the usual two fixed-point decimals.
                    if (theLS.GetCurrentLevel().levelCompletionTime - thePF.timerTime > 0)
                    {
                        timerText.text = (theLS.GetCurrentLevel().levelCompletionTime - thePF.timerTime).ToString("F");
                    }
                    else
                    {
                        // When time runs out the text is hidden; in zombie mode this ends the
                        // round through Mission_Complete, whose guards keep later frames from
                        // paying out again.
                        timerText.gameObject.SetActive(false);
                        if (inZombieMode)
                        {
                            Mission_Complete();
                        }
                    }
                }
                else
                {
                    // With allowTimer off the whole timer is hidden, so this block is skipped on
                    // later frames.
                    gameTimer.SetActive(false);
                }
            }
            if (zombieKillsCounter.activeSelf)
            {
                zombieKillsText.text = zombieKills.ToString();
            }
        }
    }
    public void Explosive_Bullets()
    {
        explosiveBullets = !explosiveBullets;
        if (explosiveBullets)
        {
            explosionButton.color = Color.green;
        }
        else
        {
            explosionButton.color = Color.red;
        }
    }
    public void Fire_Bullets()
    {
        fireBullets = !fireBullets;
        if (fireBullets)
        {
            fireButton.color = Color.green;
        }
        else
        {
            fireButton.color = Color.red;
        }
    }
    public void Sucking_Bullets()
    {
        suckBullets = !suckBullets;
        if (suckBullets)
        {
            suckButton.color = Color.green;
        }
        else
        {
            suckButton.color = Color.red;
        }
    }
    public void Anti_Gravity_Bullets()
    {
        antiGravity = !antiGravity;
        if (antiGravity)
        {
            agButton.color = Color.green;
        }
        else
        {
            agButton.color = Color.red;
        }
    }
    public void HighVelocityShot()
    {
        highVelocity = !highVelocity;
        if (highVelocity)
        {
            hvButton.color = Color.green;
        }
        else
        {
            hvButton.color = Color.red;
        }
    }
    /// <summary>
    /// Starts tagging mode and stores whether this is a quick shot; CompleteTaggedShot ends it.
    /// </summary>
    public void Tag_Kill(bool qS)
    {
        quickShot = qS;
        taggingEnemies = true;
        taggingUI.SetActive(true);
    }
    public void CompleteTaggedShot()
    {
        taggingEnemies = false;
        taggingUI.SetActive(false);
    }
    public void Decoy_Mine_Bullets()
    {
        decoyMine = !decoyMine;
        if (decoyMine)
        {
            dmButton.color = Color.green;
        }
        else
        {
            dmButton.color = Color.red;
        }
    }
    public void PlayBodyHit()
    {
        // Looks up Player_Fire on each call instead of using the cached thePF.
        GetComponent<Player_Fire>().bodyHit.Play();
    }
    public void MakeNearbyCiviliansRun(Vector3 pt)
    {
        // Asks Player_Enemy_Stats for civilians within 40 units of the point and tells each one to
        // run from that point; an empty list does nothing.
        List<Enemy_AI> civs = thePES.FindCiviliansNearPoint(pt, 40.0f);
        foreach (Enemy_AI ai in civs)
        {
            ai.MakeCiviliansRun(pt);
        }
    }
    public void ForceThunder()
    {
        // Only touches myRS when night vision is available, because Start looks the rain system up
        // only in that case.
        if (nightVisionAvailable)
        {
            myRS.LightningSlowed();
        }
    }
    public void StopForceThunder()
    {
        if (nightVisionAvailable)
        {
            myRS.LightingExit();
        }
    }
    /// <summary>
    /// Clamps an angle in degrees to the arc running from min up to max, after wrapping all three
    /// into 0..360 with Mathf.Repeat. Each half folds values above 180 and uses the inverse flag to
    /// tell which side of a bound the angle lies on. Inside the arc the wrapped angle is returned,
    /// so -60 comes back as 300. Outside it, a wrapped bound is returned.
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
        // With min -100 (260) and angle 300, both are folded, the flags cancel, and 120 > 80
        // passes. With angle 150 only min is folded, 150 < 80 fails, and the angle becomes 260.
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

        // Continuing with 260 against max 100: it folds to 80, 80 > 100 fails, and the result is
        // 100. An angle of 300 folds to 120, 120 > 100 holds, and it stays.
        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result)
            angle = max;
        return angle;
    }
    void ShowFPS()
    {
        // Once more than 1/updateRate seconds have built up, frames are divided by seconds. With
        // updateRate 2, 30 frames over 0.52 s give about 57.7 fps, and 0.02 s carries into the
        // next window.
        frameCount++;
        dT += Time.deltaTime;
        if (dT > 1.0 / updateRate)
        {
            fps = frameCount / dT;
            frameCount = 0;
            dT -= 1.0f / updateRate;
        }
        fpsText.text = fps.ToString("F1");
        // After the delay, and only while Player_Fire allows sampling, a reading under 20 fps
        // drops one quality level. The overload resets the delay to 2 s, so the next drop waits
        // for fresh readings. At Low there is nothing left to drop, so the counter turns red
        // instead.
        if (qualityDetectionDelay > 0)
        {
            qualityDetectionDelay -= Time.deltaTime;
        }
        else
        {
            if (thePF.allowFPSSampling)
            {
                // Pinning the delay at 0 keeps the check running each frame until a drop restarts
                // the wait.
                qualityDetectionDelay = 0f;

                if (fps < 20f)
                {
                    if (currentQualityLevel == qualityLevels.High)
                    {
                        ChangeQualitySettings(qualityLevels.Mid);
                    }
                    else if (currentQualityLevel == qualityLevels.Mid)
                    {
                        ChangeQualitySettings(qualityLevels.Low);
                    }
                    else if (currentQualityLevel == qualityLevels.Low)
                    {
                        fpsText.color = Color.red;
                    }
                }
                else
                {
                    fpsText.color = Color.white;
                }
            }
        }
    }
    public void Reload()
    {
        // Resets the zoom slider and leaves the scope before the reload starts. bulletsRemaining
        // is refilled only after the gun's timeBetweenShots has passed.
        Debug.Log("Reloading the Gun!");
        forwardTap.Play();
        scopeZoomSlider.value = 0f;
        if (thePS.scoping)
        {
            thePS.Scope();
        }
        theRS.Reload();
        StartCoroutine(updateBulletsAfter(thePG.currentGun.gunStats.timeBetweenShots));
    }
    IEnumerator updateBulletsAfter(float g)
    {
        // WaitForSeconds counts scaled time, so the refill and the re-enabling of the third-person
        // camera wait while time is frozen.
        yield return new WaitForSeconds(g);
        bulletsRemaining = thePG.currentGun.gunStats.magazineSize;

        thePS.thirdPersonCam.enabled = true;
    }
    public void ResetBullets()
    {
        bulletsRemaining = thePG.currentGun.gunStats.magazineSize;
    }
    public void Reset()
    {
        // Replays the level by reloading scene 1 when the saved Player_Energy covers the level's
        // energyCost; 5 energy against a cost of 2 saves 3, while 1 against 2 only opens the
        // no-energy screen.
        forwardTap.Play();
        // check for the number of choices left
        int tChoicesLeft = PlayerPrefs.GetInt("Player_Energy");
        Debug.Log("Player's energy = " + tChoicesLeft);
        if (tChoicesLeft >= theLS.GetCurrentLevel().energyCost)
        {
            if (Info_Prompter.Instance != null)
            {
                // store the current level
                Info_Prompter.Instance.currentlySelectedMissionIndex = theLS.selectedLevel - 1; // because we are incrementing it just before calling reset
            }
            // reduce the number of choices left by the level's energy cost
            tChoicesLeft = tChoicesLeft - theLS.GetCurrentLevel().energyCost;
            PlayerPrefs.SetInt("Player_Energy", tChoicesLeft);

            // Time scale, the fixed step and Game_Time_Manager's fake scale are global, so they go
            // back to normal before the reload. LoadScene does not end this method, so the resets
            // below still run.
            Time.timeScale = 1;
            Time.fixedDeltaTime = initFixedDT;
            Game_Time_Manager._instance.fakeTimeScale = 1f;
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            isPlayerKilled = false;
            missionCompleted = false;
            canGameOver = true;
            missionCompleteScreen.SetActive(false);
        }
        else
        {
            noEnergyOnMissionComplete.SetActive(true);
        }
    }
    public void BuyEnergy()
    {
        forwardTap.Play();
        HideNoEnergyScreen();

        // With Info_Prompter the flags send the main menu straight to its energy screen through
        // Home. Without it, 2 is added to the saved Player_Exp instead.
        if (Info_Prompter.Instance != null)
        {
            Info_Prompter.Instance.goToMissionScreenDirectly = false;
            Info_Prompter.Instance.goToUpgradeScreenDirectly = false;
            Info_Prompter.Instance.goToEnergyScreenDirectly = true;
            Home();
        }
        else
        {
            int tExpNo = PlayerPrefs.GetInt("Player_Exp");
            PlayerPrefs.SetInt("Player_Exp", tExpNo + 2);
        }
    }
    public void StartGame()
    {
        // Ends the frozen pre-mission state from ShowMissionStartScreen, undoes its music ducking
        // and, if analytics exist, reports the level with code 1.
        Time.timeScale = 1;

        if (musicOn)
        {
            theMM.GetMusic("BG_1").volume = 0.06f;              // restoring back the sound
        }

        beforeMissionScreen.SetActive(false);
        if (Firebase_Analytics_Manager._instance != null)
        {
            Firebase_Analytics_Manager._instance.AnalyticsLevelStart(theLS.GetCurrentLevel().shortDescription, 1);
        }
        forwardTap.Play();
    }
    public void Home()
    {
        // Restores normal time like Reset, then hands the switch to Main_Menu to the loading
        // manager.
        backTap.Play();
        Time.timeScale = 1;
        Time.fixedDeltaTime = initFixedDT;
        Game_Time_Manager._instance.fakeTimeScale = 1f;
        theLM.StartLoadingScene("Main_Menu");
    }
    public void GameOver(string txt)
    {
        // Only the first call in a mission acts. It ducks the music and every non-null sound to
        // 0.01, reports code 3 and plays the failure sound from the time-independent list. It then
        // shows txt on the fail screen and clears both end flags.
        if (canGameOver)
        {
            if (musicOn)
            {
                theMM.GetMusic("BG_1").volume = 0.01f;
            }
            if (soundsOn)
            {
                foreach (AudioSource a in theMM.allSounds)
                {
                    if (a != null)
                    {
                        a.volume = 0.01f;
                    }
                }
            }
            if (Firebase_Analytics_Manager._instance != null)
            {
                Firebase_Analytics_Manager._instance.AnalyticsLevelStart(theLS.GetCurrentLevel().shortDescription, 3);
            }
            theMM.GetTimeIndependentSound("Level_Failed").Play();

            gameOverText.text = txt;
            missionFailScreen.SetActive(true);
            isPlayerKilled = true;
            canGameOver = false;
            canMissionComplete = false;
        }
    }
    public void GameOverAfter(string txt, float f)
    {
        // Waits f seconds of scaled time. canGameOver is checked when the delay ends rather than
        // when it is scheduled, so a completion in between cancels the failure.
        StartCoroutine(GameOverAftertTime(txt, f));
    }
    IEnumerator GameOverAftertTime(string msg, float f)
    {
        yield return new WaitForSeconds(f);
        GameOver(msg);
    }
    public void Mission_Complete()
    {
        // Runs once per mission and not after a game over. It ducks audio, plays the completion
        // sound, stops automatic completion in Player_Enemy_Stats, reports code 2 and then pays
        // out by mode.
        if (!missionCompleted && canMissionComplete)
        {
            if (musicOn)
            {
                theMM.GetMusic("BG_1").volume = 0.01f;
            }
            if (soundsOn)
            {
                foreach (AudioSource a in theMM.allSounds)
                {
                    if (a != null)
                    {
                        a.volume = 0.01f;
                    }
                }
            }
            theMM.GetTimeIndependentSound("Level_Complete").Play();
            // stop the random shooting AI
            thePES.StopAutomaticMissionCompletion();

            canGameOver = false;
            if (Firebase_Analytics_Manager._instance != null)
            {
                Firebase_Analytics_Manager._instance.AnalyticsLevelStart(theLS.GetCurrentLevel().shortDescription, 2);
            }
            if (!inZombieMode)
            {
                // mission bonus
                int checkAmount = 0;
                // The mission bonus is paid only when this level is beyond its manager's saved
                // progress index: index 4 and level 5 pay completionAmount, and replaying level 3
                // pays 0. NextLevel raises the index later, so this sees the value from before
                // this win. Other managers compare against 0.
                if (theLS.managerName == "Primary")
                {
                    checkAmount = PlayerPrefs.GetInt("_primaryMissionsIndex");
                }
                else if (theLS.managerName == "Secondary")
                {
                    checkAmount = PlayerPrefs.GetInt("_secondaryMissionsIndex");
                }
                bool isHigh = false;
                if (theLS.selectedLevel > checkAmount)
                {
                    isHigh = true;
                }
                int mb = 0;
                if (isHigh)
                {
                    mb = theLS.GetCurrentLevel().completionAmount;
                }
                missionCompletionBonusTxt.text = mb.ToString();

                // head shot bonus
                int hb = theLS.GetCurrentLevel().headShotAmount * thePF.headShotsThisRound;
                headshotsBonusTxt.text = hb.ToString();

                // mission Exp bonus
                if (theLS.managerName != "Tutorial")
                {
                    // The flat 500 experience is saved separately and is not part of the gold
                    // total below.
                    int pExp = PlayerPrefs.GetInt("Player_Exp");
                    pExp += 500;
                    PlayerPrefs.SetInt("Player_Exp", pExp);
                }

                // 100% accuracy bonus
                int ab = 0;
                // The accuracy bonus applies only when Player_Fire reports every shot as accurate.
                if (thePF.fullAccurate)
                {
                    ab = theLS.GetCurrentLevel().accuracyAmount;
                }
                accuracyBonusTxt.text = ab.ToString();

                // count missions completed with a single bullet
                if (thePF.singleBulletKill <= 1)
                {
                    int tSB = PlayerPrefs.GetInt("PF_SingleBullet");
                    tSB++;
                    PlayerPrefs.SetInt("PF_SingleBullet", tSB);
                }

                // total amount
                int tA = mb + hb + ab;
                totalAmountText.text = tA.ToString();

                int pG = PlayerPrefs.GetInt("Player_Gold");
                pG += tA;
                PlayerPrefs.SetInt("Player_Gold", pG);

                // The screenshot is set on the summary image before the screen appears half a
                // second later.
                missionCompleteSS_IMG.sprite = theSSC.screenshot;
                // show mission complete screen
                StartCoroutine(waitedShowMissionCompleteScreen(0.5f));
            }
            else
            {
                // zombie mode mission complete        
                int rewardForTheMode = zombieKills * 20;

                // Each zombie kill pays 20, so 12 kills show and save 240 gold without the
                // animated breakdown.
                zombiesKilledText.text = zombieKills.ToString();
                zombiesRewardText.text = rewardForTheMode.ToString();
                PlayerPrefs.SetInt("Player_Gold", PlayerPrefs.GetInt("Player_Gold") + rewardForTheMode);

                // skip all the animating of points like other maps and directly show the summary
                missionCompleteScreenZombies.SetActive(true);
            }
            // From here every later call is a no-op until NextLevel or Reset reopens the flags.
            canMissionComplete = false;
            missionCompleted = true;
        }
    }
    IEnumerator waitedShowMissionCompleteScreen(float f)
    {
        yield return new WaitForSeconds(f);
        // Delayed by scaled time, like the other coroutines here.
        missionCompleteScreen.SetActive(true);
    }
    public void NextLevel()
    {
        // With Info_Prompter every path ends in Home; without it the next level is played in this
        // scene.
        forwardTap.Play();
        if (Info_Prompter.Instance != null)
        {
            if (!Info_Prompter.Instance.tutorialMode)
            {
                Info_Prompter.Instance.goToMissionScreenDirectly = true;
                // The saved progress index only grows: level 5 over a saved 4 is stored, and
                // replaying level 3 leaves it alone.
                if (theLS.managerName == "Primary")
                {
                    int checkAmount = PlayerPrefs.GetInt("_primaryMissionsIndex");
                    if (theLS.selectedLevel > checkAmount)
                    {
                        PlayerPrefs.SetInt("_primaryMissionsIndex", theLS.selectedLevel);
                        Debug.Log("Recorded Primary Mission Progress : " + theLS.selectedLevel);
                    }
                }
                else if (theLS.managerName == "Secondary")
                {
                    int checkAmount = PlayerPrefs.GetInt("_secondaryMissionsIndex");
                    if (theLS.selectedLevel > checkAmount)
                    {
                        PlayerPrefs.SetInt("_secondaryMissionsIndex", theLS.selectedLevel);
                        Debug.Log("Recorded Secondary Mission Progress : " + theLS.selectedLevel);
                    }
                }
                // back to main menu
                Home();
            }
            else
            {
                // Finishing the tutorial marks tut_done and leaves tutorial mode before going
                // home.
                PlayerPrefs.SetInt("tut_done", 1);
                Info_Prompter.Instance.tutorialMode = false;
                Home();
            }
        }
        else
        {
            // continue on this scene
            theLS.IncreaseLevelByOne();
            // Advances level and fire state, returns audio to normal volumes and reopens the end
            // flags. It then refills the magazine and lets the manager switch the level before
            // hiding the summary.
            thePF.OnNextLevel();


            if (musicOn)
            {
                theMM.GetMusic("BG_1").volume = 0.06f;              // restoring back the sound
            }
            if (soundsOn)
            {
                foreach (AudioSource a in theMM.allSounds)
                {
                    a.volume = 1;
                }
            }
            canGameOver = true;
            missionCompleted = false;
            canMissionComplete = true;
            ResetBullets();
            theLS.ChangeLevel();
            missionCompleteScreen.SetActive(false);
        }
    }
    public void Levels()
    {
        forwardTap.Play();
        // open the mission levels screen on the main menu 
        if (Info_Prompter.Instance != null)
        {
            Info_Prompter.Instance.goToMissionScreenDirectly = true;
        }
        Home();
    }
    public void Pause()
    {
        // While scoped, Pause only resets the slider and leaves the scope. Otherwise it flips
        // isPaused and freezes or resumes Unity's time scale and Game_Time_Manager's fake scale
        // together, ducking or restoring the music.
        if (thePS.scoping)
        {
            scopeZoomSlider.value = 0f;
            thePS.Scope();
        }
        else
        {
            forwardTap.Play();
            isPaused = !isPaused;
            pauseScreen.SetActive(isPaused);
            if (isPaused)
            {
                Time.timeScale = 0;
                Game_Time_Manager._instance.fakeTimeScale = 0;
                if (musicOn)
                {
                    theMM.GetMusic("BG_1").volume = 0.01f;
                }
            }
            else
            {
                Time.timeScale = 1;
                Game_Time_Manager._instance.fakeTimeScale = 1;
                if (musicOn)
                {
                    theMM.GetMusic("BG_1").volume = 0.06f;              // restoring back the sound
                }
            }
        }
    }
    public void ShowMissionStartScreen()
    {
        // Fills the title and description from the current level and freezes time; StartGame is
        // the matching call that unfreezes it.
        Debug.Log("Showing Mission start screen!");
        beforeMissionScreenLevelTitleTxt.text = theLS.GetCurrentLevel().shortDescription;
        beforeMissionScreenLevelDescTxt.text = theLS.GetCurrentLevel().levelDescription;
        beforeMissionScreen.SetActive(true);
        if (musicOn)
        {
            theMM.GetMusic("BG_1").volume = 0.01f;
        }
        Time.timeScale = 0;
    }
    public void OpenUpgradeWeapon()
    {
        backTap.Play();
        // The Info_Prompter flags tell the main menu which screen to open once Home has loaded it.
        if (Info_Prompter.Instance != null)
        {
            Info_Prompter.Instance.goToUpgradeScreenDirectly = true;
            Info_Prompter.Instance.goToMissionScreenDirectly = false;
        }
        Home();
    }
    public void OpenMaintenanceMenu()
    {
        backTap.Play();
        if (Info_Prompter.Instance != null)
        {
            Info_Prompter.Instance.goToUpgradeScreenDirectly = false;
            Info_Prompter.Instance.goToMissionScreenDirectly = false;
            Info_Prompter.Instance.goToEnergyScreenDirectly = false;
            Info_Prompter.Instance.goToMaintenanceScreenDirectly = true;
        }
        Home();
    }
    public void HideNoEnergyScreen()
    {
        noEnergyOnMissionComplete.SetActive(false);
    }
    public void HideGameCompleteUI()
    {
        gameCompleteUI.SetActive(false);
    }
    public void UpdateMissionText(string s, int i)
    {
        currentMissionTxt.text = s;
        missionNumberTxt.text = "#" + i.ToString();
    }
    public void HideSlider(bool flag)
    {
        // true hides the zoom slider and false shows it; TurnOtherUIOff works the same way for
        // allOtherUI.
        scopeZoomSlider.gameObject.SetActive(!flag);
    }
    public void TurnOtherUIOff(bool flag)
    {
        foreach (GameObject g in allOtherUI)
        {
            g.SetActive(!flag);
        }
    }

    // Pause
    public void SwapControlsPause()
    {
        // Flips handedness and moves the slider, its handle and the shoot and reload buttons to
        // that hand's stored positions. It plays the forward tap when switching to right and the
        // back tap for left, then saves.
        rightHanded = !rightHanded;
        if (rightHanded)
        {
            forwardTap.Play();

            scopeZoomSlider.GetComponent<RectTransform>().anchoredPosition = sliderPosLeft;
            scopeZoomSlider.handleRect.anchoredPosition = sliderHandlePosLeft;
            shootBTN.anchoredPosition = shootBtnPosRight;
            reloadBTN.anchoredPosition = reloadBtnPosRight;
        }
        else
        {
            backTap.Play();

            scopeZoomSlider.GetComponent<RectTransform>().anchoredPosition = sliderPosRight;
            scopeZoomSlider.handleRect.anchoredPosition = sliderHandlePosRight;
            shootBTN.anchoredPosition = shootBtnPosLeft;
            reloadBTN.anchoredPosition = reloadBtnPosLeft;
        }
        SetSettings();
    }
    public void toggleMusicPause()
    {
        // Sets every music source to full or zero volume and saves. The ducking calls elsewhere
        // run only while musicOn is true, so they never bring muted music back.
        musicOn = !musicOn;
        if (musicOn)
        {
            forwardTap.Play();
        }
        else
        {
            backTap.Play();
        }
        foreach (AudioSource a in theMM.allMusics)
        {
            if (musicOn)
            {
                a.volume = 1;
            }
            else
            {
                a.volume = 0f;
            }
        }
        SetSettings();
    }
    public void toggleSoundsPause()
    {
        // Mutes or restores both normal and time-independent sounds, then saves.
        soundsOn = !soundsOn;
        if (soundsOn)
        {
            forwardTap.Play();
        }
        else
        {
            backTap.Play();
        }
        foreach (AudioSource a in theMM.allSounds)
        {
            if (soundsOn)
            {
                a.volume = 1;
            }
            else
            {
                a.volume = 0f;
            }
        }
        foreach (AudioSource a in theMM.soundsTimeIndependent)
        {
            if (soundsOn)
            {
                a.volume = 1;
            }
            else
            {
                a.volume = 0f;
            }
        }
        SetSettings();
    }
    public void SetSettings()
    {
        // Each letter is prepended, so the saved string reads music, sounds, hand. Music on,
        // sounds off and left-handed build L, then FL, then TFL.
        string tSettings = string.Empty;
        if (!rightHanded)
        {
            tSettings = "L" + tSettings;
        }
        else
        {
            tSettings = "R" + tSettings;
        }
        if (!soundsOn)
        {
            tSettings = "F" + tSettings;
        }
        else
        {
            tSettings = "T" + tSettings;
        }
        if (!musicOn)
        {
            tSettings = "F" + tSettings;
        }
        else
        {
            tSettings = "T" + tSettings;
        }
        Debug.Log("Saved String : " + tSettings);
        PlayerPrefs.SetString("PF_Settings", tSettings);
    }
    void GetSettings()
    {
        // check if control is right or left
        string tSettings = PlayerPrefs.GetString("PF_Settings");
        if (string.IsNullOrEmpty(tSettings))
        {
            // default
            tSettings = "TTR";
            PlayerPrefs.SetString("PF_Settings", tSettings);
        }

        if (tSettings[2] == 'R')
        {
            if (!thePM.controlsRight)
            {
                thePM.ToggleControls();
            }
        }
        else
        {
            // Each toggle saves the whole string with the states reached so far. After the last
            // check the saved value again matches what was read.
            SwapControlsPause();
            if (thePM.controlsRight)
            {
                thePM.ToggleControls();
            }
        }

        // check if Sound is turned on
        if (tSettings[1] == 'T')
        {
            if (!thePM.soundOn)
            {
                thePM.ToggleSound();
            }
        }
        else
        {
            toggleSoundsPause();
            if (thePM.soundOn)
            {
                thePM.ToggleSound();
            }
        }

        // check if Music is turned on
        if (tSettings[0] == 'T')
        {
            if (!thePM.musicOn)
            {
                thePM.ToggleMusic();
            }
        }
        else
        {
            toggleMusicPause();
            if (thePM.musicOn)
            {
                thePM.ToggleMusic();
            }
        }
    }

    // Manage Quality Settings
    public void ChangeQualitySettings()
    {
        // Button cycle High → Mid → Low → High. Unlike the overload it leaves
        // qualityDetectionDelay alone.
        if (currentQualityLevel == qualityLevels.High)
        {
            currentQualityLevel = qualityLevels.Mid;
        }
        else if (currentQualityLevel == qualityLevels.Mid)
        {
            currentQualityLevel = qualityLevels.Low;
        }
        else if (currentQualityLevel == qualityLevels.Low)
        {
            currentQualityLevel = qualityLevels.High;
        }

        qualityLevelTxt.text = currentQualityLevel.ToString() + " Quality";
        ApplyQualitySettings();
    }
    public void ChangeQualitySettings(qualityLevels quality)
    {
        // Used by ShowFPS; resetting the delay gives the new level two seconds before it is
        // judged.
        currentQualityLevel = quality;
        qualityDetectionDelay = 2f;
        qualityLevelTxt.text = currentQualityLevel.ToString() + " Quality";
        ApplyQualitySettings();
    }

    void ApplyQualitySettings()
    {
        // The third-person far clip depends on level and mode: High 500 or 80, Mid 400 or 60, Low
        // 350 or 50 in zombie mode. Motion blur stays on through Mid, and vignette is on only at
        // High.
        switch (currentQualityLevel)
        {
            case qualityLevels.High:
                {
                    if (!inZombieMode)
                    {
                        thirdPersonCam.farClipPlane = 500f;
                    }
                    else
                    {
                        thirdPersonCam.farClipPlane = 80f;
                    }
                    // vSyncCount 2 waits for every second vertical blank, 1 for each one, and 0
                    // turns vSync off; antiAliasing is the MSAA sample count.
                    QualitySettings.vSyncCount = 2;
                    QualitySettings.antiAliasing = 2;
                    foreach (MotionBlur m in theMB)
                    {
                        m.enabled = true;
                    }
                    foreach (VignetteAndChromaticAberration m in theVGA)
                    {
                        m.enabled = true;
                    }

                    break;
                }
            case qualityLevels.Mid:
                {
                    if (!inZombieMode)
                    {
                        thirdPersonCam.farClipPlane = 400f;
                    }
                    else
                    {
                        thirdPersonCam.farClipPlane = 60f;
                    }
                    QualitySettings.vSyncCount = 1;         // double the frame rate
                    QualitySettings.antiAliasing = 0;
                    foreach (MotionBlur m in theMB)
                    {
                        m.enabled = true;
                    }
                    foreach (VignetteAndChromaticAberration m in theVGA)
                    {
                        m.enabled = false;
                    }

                    break;
                }
            case qualityLevels.Low:
                {
                    if (!inZombieMode)
                    {
                        thirdPersonCam.farClipPlane = 350f;
                    }
                    else
                    {
                        thirdPersonCam.farClipPlane = 50f;
                    }
                    QualitySettings.vSyncCount = 0;
                    QualitySettings.antiAliasing = 0;
                    foreach (MotionBlur m in theMB)
                    {
                        m.enabled = false;
                    }
                    foreach (VignetteAndChromaticAberration m in theVGA)
                    {
                        m.enabled = false;
                    }
                    break;
                }
        }
        // The scope camera always copies the third-person far clip, so both views end at the same
        // distance.
        scopeCamera.farClipPlane = thirdPersonCam.farClipPlane;
    }


    // Maintenance item methods
    public void ShowMaintenanceItemInGame(string itemName, int duration)
    {
        // Shows the active item's name and remaining duration; RemoveMaintenanceItemInGame hides
        // the panel again.
        maintenanceUI.SetActive(true);
        currentMaintenanceName.text = itemName;
        currentMaintenanceDuration.text = duration.ToString();
    }
    public void RemoveMaintenanceItemInGame()
    {
        maintenanceUI.SetActive(false);
    }
    public void SelectMaintenaceItem(string item)
    {
        forwardTap.Play();
        // Maps the item name to a button index with the same switch as
        // ShowAllPurchasedMaintenanceItems, then moves the selection image to that button's
        // anchored position plus a fixed offset.
        int mItem = -1;
        switch (item)
        {
            case "Ballistic Oil":
                {
                    mItem = 0;
                    break;
                }
            case "Lube No. 9":
                {
                    mItem = 1;
                    break;
                }
            case "Firearm Pro":
                {
                    mItem = 2;
                    break;
                }
            case "OyleWell":
                {
                    mItem = 3;
                    break;
                }
            case "ACL Green":
                {
                    mItem = 4;
                    break;
                }
            case "Sol No. 8":
                {
                    mItem = 5;
                    break;
                }
            case "ACL Clean-Up":
                {
                    mItem = 6;
                    break;
                }
            case "BrushWell":
                {
                    mItem = 7;
                    break;
                }
            case "Buff No. 7":
                {
                    mItem = 8;
                    break;
                }
            case "Shiney":
                {
                    mItem = 9;
                    break;
                }
            case "ACL BrushIt":
                {
                    mItem = 10;
                    break;
                }
        }
        selectedItemIMG.gameObject.SetActive(true);
        selectedItemIMG.GetComponent<RectTransform>().anchoredPosition = maintenanceButtons[mItem].GetComponent<RectTransform>().anchoredPosition + new Vector2(72, -33);
    }
    public void ShowAllPurchasedMaintenanceItems(string itemName, int duration)
    {
        // Called once per purchased item. It swaps the empty panel for the list, shows that item's
        // button with the duration in its first child Text and moves the add-more button after it.
        int mItem = -1;
        noMaintenanceItems_Start.SetActive(false);
        maintenanceItems_Start.SetActive(true);
        switch (itemName)
        {
            case "Ballistic Oil":
                {
                    mItem = 0;
                    break;
                }
            case "Lube No. 9":
                {
                    mItem = 1;
                    break;
                }
            case "Firearm Pro":
                {
                    mItem = 2;
                    break;
                }
            case "OyleWell":
                {
                    mItem = 3;
                    break;
                }
            case "ACL Green":
                {
                    mItem = 4;
                    break;
                }
            case "Sol No. 8":
                {
                    mItem = 5;
                    break;
                }
            case "ACL Clean-Up":
                {
                    mItem = 6;
                    break;
                }
            case "BrushWell":
                {
                    mItem = 7;
                    break;
                }
            case "Buff No. 7":
                {
                    mItem = 8;
                    break;
                }
            case "Shiney":
                {
                    mItem = 9;
                    break;
                }
            case "ACL BrushIt":
                {
                    mItem = 10;
                    break;
                }
        }
        maintenanceButtons[mItem].gameObject.SetActive(true);
        maintenanceButtons[mItem].transform.GetChild(0).GetComponent<Text>().text = duration.ToString();
        // With 11 buttons, items up to index 9 put the add-more button on the following button's
        // position, and index 10 uses a fixed position instead.
        if (mItem <= maintenanceButtons.Length - 2)
        {
            addMoreBTN.anchoredPosition = maintenanceButtons[mItem + 1].GetComponent<RectTransform>().anchoredPosition;
        }
        else
        {
            addMoreBTN.anchoredPosition = new Vector2(1211, 270);
        }
        // The selection highlight is hidden while the current gun has no active buff.
        if (thePG.currentGun.activeBuffUp == null)
        {
            selectedItemIMG.gameObject.SetActive(false);
        }
    }
    public void ShowUIOnNoMaintenanceAvailable()
    {
        // Shows the empty panel in place of the item list.
        noMaintenanceItems_Start.SetActive(true);
        maintenanceItems_Start.SetActive(false);
    }
}
