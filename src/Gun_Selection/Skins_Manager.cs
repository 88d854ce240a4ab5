/*
 * Lets the player preview, equip and buy three skins for the rifle picked in Gun_Change. It swaps
 * the rifle material's main texture and keeps choices and unlocks in PlayerPrefs. OnEnable must
 * run first: it selects the rifle entry, labels the three buttons, restores the saved skin and
 * reads the lock state of skins 1 and 2. ChooseSkin previews a skin and records it in
 * lastViewedSkin, which EquipSkin and BuySkin then act on; buying spends gold through
 * Player_Wallet. GoBack puts the equipped texture back after a preview.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gun_Selection
{
    public class Skins_Manager : MonoBehaviour
    {
        /// <summary>
        /// One skin of a rifle: display name, texture, the PlayerPrefs key holding its unlock flag
        /// (1 means bought) and its gold price.
        /// </summary>
        [System.Serializable]
        public class skinInfo
        {
            public string name;
            public Texture skinTexture;
            public string skin_SaveName;
            public int skinCost;
            /// <summary>
            /// Starts true, so skin 0 counts as owned; OnEnable overwrites this for skins 1 and 2
            /// from their save keys.
            /// </summary>
            public bool isSkinUnlocked = true;
        }

        /// <summary>
        /// Skin set for one rifle; the code reads theSkins at 0, 1 and 2, so every entry needs at
        /// least three skins.
        /// </summary>
        [System.Serializable]
        public class rifleSkins {
            public string rifleName;
            public skinInfo[] theSkins;
            /// <summary>
            /// The texture swap goes onto this Material object, so every renderer using it shows
            /// the change.
            /// </summary>
            public Material rifleMaterial;
            /// <summary>
            /// PlayerPrefs key that stores lastSkin, the index of the equipped skin (0 to 2).
            /// </summary>
            public string last_Skin_PF;
            public int lastSkin;
        }

        /// <summary>
        /// Indexed by the currentGunIndex copied from Gun_Change in OnEnable, so it needs an entry
        /// for every index that can hold.
        /// </summary>
        public rifleSkins[] allSkins;

        public Gun_Change theGC;
        public int currentGunIndex;

        [Header("UI ELEMENTS!")]
        public Button defaultSkinBTN;
        public Button firstSkinBTN;
        public Button secondSkinBTN;
        public Image firstBTNLock;
        public Image secondBTNLock;

        public GameObject buyBTN;
        public Text buyBTNAmt;
        bool isFirstSkinUnlocked;
        bool isSecondSkinUnlocked;

        /// <summary>
        /// Skin most recently clicked in ChooseSkin; EquipSkin and BuySkin act on this index, not
        /// on the equipped one.
        /// </summary>
        public int lastViewedSkin = 0;
        rifleSkins selectedRifle;

        void OnEnable() {
            Debug.Log("Press S + K to Reset all skins!");


            currentGunIndex = theGC.currentGunIndex;

            // rifleSkins is a class, so selectedRifle refers to the array entry itself and the
            // changes to lastSkin and unlock flags below land there.
            selectedRifle = allSkins[currentGunIndex];

            defaultSkinBTN.transform.GetChild(0).GetComponent<Text>().text = selectedRifle.theSkins[0].name;
            firstSkinBTN.transform.GetChild(0).GetComponent<Text>().text = selectedRifle.theSkins[1].name;
            secondSkinBTN.transform.GetChild(0).GetComponent<Text>().text = selectedRifle.theSkins[2].name;

            // A missing key reads as 0, so a rifle with no saved choice starts on the default
            // skin.
            selectedRifle.lastSkin = PlayerPrefs.GetInt(selectedRifle.last_Skin_PF);
            selectedRifle.rifleMaterial.mainTexture = selectedRifle.theSkins[selectedRifle.lastSkin].skinTexture;
            
            // The equipped skin's button turns green and the others white; ChooseSkin and BuySkin
            // repeat the same pattern.
            if (selectedRifle.lastSkin == 0)
            {
                defaultSkinBTN.image.color = Color.green;
                firstSkinBTN.image.color = Color.white;
                secondSkinBTN.image.color = Color.white;
            }
            else if (selectedRifle.lastSkin == 1)
            {
                defaultSkinBTN.image.color = Color.white;
                firstSkinBTN.image.color = Color.green;
                secondSkinBTN.image.color = Color.white;
            }
            else if (selectedRifle.lastSkin == 2)
            {
                defaultSkinBTN.image.color = Color.white;
                firstSkinBTN.image.color = Color.white;
                secondSkinBTN.image.color = Color.green;
            }

            // Skins 1 and 2 are locked unless their save key holds exactly 1; a locked skin shows
            // its lock icon.
            if (PlayerPrefs.GetInt(selectedRifle.theSkins[1].skin_SaveName) == 1)
            {
                selectedRifle.theSkins[1].isSkinUnlocked = true;
                isFirstSkinUnlocked = true;

                firstBTNLock.gameObject.SetActive(false);
            }
            else {
                selectedRifle.theSkins[1].isSkinUnlocked = false;
                isFirstSkinUnlocked = false;

                firstBTNLock.gameObject.SetActive(true);
            }

            if (PlayerPrefs.GetInt(selectedRifle.theSkins[2].skin_SaveName) == 1)
            {
                selectedRifle.theSkins[2].isSkinUnlocked = true;
                isSecondSkinUnlocked = true;

                secondBTNLock.gameObject.SetActive(false);
            }
            else {
                selectedRifle.theSkins[2].isSkinUnlocked = false;
                isSecondSkinUnlocked = false;

                secondBTNLock.gameObject.SetActive(true);
            }
            
        }

		// Update is called once per frame
		void Update () {
            // S must be held down while K is pressed in the same frame.
            if (Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.K)) {
                ResetSkins();
            }	
		}

        /// <summary>
        /// Called with 0, 1 or 2. The texture is applied even for a locked skin, so the player sees
        /// a preview. An unlocked skin is also equipped and saved at once, while a locked one shows
        /// the buy button with its cost instead.
        /// </summary>
        public void ChooseSkin(int i) {
            theGC.forwardTap.Play();

            selectedRifle.rifleMaterial.mainTexture = selectedRifle.theSkins[i].skinTexture;
            lastViewedSkin = i;
            

            if (i == 0)
            {
                defaultSkinBTN.image.color = Color.green;
                firstSkinBTN.image.color = Color.white;
                secondSkinBTN.image.color = Color.white;
            }
            else if (i == 1) {
                defaultSkinBTN.image.color = Color.white;
                firstSkinBTN.image.color = Color.green;
                secondSkinBTN.image.color = Color.white;
            }
            else if (i == 2)
            {
                defaultSkinBTN.image.color = Color.white;
                firstSkinBTN.image.color = Color.white;
                secondSkinBTN.image.color = Color.green;
            }

            // Skin 0 has no lock check, so selecting it always equips it and hides the buy button.
            if (i == 0) {
                buyBTN.SetActive(false);
                selectedRifle.lastSkin = 0;
                PlayerPrefs.SetInt(selectedRifle.last_Skin_PF, selectedRifle.lastSkin);
            }
            if (i == 1)
            {
                if (selectedRifle.theSkins[1].isSkinUnlocked)
                {
                    buyBTN.SetActive(false);
                    selectedRifle.lastSkin = 1;
                    PlayerPrefs.SetInt(selectedRifle.last_Skin_PF, selectedRifle.lastSkin);
                }
                else {
                    buyBTN.SetActive(true);
                    buyBTNAmt.text = selectedRifle.theSkins[1].skinCost.ToString();
                }
            }
            else if (i == 2)
            {
                if (selectedRifle.theSkins[2].isSkinUnlocked)
                {
                    buyBTN.SetActive(false);
                    selectedRifle.lastSkin = 2;
                    PlayerPrefs.SetInt(selectedRifle.last_Skin_PF, selectedRifle.lastSkin);
                }
                else {
                    buyBTN.SetActive(true);
                    buyBTNAmt.text = selectedRifle.theSkins[2].skinCost.ToString();
                }
            }
        }

        /// <summary>
        /// Equips the last viewed skin if it is owned; a locked one leaves the equipped skin and
        /// the saved index unchanged. Button colours and the buy button are not touched.
        /// </summary>
        public void EquipSkin() {
            if (selectedRifle.theSkins[lastViewedSkin].isSkinUnlocked)
            {
                selectedRifle.rifleMaterial.mainTexture = selectedRifle.theSkins[lastViewedSkin].skinTexture;
                selectedRifle.lastSkin = lastViewedSkin;
                PlayerPrefs.SetInt(selectedRifle.last_Skin_PF, lastViewedSkin);
            }
        }

        /// <summary>
        /// Buys the last viewed skin if it is still locked. Example: with 500 gold and a cost of
        /// 300, gold drops to 200 and the skin is unlocked, saved as owned and equipped. With 200
        /// gold only a log line is written. An owned skin gets nothing beyond the tap sound.
        /// </summary>
        public void BuySkin()
        {
            theGC.forwardTap.Play();

            if (!selectedRifle.theSkins[lastViewedSkin].isSkinUnlocked) {
                if (Player_Wallet._instance.gold >= selectedRifle.theSkins[lastViewedSkin].skinCost)
                {
                    // ModifyGold takes a signed amount, so the cost is negated; the wallet saves
                    // the new total itself.
                    Player_Wallet._instance.ModifyGold(-selectedRifle.theSkins[lastViewedSkin].skinCost);
                    selectedRifle.theSkins[lastViewedSkin].isSkinUnlocked = true;
                    PlayerPrefs.SetInt(selectedRifle.theSkins[lastViewedSkin].skin_SaveName, 1);

                    selectedRifle.lastSkin = lastViewedSkin;
                    PlayerPrefs.SetInt(selectedRifle.last_Skin_PF, lastViewedSkin);

                    Debug.Log("You purchased the skin : " + selectedRifle.theSkins[lastViewedSkin].name);

                    buyBTN.SetActive(false);

                    // Written as 1 after each successful purchase; this class never reads it.
                    PlayerPrefs.SetInt("PF_CustomizeGun", 1);


                    if (lastViewedSkin == 1) {
                        firstBTNLock.gameObject.SetActive(false);
                    }
                    else if (lastViewedSkin == 2) {
                        secondBTNLock.gameObject.SetActive(false);
                    }

                    if (lastViewedSkin == 0)
                    {
                        defaultSkinBTN.image.color = Color.green;
                        firstSkinBTN.image.color = Color.white;
                        secondSkinBTN.image.color = Color.white;
                    }
                    else if (lastViewedSkin == 1)
                    {
                        defaultSkinBTN.image.color = Color.white;
                        firstSkinBTN.image.color = Color.green;
                        secondSkinBTN.image.color = Color.white;
                    }
                    else if (lastViewedSkin == 2)
                    {
                        defaultSkinBTN.image.color = Color.white;
                        firstSkinBTN.image.color = Color.white;
                        secondSkinBTN.image.color = Color.green;
                    }
                }
                else {
                    Debug.Log("Not Enough Gold !");
                }
            }
        }

        /// <summary>
        /// Restores the texture of the saved skin, undoing any preview that ChooseSkin left on a
        /// locked skin.
        /// </summary>
        public void GoBack() {
            selectedRifle.rifleMaterial.mainTexture = selectedRifle.theSkins[selectedRifle.lastSkin].skinTexture;
        }

        /// <summary>
        /// For every rifle, returns to skin 0 and writes 0 to the save keys of skins 1 and 2, which
        /// OnEnable reads back as locked.
        /// </summary>
        void ResetSkins() {
            Debug.Log("All skins resetted and locked!");

            foreach (rifleSkins oneR in allSkins)
            {
                oneR.rifleMaterial.mainTexture = oneR.theSkins[0].skinTexture;
                oneR.lastSkin = 0;
                PlayerPrefs.SetInt(oneR.last_Skin_PF, 0);

                // The buttons and lock icons belong to the selected rifle's screen, so setting
                // them on each pass gives the same end state.
                defaultSkinBTN.image.color = Color.green;
                firstSkinBTN.image.color = Color.white;
                secondSkinBTN.image.color = Color.white;

                PlayerPrefs.SetInt(oneR.theSkins[1].skin_SaveName, 0);
                PlayerPrefs.SetInt(oneR.theSkins[2].skin_SaveName, 0);

                firstBTNLock.gameObject.SetActive(true);
                secondBTNLock.gameObject.SetActive(true);
            }
        }
    }
}
