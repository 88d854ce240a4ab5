//Use Namespace according project
namespace Gun_Selection
{
    //Basic libraries
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Drives the rifle selection screen. It keeps two indexes into allGuns: currentGunIndex is the
    /// gun being viewed in the carousel, and currentlySelectedGunIndex is the equipped gun, saved
    /// under the PlayerPrefs key "Last_Gun". Each frame Update slides the gun models toward their
    /// left, centre or right slots, scrambles the name text while they move, fills the stat bars,
    /// toggles the buy, equip and equipped panels, and previews the next upgrade's stats.
    /// NonUpdateUIChanges must run after every change to currentGunIndex, because Update reads the
    /// currentGun and currentGunUpgrades it caches.
    /// </summary>
    public class Gun_Change : MonoBehaviour {
        //References
        private Gun_Upgradation theGU;
        /// <summary>
        /// Receives ShowIAPScreen when a purchase cannot be paid for, and Next after a gun is
        /// equipped.
        /// </summary>
        public Menu_Manager theMM;
        /// <summary>
        /// Array order is the left-to-right carousel order. Every index in this class, including
        /// the one saved under "Last_Gun", points into this array, so reordering it changes which
        /// saved gun loads. Each element needs Gun_UI, Upgradation_Current and Upgradation_Info
        /// components.
        /// </summary>
        public Gun_Stats[] allGuns;
        /// <summary>
        /// The gun currently viewed, not necessarily the equipped one. NonUpdateUIChanges and
        /// JumpDirectlyToGunNoLerp reassign it from currentGunIndex.
        /// </summary>
        public Gun_Stats currentGun;
        /// <summary>
        /// The equipped gun and its index. They are loaded from PlayerPrefs in Awake and Start, and
        /// only Equip changes them afterwards.
        /// </summary>
        public Gun_Stats currentlySelectedGun;
        public int currentlySelectedGunIndex;
        /// <summary>
        /// Cached from currentGun by NonUpdateUIChanges. Update reads every displayed stat and
        /// next-level preview from it each frame.
        /// </summary>
        public Upgradation_Current currentGunUpgrades;
        private Gun_UI currentGunUI;
        
        //temps
        private Gun_Stats lastGun;

        //Critical value holders
        public int currentGunIndex;

        //stupid bools
        private bool stillLerpingR;
        /// <summary>
        /// Update sets the flags for the left and right neighbours while either is more than 0.1
        /// units from its slot. While either flag is set, the name text scrambles and the embers
        /// speed up. NextGun, PrevGun and the step coroutines use the flags to snap a neighbour
        /// that is still moving.
        /// </summary>
        private bool stillLerpingL;


        //Stats Bool
        public float currentGunPosX;
        /// <summary>
        /// Local x targets for the three carousel slots. JumpDirectlyToGunNoLerp parks every gun
        /// before the viewed one at leftGunPosX, every gun after it at rightGunPosX, and the viewed
        /// gun at currentGunPosX. Update then eases only the viewed gun and its two immediate
        /// neighbours.
        /// </summary>
        public float rightGunPosX;
        public float leftGunPosX;
        /// <summary>
        /// Update recomputes these every frame from currentGunIndex. NextGun, PrevGun and the
        /// coroutines therefore see the neighbours of the gun shown in the last frame, not those of
        /// the new index.
        /// </summary>
        private Transform gunToRight;
        private Transform gunToLeft;
        private Transform curGunT;

        //UI Elements to changes
        [Header("UI Elements")]
        public Text gunNameText;
        public Transform damageBar;
        public Transform rangeBar;
        public Transform stabilityBar;
        public Transform zoomBar;
        public Transform magBar;
        public Transform reloadBar;
        public Text damageText;
        public Text rangeText;
        public Text stabilityText;
        public Text zoomText;
        public Text magText;
        public Text reloadText;
        public Text damageIncText;
        public Text rangeIncText;
        public Text stabilityIncText;
        public Text zoomIncText;
        public Text magIncText;
        public Text reloadIncText;
        /// <summary>
        /// Resting x of the stat value texts, captured in Start from damageText alone, so all six
        /// texts are assumed to share it. A text eases to x 5.4 while an increment is previewed
        /// beside it and eases back to this value otherwise.
        /// </summary>
        private float textsInitX;

        public GameObject gripRequired;
        public GameObject muzzleRequired;
        public GameObject scopeRequired;
        public GameObject bodyRequired;
        public GameObject magazineRequired;
        /// <summary>
        /// Panel that ShowLevelUpgradeRequirements shows or hides.
        /// </summary>
        public GameObject upgradesRequiredUI;
        /// <summary>
        /// ShowLevelUpgradeRequirements writes slots 0 to 3 in the order damage, magazine,
        /// stability, zoom. The array needs at least four entries, and each entry needs an Image
        /// and a Text on its first child.
        /// </summary>
        public GameObject[] icons;
        public Sprite damIcon;
        public Sprite magIcon;
        public Sprite zoomIcon;
        public Sprite stabIcon;
        public Image damageIncreamentIMG;
        public Image rangeIncreamentIMG;
        public Image stabilityIncreamentIMG;
        public Image zoomIncreamentIMG;
        public Image magIncreamentIMG;
        public Image rtIncreamentIMG;

        public GameObject equipUI;
        public GameObject equippedUI;
        public GameObject gunBuyUI;
        /// <summary>
        /// Update recomputes this every frame: true exactly when the viewed index equals the
        /// equipped index.
        /// </summary>
        public bool gunEquipped;
        public Sprite currencyGoldIMG;
        public Sprite currencyDiamondIMG;
        public Image rifleBuyCurrencyIMG;
        public Text currentPrizeText;
        public Text weaponGradeText;

        private Player_Wallet playerWallet;

        //Upgrade button UI Elements
        public Button upgradeBuyBTN;
        public Button upgradeStartBTN;
        public Image upgradeBTN_CurrencyIMG;
        public Text upgradeBTN_AmountTXT;
        public Text upgradeBTN_expTxt;

        /// <summary>
        /// Replaces upgradeBuyBTN when the part being upgraded has reached level 3.
        /// </summary>
        public GameObject maxedOutButton;

        //RifleSectionParameters
        [Tooltip("Regarding modifications in rifles section buttons in footer")]
        public Sprite riflesButtonSelected;
        [Tooltip("Regarding modifications in rifles section buttons in footer")]
        public Sprite riflesButtonUnselected;

        public Sprite riflesgunSelected;
        public Sprite riflesgunUnselected;

        public Color selectedGunFontColor;
        public Color unSelectedGunFontColor;

        /// <summary>
        /// Its horizontal scrollbar is set to currentGunIndex / 5 whenever the viewed gun changes.
        /// </summary>
        public ScrollRect riflesScrollbar;

        /// <summary>
        /// Update eases the simulation speed of its main module toward 10 while guns slide and back
        /// toward 1 at rest.
        /// </summary>
        public ParticleSystem emberParts;

        /// <summary>
        /// The real name that the scramble effect reveals in Update. NextGun, PrevGun and the jump
        /// methods set it.
        /// </summary>
        public string currentGunName;

        //Tutorial stuff
        public Transform riflesBTN;
        public Transform blockerIMG;
        public Transform blockerIMG_Buy;
        public Transform blockerIMG_Next;
        /// <summary>
        /// HideAllUIExcpetRifles stores the rifles button's parent here, and ResetRiflesUI puts the
        /// button back under it, so the two must be called in that order.
        /// </summary>
        private Transform initParent;
        public Tutorial_Manager theTM;
        public Dialogue_Manager theDM;
        public Camera_Shake theCS;
        public Mission_Selection_Manager theMSM;
        
        //Sound
        public AudioSource forwardTap;
        public AudioSource backTap;

        //recommendations bools
        private bool damageUpgradeRequired;
        /// <summary>
        /// ShowLevelUpgradeRequirements fills the four flags from the level's recommended stats,
        /// and CalculateWhichPartToUpgrade reads them. Until the first of these runs, all four are
        /// false and no part indicator appears.
        /// </summary>
        private bool clipUpgradeRequired;
        private bool stabilityUpgradeRequired;
        private bool zoomUpgradeRequired;

        //Environment Variables
        //Critical Values
        public int maxPossibleDamage = 150;
        /// <summary>
        /// Divisors for the stat bar widths. A bar's x scale is current / max, so 75 damage against
        /// 150 gives 0.5. Reload bars are inverted: (7 - 3.5) / 7 also gives 0.5, so a shorter
        /// reload fills more of its bar.
        /// </summary>
        public int maxPossibleRange = 2500;
        public int maxPossibleZoom = 16;
        public int maxPossibleClipSize = 15;
        public float maxPossibleStability = 100;
        public float maxPossibleRT = 7;

        /// <summary>
        /// Loads the equipped gun before any Start runs. PlayerPrefs.GetInt returns 0 when the key
        /// is missing, so a first launch equips allGuns[0]. A stored index at or beyond
        /// allGuns.Length throws here.
        /// </summary>
        void Awake () { 
            currentlySelectedGunIndex = PlayerPrefs.GetInt ("Last_Gun");
            currentlySelectedGun = allGuns [currentlySelectedGunIndex];
        }

        // Use this for initialization
        void Start () {
            // Singleton wallet read by PurchaseCurrentGun for balance checks.
            playerWallet = Player_Wallet._instance;
            theGU = GetComponent<Gun_Upgradation> ();
            // Captured before Update moves any text, so it holds the resting position.
            textsInitX = damageText.transform.localPosition.x;
            currentlySelectedGunIndex = PlayerPrefs.GetInt ("Last_Gun");
            currentlySelectedGun = allGuns [currentlySelectedGunIndex];
            // Makes the equipped gun the viewed one and snaps every model into its slot without
            // sliding. This call also plays forwardTap and runs NonUpdateUIChanges itself.
            JumpDirectlyToGunNoLerp (currentlySelectedGunIndex);
            NonUpdateUIChanges ();

            // Start with the normal buy button visible. Update chooses between buy, start and
            // maxed-out from the next frame on.
            maxedOutButton.SetActive (false);
            upgradeBuyBTN.gameObject.SetActive (true);


            //This is for gun grad text
            foreach (Gun_Stats gr in allGuns) {
                gr.GetComponent<Gun_UI> ().gradeText.text = "GRADE - " + gr.grade;
            }

            Debug.Log("This is weapons screen : 1. Press F9 to clear purchasaed guns\n2. Press F10 to clear updates");

            //Check Tutorial
            if (theTM.currentTutorialProgress!=Tutorial_Manager.tutorialProgress.firstPurchase) {
                blockerIMG.gameObject.SetActive (false);
            }
            blockerIMG_Buy.gameObject.SetActive (false);
            blockerIMG_Next.gameObject.SetActive (false);
        }

        // Update is called once per frame
        void Update () {
            
            //Visual stuff
            if (!stillLerpingL && !stillLerpingR) {
                // At rest the real name shows and the reveal restarts from character 0 with a
                // fresh 0.05 s delay. This prepares the next slide.
                gunNameText.text = currentGun.weaponName;
                i = 0;
                tempTimer = 0.05f;
            } else {
                string prntStr = string.Empty;
                if (tempTimer > 0) {
                    // The countdown runs on frame time. Each time it expires, one more real
                    // character is revealed and the 0.05 s delay restarts.
                    tempTimer -= Time.deltaTime;
                }
                if (tempTimer <= 0) {
                    tempTimer = 0;
                    // i stops at Length - 1, so at least the last character stays scrambled until
                    // the slide ends. For a five-character name, i climbs 1, 2, 3, 4 over about
                    // 0.2 s and then holds.
                    if (i < currentGunName.Length - 1) {
                        i++;
                    }
                    tempTimer = 0.05f;
                }

                char glichTexts = ' ';

                // Characters before i are copied from currentGunName as they are.
                for (int cstr = 0; cstr < i; cstr++) {
                    glichTexts = currentGunName [cstr];
                    prntStr += glichTexts;
                }

                // From i onward, spaces stay spaces so word breaks keep their place. Every other
                // character becomes a random letter from 'A' to 'Z', because the int Random.Range
                // excludes 91.
                for (int cstr = i; cstr < currentGunName.Length; cstr++) {
                    if (currentGunName [cstr] == ' ') {
                        glichTexts = ' ';
                    } else {
                        glichTexts = (char)Random.Range (65, 91);
                    }
                    prntStr += glichTexts;
                }

                gunNameText.text = prntStr;
            }
            // Rebuilds the viewed gun and its neighbours from the current index each frame, then
            // clears both motion flags before the checks below recompute them.
            curGunT = currentGun.transform;
            // At either end of the list the missing neighbour falls back to the current gun
            // itself, and the != curGunT checks below then skip it, leaving its flag clear.
            gunToRight = curGunT;
            gunToLeft = curGunT;
            stillLerpingR = stillLerpingL = false;
            if (currentGunIndex < allGuns.Length - 1)
                gunToRight = allGuns [currentGunIndex + 1].transform;
            if (currentGunIndex > 0)
                gunToLeft = allGuns [currentGunIndex - 1].transform;
            // Lerp with a factor of deltaTime * 5 closes a fixed share of the remaining gap each
            // frame. At 60 fps that is about 8% per frame, so the motion eases out and never quite
            // lands.
            curGunT.localPosition = new Vector3 (Mathf.Lerp (curGunT.localPosition.x, currentGunPosX, Time.deltaTime * 5f), curGunT.localPosition.y, curGunT.localPosition.z);
            if (gunToRight != curGunT) {
                gunToRight.localPosition = new Vector3 (Mathf.Lerp (gunToRight.localPosition.x, rightGunPosX, Time.deltaTime * 5f), gunToRight.localPosition.y, gunToRight.localPosition.z);
                // A 0.1-unit tolerance decides that a neighbour has arrived. Without it, the eased
                // motion would keep the flag set almost indefinitely.
                if (Mathf.Abs (gunToRight.localPosition.x - rightGunPosX) > 0.1f)
                    stillLerpingR = true;
                else
                    stillLerpingR = false;
            }
            if (gunToLeft != curGunT) {
                // For the left neighbour the flag is measured from its position before this
                // frame's step.
                if (Mathf.Abs (gunToLeft.localPosition.x - leftGunPosX) > 0.1f)
                    stillLerpingL = true;
                else
                    stillLerpingL = false;
                gunToLeft.localPosition = new Vector3 (Mathf.Lerp (gunToLeft.localPosition.x, leftGunPosX, Time.deltaTime * 5f), gunToLeft.localPosition.y, gunToLeft.localPosition.z);
            }
            // ParticleSystem.main returns a struct wrapper, but setting simulationSpeed on it
            // still changes the live system. Speed eases toward 10 during a slide and toward 1 at
            // rest.
            var embList = emberParts.main;
            if (stillLerpingL || stillLerpingR) {
                embList.simulationSpeed = Mathf.Lerp (embList.simulationSpeed, 10f, Time.deltaTime * 10f);
            } else {
                embList.simulationSpeed = Mathf.Lerp (embList.simulationSpeed, 1f, Time.deltaTime * 10f);
            }
            // Each bar eases its x scale toward value / max at deltaTime * 10, while its text
            // shows the exact value at once. For example, 45 damage against 150 gives a target
            // scale of 0.3.
            damageBar.localScale = new Vector3 (Mathf.Lerp (damageBar.localScale.x, (float)currentGunUpgrades.currentDamage / maxPossibleDamage, Time.deltaTime * 10), 1, 1);
            damageText.text = currentGunUpgrades.currentDamage.ToString ();

            rangeBar.localScale = new Vector3 (Mathf.Lerp (rangeBar.localScale.x, (float)currentGunUpgrades.currentRange / maxPossibleRange, Time.deltaTime * 10), 1, 1);
            rangeText.text = currentGunUpgrades.currentRange.ToString () + "ft";

            stabilityBar.localScale = new Vector3 (Mathf.Lerp (stabilityBar.localScale.x, currentGunUpgrades.currentStability / maxPossibleStability, Time.deltaTime * 10), 1, 1);
            stabilityText.text = currentGunUpgrades.currentStability.ToString () + "%";

            zoomBar.localScale = new Vector3 (Mathf.Lerp (zoomBar.localScale.x, (float)currentGunUpgrades.currentZoom / maxPossibleZoom, Time.deltaTime * 10), 1, 1);
            zoomText.text = currentGunUpgrades.currentZoom.ToString () + "x";

            magBar.localScale = new Vector3 (Mathf.Lerp (magBar.localScale.x, (float)currentGunUpgrades.currentMagazineSize / maxPossibleClipSize, Time.deltaTime * 10), 1, 1);
            magText.text = currentGunUpgrades.currentMagazineSize.ToString ();

            // Reload is inverted so faster reloads fill more: a 2.1 s reload with max 7 targets (7
            // - 2.1) / 7 = 0.7.
            reloadBar.localScale = new Vector3 (Mathf.Lerp (reloadBar.localScale.x, (maxPossibleRT - currentGunUpgrades.currentReloadTime) / maxPossibleRT, Time.deltaTime * 10), 1, 1);
            reloadText.text = currentGunUpgrades.currentReloadTime.ToString () + "s";

            weaponGradeText.text = "GRADE - " + currentGun.grade.ToString ();


            // The viewed gun is the equipped one, so the equipped badge shows and buy and equip
            // are hidden.
            if (currentGunIndex==currentlySelectedGunIndex) {
                equippedUI.SetActive (true);
                equipUI.SetActive (false);
                gunBuyUI.SetActive (false);
                gunEquipped = true;

                //Instructions for tutorial
                if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.firstPurchase && !currentGun.purchased) {
                    gunBuyUI.SetActive (true);
                    currentPrizeText.text = currentGun.prize.ToString ();
                    if (currentGun.prizeType == Currency.currencyType.Gold) {
                        rifleBuyCurrencyIMG.sprite = currencyGoldIMG;
                    } else if (currentGun.prizeType == Currency.currencyType.Diamond) {
                        rifleBuyCurrencyIMG.sprite = currencyDiamondIMG;
                    }
                    equipUI.SetActive (false);
                }
            } else {
                
                // For any other gun, a purchased gun offers Equip, and an unpurchased one shows
                // its price with the gold or diamond sprite. A prizeType other than Gold or
                // Diamond leaves the previous sprite in place.
                if (currentGun.purchased) {
                    equipUI.SetActive (true);
                    gunBuyUI.SetActive (false);
                }else {
                    gunBuyUI.SetActive (true);
                    currentPrizeText.text = currentGun.prize.ToString ();
                    if (currentGun.prizeType == Currency.currencyType.Gold) {
                        rifleBuyCurrencyIMG.sprite = currencyGoldIMG;
                    } else if (currentGun.prizeType == Currency.currencyType.Diamond) {
                        rifleBuyCurrencyIMG.sprite = currencyDiamondIMG;
                    }
                    equipUI.SetActive (false);
                }
                
                

                equippedUI.SetActive (false);
                gunEquipped = false;
            }

            // The upgrade preview runs only while Gun_Upgradation's gunUpgradation flag is on. The
            // part indicators are recomputed first, every frame.
            if (theGU.gunUpgradation) {
                CalculateWhichPartToUpgrade ();
                //Show Upgrade button
                if (theGU.upgradingMuzzle || theGU.upgradingBody || theGU.upgradingGrip || theGU.upgradingScope || theGU.upgradingMag) {
                    upgradeBuyBTN.gameObject.SetActive (true);
                    upgradeStartBTN.gameObject.SetActive (false);
                } else {
                    upgradeStartBTN.gameObject.SetActive (true);
                    upgradeBuyBTN.gameObject.SetActive (false);
                }

                //Display increaments
                if (theGU.upgradingBody) {
                                        
                    //Check if not maxed out
                    if (currentGunUpgrades.currentBodyLevel < 3) {
                        // Part levels below 3 can still be upgraded, and level 3 is the maximum. A
                        // body upgrade previews damage, range and stability.
                        maxedOutButton.SetActive (false);
                        upgradeBuyBTN.gameObject.SetActive (true);

                        // The increment bar is scaled to the next level's value, so the part that
                        // sticks out past the current bar shows the gain. The current value text
                        // moves to x 5.4 to make room for the increment text.
                        damageIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextDamageFromBody () / maxPossibleDamage, 1, 1);
                        damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                        damageIncText.gameObject.SetActive (true);
                        damageIncText.text = currentGunUpgrades.GetNextDamageFromBody ().ToString ();

                        rangeIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextRangeFromBody () / maxPossibleRange, 1, 1);
                        rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                        rangeIncText.gameObject.SetActive (true);
                        rangeIncText.text = currentGunUpgrades.GetNextRangeFromBody ().ToString ();

                        stabilityIncreamentIMG.transform.localScale = new Vector3 ((currentGunUpgrades.GetNextStabilityFromBody ()) / maxPossibleStability, 1, 1);
                        stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                        stabilityIncText.gameObject.SetActive (true);
                        stabilityIncText.text = currentGunUpgrades.GetNextStabilityFromBody ().ToString () + "%";

                        // Any currency other than Diamond shows the gold sprite. The same rule is
                        // repeated in every part branch.
                        if (currentGunUpgrades.currentBodyPrice.amountType == Currency.currencyType.Diamond) {
                            upgradeBTN_CurrencyIMG.sprite = currencyDiamondIMG;
                        } else {
                            upgradeBTN_CurrencyIMG.sprite = currencyGoldIMG;
                        }                     
                        upgradeBTN_AmountTXT.text = currentGunUpgrades.currentBodyPrice.amount.ToString ();
                        // Experience granted for this part comes from the viewed gun's
                        // Upgradation_Info component.
                        upgradeBTN_expTxt.text = "+" + currentGun.GetComponent<Upgradation_Info> ().expOnBody.ToString ();

                    } else {

                        //Remove level values & make it look like nothing
                        damageIncText.gameObject.SetActive (false);
                        // At the maximum level no next value exists, so the increment texts are
                        // hidden and the maxed-out button replaces the buy button.
                        rangeIncText.gameObject.SetActive (false);
                        stabilityIncText.gameObject.SetActive (false);

                        //Show maxed out button
                        maxedOutButton.SetActive (true);
                        upgradeBuyBTN.gameObject.SetActive (false);
                    }
                           
                    // Stats that a body upgrade does not change get increment bars equal to their
                    // current bars, so no gain shows, and their texts ease back to the resting x.
                    zoomIncreamentIMG.transform.localScale = zoomBar.transform.localScale;
                    zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                    zoomIncText.gameObject.SetActive (false);
                    magIncreamentIMG.transform.localScale = magBar.transform.localScale;
                    magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                    magIncText.gameObject.SetActive (false);
                    rtIncreamentIMG.transform.localScale = reloadBar.transform.localScale;
                    reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                    reloadIncText.gameObject.SetActive (false);


                } else if (theGU.upgradingMuzzle) {
                    
                    //Check if not maxed out
                    if (currentGunUpgrades.currentMuzzleLevel < 3) {
                        // A muzzle upgrade previews damage and range.
                        maxedOutButton.SetActive (false);
                        upgradeBuyBTN.gameObject.SetActive (true);
                        
                        damageIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextDamageFromMuzzle () / maxPossibleDamage, 1, 1);
                        damageIncText.gameObject.SetActive (true);
                        damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                        damageIncText.text = currentGunUpgrades.GetNextDamageFromMuzzle ().ToString ();

                        rangeIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextRangeFromMuzzle () / maxPossibleRange, 1, 1);
                        rangeIncText.gameObject.SetActive (true);
                        rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                        // The range increment text here carries the "ft" unit.
                        rangeIncText.text = currentGunUpgrades.GetNextRangeFromMuzzle ().ToString () + "ft";

                        if (currentGunUpgrades.currentMuzzlePrice.amountType == Currency.currencyType.Diamond) {
                            upgradeBTN_CurrencyIMG.sprite = currencyDiamondIMG;
                        } else {
                            upgradeBTN_CurrencyIMG.sprite = currencyGoldIMG;
                        }
                        upgradeBTN_AmountTXT.text = currentGunUpgrades.currentMuzzlePrice.amount.ToString ();
                        upgradeBTN_expTxt.text = "+" + currentGun.GetComponent<Upgradation_Info> ().expOnMuzzle.ToString ();

                    } else {
                        
                        //Remove level values & make it look like nothing
                        damageIncText.gameObject.SetActive (false);
                        rangeIncText.gameObject.SetActive (false);

                        //Show maxed out button
                        maxedOutButton.SetActive (true);
                        upgradeBuyBTN.gameObject.SetActive (false);
                    }

                    // Stats a muzzle upgrade does not affect are shown with no gain.
                    stabilityIncreamentIMG.transform.localScale = stabilityBar.transform.localScale;
                    stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                    stabilityIncText.gameObject.SetActive (false);
                    zoomIncreamentIMG.transform.localScale = zoomBar.transform.localScale;
                    zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                    zoomIncText.gameObject.SetActive (false);
                    magIncreamentIMG.transform.localScale = magBar.transform.localScale;
                    magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                    magIncText.gameObject.SetActive (false);
                    rtIncreamentIMG.transform.localScale = reloadBar.transform.localScale;
                    reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                    reloadIncText.gameObject.SetActive (false);

                } else if (theGU.upgradingScope) {
                    
                    //Check if not maxed out
                    if (currentGunUpgrades.currentScopeLevel < 3) {
                        // A scope upgrade previews only zoom.
                        maxedOutButton.SetActive (false);
                        upgradeBuyBTN.gameObject.SetActive (true);

                        zoomIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextZoom () / maxPossibleZoom, 1, 1);
                        zoomIncText.gameObject.SetActive (true);
                        zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                        zoomIncText.text = currentGunUpgrades.GetNextZoom ().ToString () + "x";

                        if (currentGunUpgrades.currentScopePrice.amountType == Currency.currencyType.Diamond) {
                            upgradeBTN_CurrencyIMG.sprite = currencyDiamondIMG;
                        } else {
                            upgradeBTN_CurrencyIMG.sprite = currencyGoldIMG;
                        }                       
                        upgradeBTN_AmountTXT.text = currentGunUpgrades.currentScopePrice.amount.ToString ();
                        upgradeBTN_expTxt.text = "+" + currentGun.GetComponent<Upgradation_Info> ().expOnScope.ToString ();


                    } else {
                        
                        //Remove level values & make it look like nothing
                        zoomIncText.gameObject.SetActive (false);

                        //Show maxed out button
                        maxedOutButton.SetActive (true);
                        upgradeBuyBTN.gameObject.SetActive (false);
                    }

                    // Every stat except zoom is shown with no gain while the scope is selected.
                    damageIncreamentIMG.transform.localScale = damageBar.transform.localScale;
                    damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                    damageIncText.gameObject.SetActive (false);
                    rangeIncreamentIMG.transform.localScale = rangeBar.transform.localScale;
                    rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                    rangeIncText.gameObject.SetActive (false);
                    stabilityIncreamentIMG.transform.localScale = stabilityBar.transform.localScale;
                    stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                    stabilityIncText.gameObject.SetActive (false);
                    magIncreamentIMG.transform.localScale = magBar.transform.localScale;
                    magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                    magIncText.gameObject.SetActive (false);
                    rtIncreamentIMG.transform.localScale = reloadBar.transform.localScale;
                    reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                    reloadIncText.gameObject.SetActive (false);

                } else if (theGU.upgradingGrip) {
                    
                    //Check if not maxed out
                    if (currentGunUpgrades.currentGripLevel < 3) {
                        // A grip upgrade previews stability and reload time.
                        maxedOutButton.SetActive (false);
                        upgradeBuyBTN.gameObject.SetActive (true);

                        stabilityIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextStabilityFromGrip () / maxPossibleStability, 1, 1);
                        stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                        stabilityIncText.gameObject.SetActive (true);
                        stabilityIncText.text = currentGunUpgrades.GetNextStabilityFromGrip ().ToString () + "%";

                        // Uses the same inversion as reloadBar: a next reload of 2.8 s with max 7
                        // gives a scale of 0.6.
                        rtIncreamentIMG.transform.localScale = new Vector3 ((maxPossibleRT - currentGunUpgrades.GetNextReloadTimeFromGrip ()) / maxPossibleRT, 1, 1);
                        reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                        reloadIncText.gameObject.SetActive (true);
                        // The float is concatenated directly, so it prints in the current
                        // culture's default format.
                        reloadIncText.text = currentGunUpgrades.GetNextReloadTimeFromGrip () + "s";

                        if (currentGunUpgrades.currentGripPrice.amountType == Currency.currencyType.Diamond) {
                            upgradeBTN_CurrencyIMG.sprite = currencyDiamondIMG;
                        } else {
                            upgradeBTN_CurrencyIMG.sprite = currencyGoldIMG;
                        }
                        upgradeBTN_AmountTXT.text = currentGunUpgrades.currentGripPrice.amount.ToString ();
                        upgradeBTN_expTxt.text = "+" + currentGun.GetComponent<Upgradation_Info> ().expOnGrip.ToString ();


                    } else {
                        
                        //Remove level values & make it look like nothing
                        stabilityIncText.gameObject.SetActive (false);
                        reloadIncText.gameObject.SetActive (false);

                        //Show maxed out button
                        maxedOutButton.SetActive (true);
                        upgradeBuyBTN.gameObject.SetActive (false);
                    }

                    // Damage, range, zoom and magazine are shown with no gain while the grip is
                    // selected.
                    damageIncreamentIMG.transform.localScale = damageBar.transform.localScale;
                    damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                    damageIncText.gameObject.SetActive (false);
                    rangeIncreamentIMG.transform.localScale = rangeBar.transform.localScale;
                    rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                    rangeIncText.gameObject.SetActive (false);
                    zoomIncreamentIMG.transform.localScale = zoomBar.transform.localScale;
                    zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                    zoomIncText.gameObject.SetActive (false);
                    magIncreamentIMG.transform.localScale = magBar.transform.localScale;
                    magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                    magIncText.gameObject.SetActive (false);

                } else if (theGU.upgradingMag) {
                    
                    //Check if not maxed out
                    if (currentGunUpgrades.currentClipLevel < 3) {
                        // A magazine upgrade previews magazine size and reload time. Its level is
                        // read from currentClipLevel.
                        maxedOutButton.SetActive (false);
                        upgradeBuyBTN.gameObject.SetActive (true);
                        
                        magIncreamentIMG.transform.localScale = new Vector3 ((float)currentGunUpgrades.GetNextMagazineSize () / maxPossibleClipSize, 1, 1);
                        magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                        magIncText.gameObject.SetActive (true);
                        magIncText.text = currentGunUpgrades.GetNextMagazineSize ().ToString ();

                        // Reload uses the same inverted scale as the other reload bars.
                        rtIncreamentIMG.transform.localScale = new Vector3 ((maxPossibleRT - currentGunUpgrades.GetNextReloadTimeFromMag ()) / maxPossibleRT, 1, 1);
                        reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, 5.4f, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                        reloadIncText.gameObject.SetActive (true);
                        reloadIncText.text = currentGunUpgrades.GetNextReloadTimeFromMag () + "s";

                        if (currentGunUpgrades.currentMagPrice.amountType == Currency.currencyType.Diamond) {
                            upgradeBTN_CurrencyIMG.sprite = currencyDiamondIMG;
                        } else {
                            upgradeBTN_CurrencyIMG.sprite = currencyGoldIMG;
                        }
                        upgradeBTN_AmountTXT.text = currentGunUpgrades.currentMagPrice.amount.ToString ();
                        upgradeBTN_expTxt.text = "+" + currentGun.GetComponent<Upgradation_Info> ().expOnMagazine.ToString ();
                    } else {
                        
                        //Remove level values & make it look like nothing
                        //Show maxed out button
                        maxedOutButton.SetActive (true);
                        upgradeBuyBTN.gameObject.SetActive (false);

                        magIncText.gameObject.SetActive (false);
                        reloadIncText.gameObject.SetActive (false);
                    }

                    // Damage, range, stability and zoom are shown with no gain while the magazine
                    // is selected.
                    damageIncreamentIMG.transform.localScale = damageBar.transform.localScale;
                    damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                    damageIncText.gameObject.SetActive (false);
                    rangeIncreamentIMG.transform.localScale = rangeBar.transform.localScale;
                    rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                    rangeIncText.gameObject.SetActive (false);
                    stabilityIncreamentIMG.transform.localScale = stabilityBar.transform.localScale;
                    stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                    stabilityIncText.gameObject.SetActive (false);
                    zoomIncreamentIMG.transform.localScale = zoomBar.transform.localScale;
                    zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                    zoomIncText.gameObject.SetActive (false);
                }
            } else {
                // Outside upgrade mode, every increment bar matches its current bar, every
                // increment text hides and every value text returns to the resting x.
                upgradeBuyBTN.gameObject.SetActive (false);
                //No customisation - revert to actual values
                damageIncreamentIMG.transform.localScale = damageBar.transform.localScale;
                damageText.transform.localPosition = new Vector3 (Mathf.Lerp (damageText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), damageText.transform.localPosition.y, 0);
                damageIncText.gameObject.SetActive (false);
                rangeIncreamentIMG.transform.localScale = rangeBar.transform.localScale;
                rangeText.transform.localPosition = new Vector3 (Mathf.Lerp (rangeText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), rangeText.transform.localPosition.y, 0);
                rangeIncText.gameObject.SetActive (false);
                stabilityIncreamentIMG.transform.localScale = stabilityBar.transform.localScale;
                stabilityText.transform.localPosition = new Vector3 (Mathf.Lerp (stabilityText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), stabilityText.transform.localPosition.y, 0);
                stabilityIncText.gameObject.SetActive (false);
                zoomIncreamentIMG.transform.localScale = zoomBar.transform.localScale;
                zoomText.transform.localPosition = new Vector3 (Mathf.Lerp (zoomText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), zoomText.transform.localPosition.y, 0);
                zoomIncText.gameObject.SetActive (false);
                magIncreamentIMG.transform.localScale = magBar.transform.localScale;
                magText.transform.localPosition = new Vector3 (Mathf.Lerp (magText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), magText.transform.localPosition.y, 0);
                magIncText.gameObject.SetActive (false);
                rtIncreamentIMG.transform.localScale = reloadBar.transform.localScale;
                reloadText.transform.localPosition = new Vector3 (Mathf.Lerp (reloadText.transform.localPosition.x, textsInitX, Time.deltaTime * 10), reloadText.transform.localPosition.y, 0);
                reloadIncText.gameObject.SetActive (false);
            }                       
                
            // Pressing F9 calls UnPurchaseGun on every gun.
            if (Input.GetKeyDown (KeyCode.F9)) {
                foreach (Gun_Stats gun in allGuns) {
                    gun.UnPurchaseGun ();
                }
                Debug.Log ("Cleared Gun purchases!");
            }
        }

        /// <summary>
        /// Advances the viewed gun by one unless it is already the last. The sound, name, scrollbar
        /// and cached components change only when the index moves. The scramble restart and
        /// neighbour snap below run on every call.
        /// </summary>
        public void NextGun() {
            if (currentGunIndex < allGuns.Length - 1) {
                forwardTap.Play();
                currentGunIndex += 1;
                currentGunName = allGuns [currentGunIndex].weaponName;
                
                // Integer index over 5f gives the scroll position, so index 3 gives 0.6.
                riflesScrollbar.horizontalScrollbar.value = currentGunIndex / 5f;

                NonUpdateUIChanges ();
            }
            // Restarts the reveal so the new name scrambles from its first character.
            i = 0;
            // A neighbour still sliding from the previous move is put straight into its slot, so
            // rapid taps do not leave models halfway. These are last frame's neighbours.
            if (stillLerpingR) {
                if (gunToRight != curGunT) {
                    gunToRight.localPosition = new Vector3 (rightGunPosX, gunToRight.localPosition.y, gunToRight.localPosition.z);
                }
            }
            if (stillLerpingL) {
                if (gunToLeft != curGunT) {
                    gunToLeft.localPosition = new Vector3 (leftGunPosX, gunToLeft.localPosition.y, gunToLeft.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Mirror of NextGun, stopping at index 0.
        /// </summary>
        public void PrevGun() {
            if (currentGunIndex > 0) {
                forwardTap.Play();
                currentGunIndex -= 1;
                currentGunName = allGuns [currentGunIndex].weaponName;

                riflesScrollbar.horizontalScrollbar.value = currentGunIndex / 5f;

                NonUpdateUIChanges ();
            }
            i = 0;
            if (stillLerpingR) {
                if (gunToRight != curGunT) {
                    gunToRight.localPosition = new Vector3 (rightGunPosX, gunToRight.localPosition.y, gunToRight.localPosition.z);
                }
            }
            if (stillLerpingL) {
                if (gunToLeft != curGunT) {
                    gunToLeft.localPosition = new Vector3 (leftGunPosX, gunToLeft.localPosition.y, gunToLeft.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Fills the four recommendation icons and the flags that CalculateWhichPartToUpgrade
        /// reads. A stat below the level's recommendation shows in red with the recommended value;
        /// otherwise it shows in green with the gun's current value. The local i here hides the
        /// scramble field of the same name.
        /// </summary>
        public void ShowLevelUpgradeRequirements() {

            //Check if it's not combat or tutorial
            if (theMSM.currentGunData.currentGunDamage != 0) {
                if (theMSM.requireUpgrade) {
                    upgradesRequiredUI.SetActive (true);
                    int i = 0;

                    // The comparisons are strict, so meeting the recommendation exactly counts as
                    // met. With 80 recommended and 80 current, the icon is green and shows 80.
                    damageUpgradeRequired = false;
                    if (theMSM.currentLevelData.recommendedDamage > currentGunUpgrades.currentDamage) {
                        icons [i].GetComponent<Image> ().sprite = damIcon;
                        icons [i].GetComponent<Image> ().color = Color.red;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = theMSM.currentLevelData.recommendedDamage.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.red;
                        damageUpgradeRequired = true;
                        i += 1;
                    } else {
                        icons [i].GetComponent<Image> ().sprite = damIcon;
                        icons [i].GetComponent<Image> ().color = Color.green;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = currentGunUpgrades.currentDamage.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.green;
                        damageUpgradeRequired = false;
                        i += 1;
                    }

                    clipUpgradeRequired = false;
                    // i is 1 here, because each branch above advances it, so magazine always uses
                    // slot 1. Stability uses slot 2 and zoom slot 3.
                    if (theMSM.currentLevelData.recommendedMagazine > currentGunUpgrades.currentMagazineSize) {
                        icons [i].GetComponent<Image> ().sprite = magIcon;
                        icons [i].GetComponent<Image> ().color = Color.red;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = theMSM.currentLevelData.recommendedMagazine.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.red;
                        clipUpgradeRequired = true;
                        i += 1;
                    } else {
                        icons [i].GetComponent<Image> ().sprite = magIcon;
                        icons [i].GetComponent<Image> ().color = Color.green;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = currentGunUpgrades.currentMagazineSize.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.green;
                        clipUpgradeRequired = false;
                        i += 1;
                    }

                    stabilityUpgradeRequired = false;
                    if (theMSM.currentLevelData.recommendedStability > currentGunUpgrades.currentStability) {
                        icons [i].GetComponent<Image> ().sprite = stabIcon;
                        icons [i].GetComponent<Image> ().color = Color.red;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = theMSM.currentLevelData.recommendedStability.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.red;
                        stabilityUpgradeRequired = true;
                        i += 1;
                    } else {
                        icons [i].GetComponent<Image> ().sprite = stabIcon;
                        icons [i].GetComponent<Image> ().color = Color.green;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = currentGunUpgrades.currentStability.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.green;
                        stabilityUpgradeRequired = false;
                        i += 1;
                    }

                    zoomUpgradeRequired = false;
                    if (theMSM.currentLevelData.recommendedZoom > currentGunUpgrades.currentZoom) {
                        icons [i].GetComponent<Image> ().sprite = zoomIcon;
                        icons [i].GetComponent<Image> ().color = Color.red;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = theMSM.currentLevelData.recommendedZoom.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.red;
                        zoomUpgradeRequired = true;
                        i += 1;
                    } else {
                        icons [i].GetComponent<Image> ().sprite = zoomIcon;
                        icons [i].GetComponent<Image> ().color = Color.green;
                        icons [i].transform.GetChild (0).GetComponent<Text> ().text = currentGunUpgrades.currentZoom.ToString ();
                        icons [i].transform.GetChild (0).GetComponent<Text> ().color = Color.green;
                        zoomUpgradeRequired = false;
                        i += 1;
                    }
                } else {
                    // theMSM does not require an upgrade for this level, so the panel is hidden.
                    upgradesRequiredUI.SetActive (false);
                }
            } else {
                upgradesRequiredUI.SetActive (false);
            }
        }

        /// <summary>
        /// Scramble state shared across the class. Update advances i and counts tempTimer down.
        /// NextGun, PrevGun, delayedWeaponChangePrev and the at-rest path reset i to 0.
        /// </summary>
        private float tempTimer = 0.05f;
        private int i;
        /// <summary>
        /// Moves to gun i one step at a time, so each intermediate gun slides through. The
        /// direction comes from comparing indexes: going from 1 to 4 starts delayedWeaponChangeNext
        /// with 3 steps. An equal index starts the previous-direction coroutine with 0 steps, so
        /// nothing moves. The parameter hides the field i.
        /// </summary>
        public void JumpDirectlyToGun(int i) {
            forwardTap.Play();
            currentGunName = allGuns [i].weaponName;

            if (currentGunIndex < i) {
                int iT = i - currentGunIndex;
                StartCoroutine (delayedWeaponChangeNext (iT));
            } else {
                int iT = currentGunIndex - i;
                StartCoroutine (delayedWeaponChangePrev (iT));
            }
        }

        /// <summary>
        /// Sets the viewed gun and snaps every model at once: the viewed one to the centre, all
        /// earlier ones to the left slot and all later ones to the right slot. Update then has
        /// nothing to slide.
        /// </summary>
        public void JumpDirectlyToGunNoLerp(int i) {
            forwardTap.Play();
            currentGunIndex = i;
            currentGunName = allGuns [currentGunIndex].weaponName;
            currentGun = allGuns [currentGunIndex];
            riflesScrollbar.horizontalScrollbar.value = currentGunIndex / 5f;
            curGunT = currentGun.transform;
            curGunT.localPosition = new Vector3 (currentGunPosX, curGunT.localPosition.y, curGunT.localPosition.z);
            NonUpdateUIChanges ();
            // For index 2, guns 0 and 1 go left, and guns 3 through the last go right. The bounds
            // checks skip the empty side at either end.
            if (currentGunIndex>0) {
                for (int j = 0; j < currentGunIndex; j++) {
                    allGuns [j].transform.localPosition = new Vector3 (leftGunPosX, allGuns [j].transform.localPosition.y, allGuns [j].transform.localPosition.z);
                }
            }
            if (currentGunIndex < allGuns.Length - 1) {
                for (int j = currentGunIndex + 1; j <= allGuns.Length - 1; j++) {
                    allGuns [j].transform.localPosition = new Vector3 (rightGunPosX, allGuns [j].transform.localPosition.y, allGuns [j].transform.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Runs one NextGun-like step every 0.1 s so Update animates each intermediate gun. Steps
        /// beyond the last gun do nothing but still wait. currentGunName was already set to the
        /// target by JumpDirectlyToGun.
        /// </summary>
        IEnumerator delayedWeaponChangeNext(int loopLimit) {
            int j = 0;
            while (j<loopLimit) {
                if (currentGunIndex < allGuns.Length - 1) {
                    currentGunIndex += 1;
                    riflesScrollbar.horizontalScrollbar.value = currentGunIndex / 5f;
                    NonUpdateUIChanges ();
                }
                if (stillLerpingR) {
                    if (gunToRight != curGunT) {
                        gunToRight.localPosition = new Vector3 (rightGunPosX, gunToRight.localPosition.y, gunToRight.localPosition.z);
                    }
                }
                if (stillLerpingL) {
                    if (gunToLeft != curGunT) {
                        gunToLeft.localPosition = new Vector3 (leftGunPosX, gunToLeft.localPosition.y, gunToLeft.localPosition.z);
                    }
                }

                // The wait is scaled game time, so steps pause while Time.timeScale is 0.
                yield return new WaitForSeconds (0.1f);
                j++;
            }
        }

        /// <summary>
        /// Mirror of delayedWeaponChangeNext. This direction also restarts the name reveal on each
        /// step.
        /// </summary>
        IEnumerator delayedWeaponChangePrev(int loopLimit) {
            int j = 0;
            while (j<loopLimit) {
                if (currentGunIndex > 0) {
                    currentGunIndex -= 1;
                    riflesScrollbar.horizontalScrollbar.value = currentGunIndex / 5f;
                    NonUpdateUIChanges ();
                }
                i = 0;
                if (stillLerpingR) {
                    if (gunToRight != curGunT) {
                        gunToRight.localPosition = new Vector3 (rightGunPosX, gunToRight.localPosition.y, gunToRight.localPosition.z);
                    }
                }
                if (stillLerpingL) {
                    if (gunToLeft != curGunT) {
                        gunToLeft.localPosition = new Vector3 (leftGunPosX, gunToLeft.localPosition.y, gunToLeft.localPosition.z);
                    }
                }

                yield return new WaitForSeconds (0.1f);
                j++;
            }
        }

        /// <summary>
        /// Buys the viewed gun. In the firstPurchase tutorial stage, it purchases the gun, deducts
        /// a fixed amount of gold through ModifyGold rather than the gun's prize, equips it and
        /// advances the tutorial. Otherwise, if the gun is not yet purchased, it pays its prize in
        /// gold or diamonds or opens the IAP screen when the balance is short.
        /// </summary>
        public void PurchaseCurrentGun() {
            //First Tutorial Stuff
            if (theTM.currentTutorialProgress == Tutorial_Manager.tutorialProgress.firstPurchase) {
                forwardTap.Play();
                currentGun.PurchaseWeapon ();
                theDM.HideDialogues ();
                Player_Wallet._instance.ModifyGold (-4500);
                theDM.transparentBlocker.SetActive (true);
                blockerIMG_Buy.gameObject.SetActive (false);
                // Invoke finds the method by its string name, so renaming
                // Enable_Blocker_Image_Next would silently stop the next blocker from appearing
                // two seconds later.
                Invoke ("Enable_Blocker_Image_Next", 2);
                theCS.ShakeCamera (0.3f);
                theDM.DelayedNextDialogue (2f);

                // Equip copies the viewed index to the equipped one and saves it, so the purchased
                // tutorial gun becomes the loaded gun.
                Equip ();
                // The first gun is bought, so the tutorial moves on.
                theTM.ProgressTutorial ();
            }
            // This runs after the tutorial branch as well, and it acts only if the gun still
            // reports itself as unpurchased.
            if (!currentGun.purchased) {
                if (currentGun.prizeType == Currency.currencyType.Diamond) {
                    // The balance may equal the prize: 300 diamonds against a prize of 300 leaves
                    // 0. The wallet is set to the difference instead of being decremented.
                    if (playerWallet.diamonds >= currentGun.prize) {
                        forwardTap.Play();
                        // Records in PlayerPrefs that at least one gun has been bought with
                        // currency.
                        PlayerPrefs.SetInt ("PF_BuyGunOnce", 1);
                        int iteratedDiamonds = playerWallet.diamonds - currentGun.prize;
                        playerWallet.SetDiamonds (iteratedDiamonds);
                        currentGun.PurchaseWeapon ();
                        theCS.ShakeCamera (0.3f);
                    } else {
                        theMM.ShowIAPScreen (true);
                    }
                } else if (currentGun.prizeType == Currency.currencyType.Gold) {
                    // In the gold branch, the tap sound plays before the balance check, so it also
                    // plays when the IAP screen opens instead.
                    forwardTap.Play();
                    if (playerWallet.gold >= currentGun.prize) {
                        PlayerPrefs.SetInt ("PF_BuyGunOnce", 1);
                        // With 5000 gold and a prize of 4500, the wallet is set to 500.
                        int iteratedGold = playerWallet.gold - currentGun.prize;
                        playerWallet.SetGold (iteratedGold);
                        currentGun.PurchaseWeapon ();
                        theCS.ShakeCamera (0.3f);
                    } else {
                        theMM.ShowIAPScreen (true);
                    }
                }
            }
        }

        /// <summary>
        /// Persists the equipped index that Awake and Start read on the next load.
        /// </summary>
        public void StoreLastGunUsed() {
            PlayerPrefs.SetInt ("Last_Gun", currentlySelectedGunIndex);
        }

        /// <summary>
        /// Makes the viewed gun the equipped one. The index must be assigned before
        /// StoreLastGunUsed, which saves currentlySelectedGunIndex.
        /// </summary>
        public void Equip() {
            forwardTap.Play();
            //Change the current selected Gun
            currentlySelectedGun = allGuns [currentGunIndex];
            currentlySelectedGunIndex = currentGunIndex;
            StoreLastGunUsed ();

            //populate the UI immediately without delay
            theMSM.FetchDetailsFromCurrentGun ();
            theMSM.CalculateRecommendedUpgrades ();

            //For Info_Prompter
            theMM.Next ();
            // Info_Prompter receives the carousel index, not a gun reference.
            Info_Prompter.Instance.currentlySelectedWeapon = currentGunIndex;
        }

        /// <summary>
        /// Refreshes the cached components of the viewed gun. It then resets every gun's footer
        /// button, icon and grade colour to the unselected look before marking the viewed one, so
        /// exactly one gun appears highlighted.
        /// </summary>
        private void NonUpdateUIChanges() {
            currentGun = allGuns [currentGunIndex];
            currentGunUpgrades = currentGun.GetComponent<Upgradation_Current> ();
            currentGunUI = currentGun.GetComponent<Gun_UI> ();
            foreach (Gun_Stats gun in allGuns) {
                gun.GetComponent<Gun_UI> ().dedicatedRiflesSectionButton.image.sprite = riflesButtonUnselected;
                gun.GetComponent<Gun_UI> ().gunIconImage.sprite = riflesgunUnselected;
                gun.GetComponent<Gun_UI> ().gradeText.color = unSelectedGunFontColor;
            }
            currentGunUI.dedicatedRiflesSectionButton.image.sprite = riflesButtonSelected;
            currentGunUI.gunIconImage.sprite = riflesgunSelected;
            currentGunUI.gradeText.color = selectedGunFontColor;
        }

        /// <summary>
        /// Returns the carousel to the equipped gun without sliding, for example after browsing
        /// other guns.
        /// </summary>
        public void ShowCurrentlySelectedGun() {
            JumpDirectlyToGunNoLerp(currentlySelectedGunIndex);
        }
        //~~~~~~~~~~~~~~~~~~~Tutorial~~~~~~~~~~~~~~~~~~~~~~~~~~
        public void HideAllUIExcpetRifles() {
            // The button's parent must be stored before it is moved under the blocker, or
            // ResetRiflesUI cannot put it back.
            initParent = riflesBTN.transform.parent;
            blockerIMG.gameObject.SetActive (true);
            Debug.Log("Activating blocker excpet rifles~");
            // Parenting the button under blockerIMG keeps it above the blocker. Setting
            // Transform.parent this way keeps its world position, so the fixed anchored position
            // and size are applied afterwards.
            riflesBTN.transform.parent = blockerIMG;
            riflesBTN.GetComponent<Animator> ().enabled = true;
            riflesBTN.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (181.7f, 48.4f);
            riflesBTN.GetComponent<RectTransform> ().sizeDelta = new Vector2 (366, 89.8f);
        }

        public void ResetRiflesUI() {
            // Undoes HideAllUIExcpetRifles: it hides the blocker, clears the button's shockwave
            // effects and restores the saved parent.
            blockerIMG.gameObject.SetActive (false);
            riflesBTN.GetComponent<ShockwaveObjs> ().RemoveShockwaves ();
            riflesBTN.transform.parent = initParent;
        }

        /// <summary>
        /// Shows the blocker used during the tutorial buy step. PurchaseCurrentGun hides it again.
        /// </summary>
        public void HideAllUIExcpetBuy() {
            blockerIMG_Buy.gameObject.SetActive (true);
        }

        /// <summary>
        /// Called only through Invoke by name from PurchaseCurrentGun.
        /// </summary>
        private void Enable_Blocker_Image_Next() {
            blockerIMG_Next.gameObject.SetActive (true);
        }

        /// <summary>
        /// Turns the four requirement flags into part indicators. Damage points to the body while
        /// body level is below 3, then to the muzzle. Stability points to the body first, then to
        /// the grip. Magazine and zoom each map to their own part. Because the body serves both
        /// damage and stability, the stability section clears it only when damage does not need it.
        /// </summary>
        public void CalculateWhichPartToUpgrade() {
            // Body and muzzle start cleared each call. Grip, scope and magazine are each set
            // explicitly in every path below.
            bodyRequired.SetActive (false);
            muzzleRequired.SetActive (false);

            // With damage needed, body level 3 and muzzle level 1, only the muzzle indicator
            // lights. With both parts at 3, neither does.
            if (damageUpgradeRequired) {
                if (currentGunUpgrades.currentBodyLevel < 3) {
                    bodyRequired.SetActive (true);
                    muzzleRequired.SetActive (false);
                } else if (currentGunUpgrades.currentMuzzleLevel < 3) {
                    muzzleRequired.SetActive (true);
                } else {
                    bodyRequired.SetActive (false);
                    muzzleRequired.SetActive (false);
                }
            } else {
                bodyRequired.SetActive (false);
                muzzleRequired.SetActive (false);
            }

            // The magazine indicator lights only while the magazine is needed and its level is
            // below 3.
            if (clipUpgradeRequired) {
                if (currentGunUpgrades.currentClipLevel < 3) {
                    magazineRequired.SetActive (true);
                } else {
                    magazineRequired.SetActive (false);
                }
            } else {
                magazineRequired.SetActive (false);
            }

            // With stability needed and body level 1, the body lights and the grip stays off even
            // if the grip could also be upgraded.
            if (stabilityUpgradeRequired) {
                if (currentGunUpgrades.currentBodyLevel < 3) {
                    bodyRequired.SetActive (true);
                    gripRequired.SetActive (false);
                } else if (currentGunUpgrades.currentGripLevel < 3) {
                    gripRequired.SetActive (true);
                } else {
                    // Body and grip are both maxed. The body indicator is cleared only if the
                    // damage section did not light it.
                    if (!damageUpgradeRequired) {
                        bodyRequired.SetActive (false);
                    }
                    gripRequired.SetActive (false);
                }
            } else {
                // Stability is met, but the body indicator may still belong to a damage
                // requirement, so it is left alone in that case.
                if (!damageUpgradeRequired) {
                    bodyRequired.SetActive (false);
                }
                gripRequired.SetActive (false);
            }

            // The scope indicator lights only while zoom is needed and the scope level is below 3.
            if (zoomUpgradeRequired) {
                if (currentGunUpgrades.currentScopeLevel < 3) {
                    scopeRequired.SetActive (true);
                } else {
                    scopeRequired.SetActive (false);
                }
            } else {
                scopeRequired.SetActive (false);
            }
        }
    }
}
