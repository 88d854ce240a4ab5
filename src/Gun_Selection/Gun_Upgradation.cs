/*
 * Runs the weapon shop screen. It switches between four modes (part upgrades, rifle selection,
 * maintenance items and skins), moves the camera, lets the player spin the gun, and handles buying
 * part upgrades and maintenance items. The public Open methods turn one mode's flag and panels on
 * and the others off. GoBackFromWeapons leaves whichever mode is active. Update reads the upgrade
 * flags every frame to ease the main camera toward the right viewpoint. While no upgrade mode is
 * active it also lets the player drag to spin the gun. Purchases check the player's wallet, take
 * the price, upgrade through components on the current gun, add experience and show a short buy
 * effect. Maintenance purchases are stored in PlayerPrefs as an encoded integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Homebrew;

namespace Gun_Selection
{
    public class Gun_Upgradation : MonoBehaviour
    {
        /// <summary>
        /// Fetched in Start from this same GameObject, so a Gun_Change component must sit beside
        /// this one. Nearly every method reads currentGun, currentGunUpgrades and the tap sounds
        /// through it.
        /// </summary>
        Gun_Change theGC;

        public Menu_Manager theMM;
        public Player_Level_Manager thePLM;
        /// <summary>
        /// The four mode flags are set by the Open methods and cleared by GoBackFromWeapons. That
        /// method tests them in the order upgrade, selection, maintenance, skinning, so when more
        /// than one is set the first one wins.
        /// </summary>
        [Header("Updated Automatically")]
        public bool gunUpgradation;
        public bool gunSelection;
        public bool gunMaintenance;
        public bool gunSkinning;

        /// <summary>
        /// These five flags mark which part the camera is focused on inside upgrade mode.
        /// UpgradePart keeps at most one of them true. While any is true, the next upgrade toggle
        /// or back press only clears the focus and does not leave upgrade mode.
        /// </summary>
        public bool upgradingGrip;
        public bool upgradingMuzzle;
        public bool upgradingScope;
        public bool upgradingBody;
        public bool upgradingMag;

        /// <summary>
        /// UpgradePart tints the focused part's button green and the other four white.
        /// </summary>
        [Header("For Highlighting!")]
        public Button gripUGBTN;
        public Button muzzleUGBTN;
        public Button scopeUGBTN;
        public Button bodyUGBTN;
        public Button magUGBTN;

        public Camera mainCamera;
        public Camera_Shake theCS;
        /// <summary>
        /// The camera pose captured in Start. Update eases back to it whenever upgrade mode is off.
        /// </summary>
        Vector3 initCamPos;
        Vector3 initCamRot;

        /// <summary>
        /// Each Open method shows one of these panels and hides the rest. GoBackFromWeapons
        /// restores nonUpgradeUI as the default view.
        /// </summary>
        [Header("ALL UIs in Weapon Shop")]
        public GameObject upgradeUI;
        public GameObject nonUpgradeUI;
        public GameObject riflesUI;
        public GameObject maintenanceUI;
        public GameObject skinsUI;
        public GameObject statsWindow;

        public GameObject allRifles;
        public GameObject allMaintenanceModels;

        /// <summary>
        /// OpenRiflesUI moves this heading under riflesUI, and GoBackFromWeapons moves it back
        /// under nonUpgradeUI, so one heading object serves both panels.
        /// </summary>
        [Tooltip("This is needed so that creating 2 weapon headings can be avoided in case of non upgrade UI and rifles section")]
        public Transform weaponNameHeading;

        /// <summary>
        /// The camera target in upgrade mode when no single part is focused.
        /// </summary>
        public Transform upgradeCamPoint;

        public AudioSource gunAssemble;
        public AudioSource gunDisassemble;
        public AudioSource swooshSFX;

        /// <summary>
        /// A price pair used in the inspector. SelectMantainenceItem reads only amount from it, and
        /// PurchaseCurrentMaintenanceItem always charges diamonds.
        /// </summary>
        [System.Serializable]
        public class payment
        {
            public Currency.currencyType type;
            public int amount;
        }

        /// <summary>
        /// Drag state for FreeRotation. touchStarted is true between mouse down and mouse up.
        /// initTouchPos is refreshed every frame, so the difference read there is a per-frame
        /// movement.
        /// </summary>
        bool touchStarted = false;
        Vector2 initTouchPos = Vector2.zero;
        Vector2 curTouchPos = Vector2.zero;

        /// <summary>
        /// Turned on by each successful purchase and turned off again by StopBuyEffect after 0.8
        /// seconds.
        /// </summary>
        public GameObject theBuyEffect;

        public Dialogue_Manager theDM;
        public Tutorial_Manager theTM;
        public Mission_Selection_Manager theMSM;
        public Skins_Manager theSM;

        /// <summary>
        /// allCosts and allModels are indexed in step by SelectMantainenceItem, slots 0 to 10, so
        /// each array needs at least eleven entries in that item order.
        /// </summary>
        [Foldout("Maintenance Costs", true)]
        public payment[] allCosts;
        public GameObject[] allModels;
        private Player_Wallet playerWallet;
        /// <summary>
        /// Holds the last string passed to SelectMantainenceItem, including strings that match no
        /// item.
        /// </summary>
        public string lastSelectedMaintenanceItem;
        public Maintenance_UI_Manager theMUIM;
        /// <summary>
        /// The PlayerPrefs key, price in diamonds and duration of the selected maintenance item.
        /// PurchaseCurrentMaintenanceItem uses them, so an item must be selected before buying.
        /// OpenMaintenanceUI does this by selecting Ballistic Oil.
        /// </summary>
        private string lastMaintenanceItemPPf;
        private int lastMaintenanceItemCost;
        private int lastMaintenanceItemAMT;

        // Use this for initialization
        void Start()
        {
            // Caches references and the camera's starting pose, then hides the rifles, skins,
            // maintenance panels and buy effect so the screen opens on the default view. The
            // camera pose is read here, so whatever pose the camera has at Start becomes the one
            // Update returns to.
            theGC = GetComponent<Gun_Change>();

            initCamPos = mainCamera.transform.position;
            initCamRot = mainCamera.transform.localEulerAngles;
            playerWallet = Player_Wallet._instance;
            riflesUI.SetActive(false);
            skinsUI.SetActive(false);
            theBuyEffect.SetActive(false);
            maintenanceUI.SetActive(false);
            statsWindow.SetActive(true);

        }

        /// <summary>
        /// Toggles upgrade mode, but only when no part is focused. Otherwise the click just clears
        /// the part focus, and Update then eases the camera back to upgradeCamPoint. The four part
        /// objects are set to the new mode value before the flag flips, so they show while
        /// upgrading and hide otherwise. Entering the mode takes the gun apart and swaps
        /// nonUpgradeUI for upgradeUI; leaving puts it back together and reverses the swap.
        /// </summary>
        public void OpenUpgradeUI()
        {
            theGC.forwardTap.Play();
            if (upgradingScope == false && upgradingGrip == false && upgradingBody == false && upgradingMag == false && upgradingMuzzle == false)
            {
                theGC.currentGun.scopeLR.SetActive(!gunUpgradation);
                theGC.currentGun.gripLR.SetActive(!gunUpgradation);
                theGC.currentGun.magLR.SetActive(!gunUpgradation);
                theGC.currentGun.muzzleLR.SetActive(!gunUpgradation);

                gunUpgradation = !gunUpgradation;

                // Called after the flag flips, so the requirements shown match the new mode.
                theGC.ShowLevelUpgradeRequirements();

                if (gunUpgradation)
                {
                    gunAssemble.Play();
                    theGC.currentGun.DisassembleGun();
                    upgradeUI.SetActive(true);
                    nonUpgradeUI.SetActive(false);
                }
                else
                {
                    gunDisassemble.Play();
                    theGC.currentGun.AssembleGun();
                    upgradeUI.SetActive(false);
                    nonUpgradeUI.SetActive(true);
                }
            }
            else
            {
                swooshSFX.Play();
                upgradingScope = false;
                upgradingBody = false;
                upgradingGrip = false;
                upgradingMag = false;
                upgradingMuzzle = false;
            }
        }

        /// <summary>
        /// Switches to maintenance mode. It hides the rifle models and shows the maintenance models
        /// in their place. Selecting Ballistic Oil at the end fills the last-item cost, key and
        /// duration, so a purchase straight after opening has valid data.
        /// </summary>
        public void OpenMaintenanceUI()
        {
            theGC.forwardTap.Play();
            gunSelection = false;
            gunMaintenance = true;
            maintenanceUI.SetActive(true);
            skinsUI.SetActive(false);
            gunSkinning = false;
            riflesUI.SetActive(false);
            nonUpgradeUI.SetActive(false);
            statsWindow.SetActive(false);
            allRifles.SetActive(false);
            allMaintenanceModels.SetActive(true);
            SelectMantainenceItem("Ballistic Oil");
        }

        /// <summary>
        /// Switches to skin mode while keeping the stats window visible. Unlike maintenance mode,
        /// the rifle models stay active.
        /// </summary>
        public void OpenSkinsUI()
        {
            theGC.forwardTap.Play();
            gunSelection = false;
            gunMaintenance = false;
            skinsUI.SetActive(true);
            gunSkinning = true;
            maintenanceUI.SetActive(false);
            riflesUI.SetActive(false);
            nonUpgradeUI.SetActive(false);
            statsWindow.SetActive(true);


        }

        /// <summary>
        /// Switches to rifle selection and moves the shared weapon heading under the rifles panel.
        /// </summary>
        public void OpenRiflesUI()
        {
            theGC.forwardTap.Play();
            gunSelection = true;
            riflesUI.SetActive(true);
            statsWindow.SetActive(true);
            maintenanceUI.SetActive(false);
            gunMaintenance = false;
            gunSkinning = false;
            nonUpgradeUI.SetActive(false);
            skinsUI.SetActive(false);
            weaponNameHeading.parent = riflesUI.transform;

            // During the tutorial's first-purchase step, the rifles panel is reset to show only
            // the buy option and the dialogue moves forward.
            if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.firstPurchase)
            {
                theGC.ResetRiflesUI();

                theGC.HideAllUIExcpetBuy();

                theDM.NextDialogue();
            }
        }

        /// <summary>
        /// Handles the back button by leaving only the innermost active state. In upgrade mode, one
        /// press clears a focused part and a second press leaves the mode. The other modes are left
        /// in a single press. With no mode active it calls Menu_Manager.Back. Leaving upgrade or
        /// selection mode first refreshes the mission screen's view of the current gun and the
        /// upgrade button, so they reflect any purchases just made.
        /// </summary>
        public void GoBackFromWeapons()
        {
            if (gunUpgradation)
            {
                if (upgradingScope == false && upgradingGrip == false && upgradingBody == false && upgradingMag == false && upgradingMuzzle == false)
                {
                    theMSM.FetchDetailsFromCurrentGun();
                    theMSM.CalculateRecommendedUpgrades();

                    theMM.CheckForUpgradeButton();
                    // gunUpgradation is still true here, so these calls hide the four part objects
                    // before the flag is cleared.
                    theGC.currentGun.scopeLR.SetActive(!gunUpgradation);
                    theGC.currentGun.gripLR.SetActive(!gunUpgradation);
                    theGC.currentGun.magLR.SetActive(!gunUpgradation);
                    theGC.currentGun.muzzleLR.SetActive(!gunUpgradation);

                    // With the flag now false, the check below always takes the else branch, which
                    // puts the gun back together and restores nonUpgradeUI.
                    gunUpgradation = false;

                    if (gunUpgradation)
                    {
                        gunAssemble.Play();
                        theGC.currentGun.DisassembleGun();
                        upgradeUI.SetActive(true);
                        nonUpgradeUI.SetActive(false);
                    }
                    else
                    {
                        gunDisassemble.Play();
                        theGC.currentGun.AssembleGun();
                        upgradeUI.SetActive(false);
                        nonUpgradeUI.SetActive(true);
                    }
                }
                else
                {
                    swooshSFX.Play();
                    upgradingScope = false;
                    upgradingBody = false;
                    upgradingGrip = false;
                    upgradingMag = false;
                    upgradingMuzzle = false;
                }
            }
            else if (gunSelection)
            {
                theMSM.FetchDetailsFromCurrentGun();
                theMSM.CalculateRecommendedUpgrades();

                theMM.CheckForUpgradeButton();
                theGC.backTap.Play();
                theGC.ShowCurrentlySelectedGun();
                riflesUI.SetActive(false);
                gunSelection = false;
                nonUpgradeUI.SetActive(true);

                // Returns the shared heading to the default panel, undoing the move made in
                // OpenRiflesUI.
                weaponNameHeading.parent = nonUpgradeUI.transform;
            }
            else if (gunMaintenance)
            {
                // Undoes OpenMaintenanceUI: the rifle models come back and the maintenance models
                // are hidden.
                maintenanceUI.SetActive(false);
                gunMaintenance = false;
                statsWindow.SetActive(true);
                allRifles.SetActive(true);
                allMaintenanceModels.SetActive(false);
                nonUpgradeUI.SetActive(true);
                theGC.backTap.Play();
            }
            else if (gunSkinning)
            {
                skinsUI.SetActive(false);
                gunSkinning = false;
                nonUpgradeUI.SetActive(true);
                theSM.GoBack();
                theGC.backTap.Play();
            }
            else
            {
                theMM.Back();
            }

        }

        // Update is called once per frame
        void Update()
        {
            // Each frame moves the camera a fraction of the way to its target: the focused part's
            // camera point, upgradeCamPoint, or the start pose. The fraction is deltaTime * 10, so
            // at 60 fps about 0.167 of the remaining distance is covered per frame, and a 1 unit
            // gap shrinks to about 0.83 after one frame. LerpAngle is used per axis so that
            // rotation takes the short way around at the 0/360 wrap. Because the fraction is taken
            // of whatever gap remains, the camera slows as it nears its target rather than
            // arriving at a fixed time.
            if (gunUpgradation)
            {
                if (upgradingGrip)
                {

                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, theGC.currentGun.gripCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = theGC.currentGun.gripCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
                else if (upgradingMuzzle)
                {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, theGC.currentGun.muzzleCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = theGC.currentGun.muzzleCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
                else if (upgradingScope)
                {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, theGC.currentGun.scopeCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = theGC.currentGun.scopeCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
                else if (upgradingBody)
                {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, theGC.currentGun.bodyCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = theGC.currentGun.bodyCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
                else if (upgradingMag)
                {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, theGC.currentGun.magCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = theGC.currentGun.magCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
                else
                {
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, upgradeCamPoint.position, Time.deltaTime * 10);
                    Vector3 newRot = upgradeCamPoint.eulerAngles;
                    mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, newRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, newRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, newRot.z, Time.deltaTime * 10));
                }
            }
            else
            {
                // Outside upgrade mode the camera returns to its start pose, and the gun can be
                // spun by dragging or eases back to its default angle.
                mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, initCamPos, Time.deltaTime * 10);
                mainCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(mainCamera.transform.eulerAngles.x, initCamRot.x, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.y, initCamRot.y, Time.deltaTime * 10), Mathf.LerpAngle(mainCamera.transform.eulerAngles.z, initCamRot.z, Time.deltaTime * 10));

                FreeRotation();
            }
            // Pressing F10 resets the current gun's upgrades through its Upgradation_Current
            // component, whatever mode is active.
            if (Input.GetKeyDown(KeyCode.F10))
                theGC.currentGun.GetComponent<Upgradation_Current>().ResetUpgrades();

        }
        /// <summary>
        /// Toggles the camera focus on one part, and only while upgrade mode is on. The named
        /// part's flag is flipped and the other four are cleared, so at most one part is ever
        /// focused. Clicking the same part twice clears the focus. Button colors follow the flags:
        /// green for the focused part, white for the rest. The case labels must match the strings
        /// sent by the buttons exactly. Any other string plays the swoosh sound but changes
        /// nothing.
        /// </summary>
        public void UpgradePart(string partName)
        {
            if (gunUpgradation)
            {
                swooshSFX.Play();
                switch (partName)
                {
                    case "Grip":
                        {
                            upgradingGrip = !upgradingGrip;
                            if (upgradingGrip)
                                gripUGBTN.image.color = Color.green;
                            else
                                gripUGBTN.image.color = Color.white;

                            upgradingMuzzle = false;
                            muzzleUGBTN.image.color = Color.white;
                            upgradingScope = false;
                            scopeUGBTN.image.color = Color.white;
                            upgradingBody = false;
                            bodyUGBTN.image.color = Color.white;
                            upgradingMag = false;
                            magUGBTN.image.color = Color.white;
                        }
                        break;
                    case "Muzzle":
                        {
                            upgradingGrip = false;
                            gripUGBTN.image.color = Color.white;
                            upgradingMuzzle = !upgradingMuzzle;
                            if (upgradingMuzzle)
                                muzzleUGBTN.image.color = Color.green;
                            else
                                muzzleUGBTN.image.color = Color.white;
                            upgradingScope = false;
                            scopeUGBTN.image.color = Color.white;
                            upgradingBody = false;
                            bodyUGBTN.image.color = Color.white;
                            upgradingMag = false;
                            magUGBTN.image.color = Color.white;
                        }
                        break;
                    case "Scope":
                        {
                            upgradingGrip = false;
                            gripUGBTN.image.color = Color.white;
                            upgradingMuzzle = false;
                            muzzleUGBTN.image.color = Color.white;
                            upgradingScope = !upgradingScope;
                            if (upgradingScope)
                                scopeUGBTN.image.color = Color.green;
                            else
                                scopeUGBTN.image.color = Color.white;
                            upgradingBody = false;
                            bodyUGBTN.image.color = Color.white;
                            upgradingMag = false;
                            magUGBTN.image.color = Color.white;
                        }
                        break;
                    case "Body":
                        {
                            upgradingGrip = false;
                            gripUGBTN.image.color = Color.white;
                            upgradingMuzzle = false;
                            muzzleUGBTN.image.color = Color.white;
                            upgradingScope = false;
                            scopeUGBTN.image.color = Color.white;
                            upgradingBody = !upgradingBody;
                            if (upgradingBody)
                                bodyUGBTN.image.color = Color.green;
                            else
                                bodyUGBTN.image.color = Color.white;
                            upgradingMag = false;
                            magUGBTN.image.color = Color.white;
                        }
                        break;
                    case "Magazine":
                        {
                            upgradingGrip = false;
                            gripUGBTN.image.color = Color.white;
                            upgradingMuzzle = false;
                            muzzleUGBTN.image.color = Color.white;
                            upgradingScope = false;
                            scopeUGBTN.image.color = Color.white;
                            upgradingBody = false;
                            bodyUGBTN.image.color = Color.white;
                            upgradingMag = !upgradingMag;
                            if (upgradingMag)
                                magUGBTN.image.color = Color.green;
                            else
                                magUGBTN.image.color = Color.white;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Spins the current gun around its vertical axis while the left mouse button is held. The
        /// yaw drops by the horizontal movement times deltaTime * 5. For example, a 30 pixel move
        /// in a 0.016 s frame turns the gun by 2.4 degrees. Because initTouchPos is reset after
        /// each step, only the movement since the last frame counts, and a held but still pointer
        /// does not turn the gun. When no drag is in progress, BackRotation runs every frame.
        /// </summary>
        void FreeRotation()
        {
            Transform currGun = theGC.currentGun.transform;
            if (Input.GetMouseButtonDown(0))
            {
                touchStarted = true;
                initTouchPos = Input.mousePosition;
            }
            if (Input.GetMouseButton(0))
            {
                curTouchPos = Input.mousePosition;

                float diff = curTouchPos.x - initTouchPos.x;

                currGun.eulerAngles -= new Vector3(0, diff * Time.deltaTime * 5, 0);

                initTouchPos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                touchStarted = false;
            }

            if (touchStarted == false)
                BackRotation();

        }

        /// <summary>
        /// Sets the gun's x and z angles straight to viewingAngleDefaults and eases only y toward
        /// its default by deltaTime * 4 per frame, using LerpAngle so that it turns the short way
        /// around.
        /// </summary>
        void BackRotation()
        {
            Transform currGun = theGC.currentGun.transform;
            Gun_Stats thisGun = theGC.currentGun;
            currGun.eulerAngles = new Vector3(thisGun.viewingAngleDefaults.x, Mathf.LerpAngle(currGun.eulerAngles.y, thisGun.viewingAngleDefaults.y, Time.deltaTime * 4), thisGun.viewingAngleDefaults.z);
        }

        /// <summary>
        /// Buys one level of the focused part. The level must be below 3, so 3 is the cap. The
        /// price's currency type picks the wallet: gold is taken with ModifyGold and diamonds with
        /// AddDiamonds, each with a negative amount. For example, a 500 gold price against 1200
        /// gold leaves 700. After paying, the part is upgraded on the gun's Upgradation_Current,
        /// experience from Upgradation_Info is added to the player level, the buy effect shows for
        /// 0.8 s and the camera shakes for 0.3. If funds are short, the in-app purchase screen
        /// opens instead. A price type that is neither Gold nor Diamond does nothing.
        /// </summary>
        public void UpgradeCurrentPart()
        {
            if (upgradingGrip)
            {
                if (theGC.currentGun.GetComponent<Upgradation_Current>().currentGripLevel < 3)
                {
                    // The price is read before the upgrade call. If UpdaradeGrip changes the price
                    // for the next level, that takes effect only on the next purchase.
                    if (theGC.currentGunUpgrades.currentGripPrice.amountType == Currency.currencyType.Gold)
                    {
                        if (theGC.currentGunUpgrades.currentGripPrice.amount <= playerWallet.gold)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.ModifyGold(-theGC.currentGunUpgrades.currentGripPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpdaradeGrip();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnGrip);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Gold To Upgrade the grip!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                    else if (theGC.currentGunUpgrades.currentGripPrice.amountType == Currency.currencyType.Diamond)
                    {
                        if (theGC.currentGunUpgrades.currentGripPrice.amount <= playerWallet.diamonds)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.AddDiamonds(-theGC.currentGunUpgrades.currentGripPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpdaradeGrip();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnGrip);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Diamonds To Upgrade the grip!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("Grip Max upgraded!");
                }

            }
            else if (upgradingMuzzle)
            {
                if (theGC.currentGun.GetComponent<Upgradation_Current>().currentMuzzleLevel < 3)
                {


                    if (theGC.currentGunUpgrades.currentMuzzlePrice.amountType == Currency.currencyType.Gold)
                    {
                        if (theGC.currentGunUpgrades.currentMuzzlePrice.amount <= playerWallet.gold)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.ModifyGold(-theGC.currentGunUpgrades.currentMuzzlePrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeMuzzle();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnMuzzle);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Gold To Upgrade the muzzle!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                    else if (theGC.currentGunUpgrades.currentMuzzlePrice.amountType == Currency.currencyType.Diamond)
                    {
                        if (theGC.currentGunUpgrades.currentMuzzlePrice.amount <= playerWallet.diamonds)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.AddDiamonds(-theGC.currentGunUpgrades.currentMuzzlePrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeMuzzle();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnMuzzle);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Diamonds To Upgrade the muzzle!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("Muzzle Max upgraded!");
                }
            }
            else if (upgradingScope)
            {
                if (theGC.currentGun.GetComponent<Upgradation_Current>().currentScopeLevel < 3)
                {


                    if (theGC.currentGunUpgrades.currentScopePrice.amountType == Currency.currencyType.Gold)
                    {
                        if (theGC.currentGunUpgrades.currentScopePrice.amount <= playerWallet.gold)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.ModifyGold(-theGC.currentGunUpgrades.currentScopePrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeScope();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnScope);

                            theBuyEffect.SetActive(true);
                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Gold To Upgrade the scope!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                    else if (theGC.currentGunUpgrades.currentScopePrice.amountType == Currency.currencyType.Diamond)
                    {
                        if (theGC.currentGunUpgrades.currentScopePrice.amount <= playerWallet.diamonds)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.AddDiamonds(-theGC.currentGunUpgrades.currentScopePrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeScope();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnScope);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Diamonds To Upgrade the scope!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("Scope Max upgraded!");
                }

            }
            else if (upgradingBody)
            {
                if (theGC.currentGun.GetComponent<Upgradation_Current>().currentBodyLevel < 3)
                {

                    if (theGC.currentGunUpgrades.currentBodyPrice.amountType == Currency.currencyType.Gold)
                    {
                        if (theGC.currentGunUpgrades.currentBodyPrice.amount <= playerWallet.gold)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.ModifyGold(-theGC.currentGunUpgrades.currentBodyPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeBody();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnBody);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Gold To Upgrade the body!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                    else if (theGC.currentGunUpgrades.currentBodyPrice.amountType == Currency.currencyType.Diamond)
                    {
                        if (theGC.currentGunUpgrades.currentBodyPrice.amount <= playerWallet.diamonds)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.AddDiamonds(-theGC.currentGunUpgrades.currentBodyPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeBody();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnBody);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Diamonds To Upgrade the body!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("Body Max upgraded!");
                }

            }
            else if (upgradingMag)
            {
                if (theGC.currentGun.GetComponent<Upgradation_Current>().currentClipLevel < 3)
                {

                    if (theGC.currentGunUpgrades.currentMagPrice.amountType == Currency.currencyType.Gold)
                    {
                        if (theGC.currentGunUpgrades.currentMagPrice.amount <= playerWallet.gold)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.ModifyGold(-theGC.currentGunUpgrades.currentMagPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeMag();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnMagazine);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Gold To Upgrade the magazine!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                    else if (theGC.currentGunUpgrades.currentMagPrice.amountType == Currency.currencyType.Diamond)
                    {
                        if (theGC.currentGunUpgrades.currentMagPrice.amount <= playerWallet.diamonds)
                        {
                            theGC.forwardTap.Play();

                            playerWallet.AddDiamonds(-theGC.currentGunUpgrades.currentMagPrice.amount);

                            theGC.currentGun.GetComponent<Upgradation_Current>().UpgradeMag();

                            thePLM.AddExp(theGC.currentGun.GetComponent<Upgradation_Info>().expOnMagazine);

                            theBuyEffect.SetActive(true);
                            StartCoroutine(StopBuyEffect(0.8f));
                            theCS.ShakeCamera(0.3f);
                        }
                        else
                        {
                            Debug.Log("Not Enough Diamonds To Upgrade the magazine!");
                            theMM.ShowIAPScreen(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("Magazine Max upgraded!");
                }

            }
            // These run whichever branch was taken, even when no part is focused or the purchase
            // failed, so the requirements and suggested part are always refreshed after a press.
            theGC.ShowLevelUpgradeRequirements();
            theGC.CalculateWhichPartToUpgrade();
        }

        /// <summary>
        /// Hides the buy effect after f seconds. Each purchase starts its own coroutine, so with
        /// two quick purchases the first one to finish hides the effect.
        /// </summary>
        IEnumerator StopBuyEffect(float f)
        {
            yield return new WaitForSeconds(f);
            theBuyEffect.SetActive(false);
        }

        /// <summary>
        /// Shows only the chosen item's model and loads its price, PlayerPrefs key and duration
        /// into the last-item fields. The case order maps each item name to the same slot in
        /// allModels and allCosts, from 0 for Ballistic Oil to 10 for ACL BrushIt. For an unknown
        /// name every model stays hidden and the last-item fields keep their earlier values. The UI
        /// then shows that earlier cost under the new name.
        /// </summary>
        public void SelectMantainenceItem(string s)
        {
            lastSelectedMaintenanceItem = s;

            theGC.forwardTap.Play();

            // Every model is hidden first, so at most one is visible after the switch.
            for(int i=0;i<allModels.Length;i++)
            {
                allModels[i].SetActive(false);
            }
            switch(s)
            {
                case "Ballistic Oil":
                    {
                        allModels[0].SetActive(true);
                        lastMaintenanceItemCost = allCosts[0].amount;
                        lastMaintenanceItemPPf = "PP_BO_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }break;
                case "Lube No. 9":
                    {
                        allModels[1].SetActive(true);
                        lastMaintenanceItemCost = allCosts[1].amount;
                        lastMaintenanceItemPPf = "PP_L9_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }
                    break;
                case "Firearm Pro":
                    {
                        allModels[2].SetActive(true);
                        lastMaintenanceItemCost = allCosts[2].amount;
                        lastMaintenanceItemPPf = "PP_FP_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }
                    break;
                case "OyleWell":
                    {
                        allModels[3].SetActive(true);
                        lastMaintenanceItemCost = allCosts[3].amount;
                        lastMaintenanceItemPPf = "PP_OW_BuffUp";
                        lastMaintenanceItemAMT = 4;
                    }
                    break;
                case "ACL Green":
                    {
                        allModels[4].SetActive(true);
                        lastMaintenanceItemCost = allCosts[4].amount;
                        lastMaintenanceItemPPf = "PP_AG_BuffUp";
                        lastMaintenanceItemAMT = 3;
                    }
                    break;
                case "Sol No. 8":
                    {
                        allModels[5].SetActive(true);
                        lastMaintenanceItemCost = allCosts[5].amount;
                        lastMaintenanceItemPPf = "PP_S8_BuffUp";
                        lastMaintenanceItemAMT = 4;
                    }
                    break;
                case "ACL Clean-Up":
                    {
                        allModels[6].SetActive(true);
                        lastMaintenanceItemCost = allCosts[6].amount;
                        lastMaintenanceItemPPf = "PP_CU_BuffUp";
                        lastMaintenanceItemAMT = 3;
                    }
                    break;
                case "BrushWell":
                    {
                        allModels[7].SetActive(true);
                        lastMaintenanceItemCost = allCosts[7].amount;
                        lastMaintenanceItemPPf = "PP_BW_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }
                    break;
                case "Buff No. 7":
                    {
                        allModels[8].SetActive(true);
                        lastMaintenanceItemCost = allCosts[8].amount;
                        lastMaintenanceItemPPf = "PP_B7_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }
                    break;
                case "Shiney":
                    {
                        allModels[9].SetActive(true);
                        lastMaintenanceItemCost = allCosts[9].amount;
                        lastMaintenanceItemPPf = "PP_SH_BuffUp";
                        lastMaintenanceItemAMT = 5;
                    }
                    break;
                case "ACL BrushIt":
                    {
                        allModels[10].SetActive(true);
                        lastMaintenanceItemCost = allCosts[10].amount;
                        lastMaintenanceItemPPf = "PP_AB_BuffUp";
                        lastMaintenanceItemAMT = 4;
                    }
                    break;
                default: break;
            }

            // Sends the name and cost to the maintenance panel even for an unknown name.
            theMUIM.ApplyStatToUI(s, lastMaintenanceItemCost);
        }

        /// <summary>
        /// Buys the last selected maintenance item with diamonds. The item is bought only when the
        /// balance covers lastMaintenanceItemCost; equal is enough, so 100 diamonds buys a
        /// 100-diamond item and leaves 0. Otherwise the in-app purchase screen opens.
        /// </summary>
        public void PurchaseCurrentMaintenanceItem()
        {
            if(playerWallet.diamonds>=lastMaintenanceItemCost)
            {
                playerWallet.AddDiamonds(-lastMaintenanceItemCost);
                theGC.forwardTap.Play();
                StorePlayerPrefForMaintenance(lastMaintenanceItemPPf, lastMaintenanceItemAMT);
            }
            else
            {
                theMM.ShowIAPScreen(true);
            }
        }

        /// <summary>
        /// Adds duration to the time stored under the key. The value is stored as ten times the
        /// total, plus 1 in the ones digit. PlayerPrefs.GetInt returns 0 for a missing key, so the
        /// first purchase of a 5-duration item stores 1 + 5*10 = 51. Buying it again reads 51 / 10
        /// = 5, adds 5 to get 10, and stores 1 + 10*10 = 101. Both branches give 1 plus ten times
        /// the sum of the stored tens and the new duration. Integer division drops the old ones
        /// digit before the 1 is added back.
        /// </summary>
        void StorePlayerPrefForMaintenance(string playerPrefName, int duration)
        {
            int totalAmountToStore = 0;
            int currentStoretTimeAndIfPresent = PlayerPrefs.GetInt(playerPrefName);
            int remainingTimeMin = currentStoretTimeAndIfPresent / 10;
            if (remainingTimeMin == 0)
            {
                totalAmountToStore = totalAmountToStore + 1;
                totalAmountToStore += duration * 10;
            }
            else
            {
                totalAmountToStore = 1;
                int toBeAddedTime = currentStoretTimeAndIfPresent / 10;
                toBeAddedTime += duration;
                totalAmountToStore += toBeAddedTime * 10;
            }
            PlayerPrefs.SetInt(playerPrefName, totalAmountToStore);
        }
    }
}
