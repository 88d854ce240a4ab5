/*
 * Works out a gun's current stats from five saved part levels and previews what the next upgrade
 * of each part would give. CalculateCurrentData reads the levels from PlayerPrefs and builds each
 * stat from the sibling Upgradation_Info. It adds that component's per-level bonus lists, from
 * index 0 up to each level, onto the initial values. It then shows the scope object for the scope
 * level and, when enabled, copies that level's prices. Upgrade methods raise one level, save it
 * and rerun the calculation, while the GetNext methods read the stored results and theUI, so all
 * of them rely on Awake having run first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Upgradation_Info))]
public class Upgradation_Current : MonoBehaviour
{
    /// <summary>
    /// Each ...PP string is a PlayerPrefs key; a key that was never saved reads as level 0.
    /// </summary>
    [Tooltip("Name of playerPref used to store grip level")]
    public string gripLevelPP;
    [Tooltip("Name of playerPref used to store scope level")]
    public string scopeLevelPP;
    [Tooltip("Name of playerPref used to store body level")]
    public string bodyLevelPP;
    [Tooltip("Name of playerPref used to store muzzle level")]
    public string muzzleLevelPP;
    [Tooltip("Name of playerPref used to store clip level")]
    public string clipLevelPP;

    /// <summary>
    /// Levels index the Upgradation_Info lists and the scopes array directly, so each must stay
    /// below the length of every list it indexes.
    /// </summary>
    public int currentGripLevel;
    public int currentScopeLevel;
    public int currentBodyLevel;
    public int currentMuzzleLevel;
    public int currentClipLevel;

    /// <summary>
    /// Set at the start of CalculateCurrentData from the required Upgradation_Info on the same
    /// GameObject, and null before that.
    /// </summary>
    Upgradation_Info theUI;
    //zoom
    public int currentZoom;
    //damage
    public int currentDamage;
    //range
    public int currentRange;
    //mag
    public int currentMagazineSize;
    //stability
    public float currentStability;
    //Reload time
    public float currentReloadTime;

    /// <summary>
    /// Filled only as a side effect of GetNextDamageFromBody and GetNextDamageFromMuzzle, so they
    /// hold whatever those calls last returned.
    /// </summary>
    public int nextDamageBody;
    public int nextDamageMuzzle;
    /// <summary>
    /// One object per scope level; CalculateCurrentData leaves only the one at currentScopeLevel
    /// active.
    /// </summary>
    public GameObject[] scopes;


    /// <summary>
    /// Price entries copied from Upgradation_Info at each part's current level, only when
    /// calculatePricesForUpdates is on.
    /// </summary>
    public itemPrice currentBodyPrice;
    public itemPrice currentMuzzlePrice;
    public itemPrice currentScopePrice;
    public itemPrice currentGripPrice;
    public itemPrice currentMagPrice;

    [Tooltip("Keep it off in gameplay scripts")]
    public bool calculatePricesForUpdates;

    private void Awake()
    {
        CalculateCurrentData();
    }

    public void CalculateCurrentData()
    {
        theUI = GetComponent<Upgradation_Info>();
        currentGripLevel = PlayerPrefs.GetInt(gripLevelPP);
        currentBodyLevel = PlayerPrefs.GetInt(bodyLevelPP);
        currentMuzzleLevel = PlayerPrefs.GetInt(muzzleLevelPP);
        currentScopeLevel = PlayerPrefs.GetInt(scopeLevelPP);
        currentClipLevel = PlayerPrefs.GetInt(clipLevelPP);

        // Level 3 on all five parts sets this flag; nothing in this class clears it, ResetUpgrades
        // included.
        if(currentGripLevel == 3 && currentBodyLevel == 3 && currentMuzzleLevel == 3 && currentScopeLevel == 3 && currentClipLevel == 3)
        {
            PlayerPrefs.SetInt("PF_MaxUpgradedOnce", 1);
        }
        //ZOOM
        float theZoom = theUI.initialZoom;

        // Sums index 0 through the level inclusive, so level 0 already adds zoomLevels[0]; e.g.
        // initialZoom 10, zoomLevels [0, 5, 5, 10] and scope level 2 give 10 + 0 + 5 + 5 = 20.
        for (int i = 0; i <= currentScopeLevel; i++)
        {
            theZoom += theUI.zoomLevels[i];
        }
        currentZoom = (int)theZoom;

        //damage
        float theDamage = theUI.initialDamage;
        // Body and muzzle bonuses both add onto the same initial damage, so upgrading either part
        // raises it.
        for (int i = 0; i <= currentBodyLevel; i++)
        {
            theDamage += theUI.damageLevelsBody[i];
        }

        for (int i = 0; i <= currentMuzzleLevel; i++)
        {
            theDamage += theUI.damageLevelsMuzzle[i];
        }

        currentDamage = (int)theDamage;

       
       //range
       float theRange = theUI.initialRange;
        // Range follows the same two-part pattern as damage, using the body and muzzle range
        // lists.
        for (int i = 0; i <= currentBodyLevel; i++)
        {
            theRange += theUI.rangeLevelsBody[i];
        }

        for (int i = 0; i <= currentMuzzleLevel; i++)
        {
            theRange += theUI.rangeLevelsMuzzle[i];
        }

        currentRange = (int)theRange;

        //mag Size


        float theMag = theUI.initialMag;
        for (int i = 0; i <= currentClipLevel; i++)
        {
            theMag += theUI.magLevels[i];
        }

        currentMagazineSize = (int)theMag;



        //stability
        float theStability = theUI.initialStability;
        // Stability adds body and grip bonuses and, like reload time below, stays a float with no
        // rounding.
        for (int i = 0; i <= currentBodyLevel; i++)
        {
            theStability += theUI.stabilityLevelsBody[i];
        }

        for (int i = 0; i <= currentGripLevel; i++)
        {
            theStability += theUI.stabilityLevelsGrip[i];
        }
        currentStability = theStability;

        //reload time

        float rtStability = theUI.initialRT;
       
        // Reload time combines the grip and magazine lists, so the grip and clip levels must also
        // fit reloadTimeGrip and reloadTimeMag.
        for (int i = 0; i <= currentGripLevel; i++)
        {
            rtStability += theUI.reloadTimeGrip[i];
        }
        for (int i = 0; i <= currentClipLevel; i++)
        {
            rtStability += theUI.reloadTimeMag[i];
        }
        currentReloadTime = rtStability;


        // Every scope is hidden before the current one is shown, so exactly one stays active;
        // scopes needs at least currentScopeLevel + 1 entries or the index throws.
        foreach (GameObject go in scopes)
        {
            go.SetActive(false);
        }

        scopes[currentScopeLevel].SetActive(true);
        // The price lists are indexed by the current level, so they need an entry for every
        // reachable level. Fields are copied one by one because Upgradation_Info.itemPrice and
        // this class's itemPrice are separate types.
        if (calculatePricesForUpdates)
        {
            currentBodyPrice.amount = theUI.bodyUpgradePrices[currentBodyLevel].amount;            
            currentBodyPrice.amountType = theUI.bodyUpgradePrices[currentBodyLevel].amountType;

            currentMuzzlePrice.amount = theUI.muzzleUpgradePrices[currentMuzzleLevel].amount;
            currentMuzzlePrice.amountType = theUI.muzzleUpgradePrices[currentMuzzleLevel].amountType;

            currentGripPrice.amount = theUI.gripUpgradePrices[currentGripLevel].amount;
            currentGripPrice.amountType = theUI.gripUpgradePrices[currentGripLevel].amountType;

            currentScopePrice.amount = theUI.scopeUpgradePrices[currentScopeLevel].amount;
            currentScopePrice.amountType = theUI.scopeUpgradePrices[currentScopeLevel].amountType;

            currentMagPrice.amount = theUI.magazineUpgradePrices[currentClipLevel].amount;
            currentMagPrice.amountType = theUI.magazineUpgradePrices[currentClipLevel].amountType;




        }
    }

    #region GET NEXT VALUES
    /// <summary>
    /// Below the top scope level, it adds the next entry to the current zoom. At the top, it
    /// returns maxZoom from Upgradation_Info.Update. With the list above, level 2 gives 20 + 10 =
    /// 30, and level 3 gives maxZoom, also 30.
    /// </summary>
    public int GetNextZoom()
    {
        int returnValue = currentZoom;
        if (currentScopeLevel < theUI.zoomLevels.Count-1)
        {
            returnValue += theUI.zoomLevels[currentScopeLevel + 1];
        }
        else
        {
            returnValue = theUI.maxZoom;
        }
        return returnValue;
    }

    /// <summary>
    /// Unlike zoom and magazine, the damage, range, stability and reload getters return the current
    /// value unchanged at the top level instead of a max value.
    /// </summary>
    public int GetNextDamageFromBody()
    {
        int returnValue = currentDamage;
        if (currentBodyLevel < theUI.damageLevelsBody.Count - 1)
        {
            returnValue += theUI.damageLevelsBody[currentBodyLevel + 1];
        }
        nextDamageBody = returnValue;
        return returnValue;
    }

    public int GetNextDamageFromMuzzle()
    {
        int returnValue = currentDamage;
        if (currentMuzzleLevel < theUI.damageLevelsMuzzle.Count - 1)
        {
            returnValue += theUI.damageLevelsMuzzle[currentMuzzleLevel + 1];
        }
        nextDamageMuzzle = returnValue;
        return returnValue;
    }

    /// <summary>
    /// Each range preview adds only its own part's next bonus and leaves the other part's level as
    /// it is.
    /// </summary>
    public int GetNextRangeFromMuzzle()
    {
        int returnValue = currentRange;
        if (currentMuzzleLevel < theUI.rangeLevelsMuzzle.Count - 1)
        {
            returnValue += theUI.rangeLevelsMuzzle[currentMuzzleLevel + 1];
        }
        return returnValue;
    }

    public int GetNextRangeFromBody()
    {
        int returnValue = currentRange;
        if (currentBodyLevel < theUI.rangeLevelsBody.Count - 1)
        {
            returnValue += theUI.rangeLevelsBody[currentBodyLevel + 1];
        }
        return returnValue;
    }

    /// <summary>
    /// At the top clip level this returns maxMag rather than the current size.
    /// </summary>
    public int GetNextMagazineSize()
    {
        int returnValue = currentMagazineSize;
        if (currentClipLevel < theUI.magLevels.Count - 1)
        {
            returnValue += theUI.magLevels[currentClipLevel + 1];
        }
        else
        {
            returnValue = theUI.maxMag;
        }
        return returnValue;
    }    

    public float GetNextStabilityFromGrip()
    {
        float returnValue = currentStability;
        if (currentGripLevel < theUI.stabilityLevelsGrip.Count - 1)
        {
            returnValue += theUI.stabilityLevelsGrip[currentGripLevel + 1];
        }
        return returnValue;
    }
    public float GetNextStabilityFromBody()
    {
        float returnValue = currentStability;
        if (currentBodyLevel < theUI.stabilityLevelsBody.Count - 1)
        {
            returnValue += theUI.stabilityLevelsBody[currentBodyLevel + 1];
        }
        return returnValue;
    }


    public float GetNextReloadTimeFromGrip()
    {
        float returnValue = currentReloadTime;
        if (currentGripLevel < theUI.reloadTimeGrip.Count - 1)
        {
            returnValue += theUI.reloadTimeGrip[currentGripLevel + 1];
        }
        return returnValue;
    }

    public float GetNextReloadTimeFromMag()
    {
        float returnValue = currentReloadTime;
        if (currentClipLevel < theUI.reloadTimeMag.Count - 1)
        {
            returnValue += theUI.reloadTimeMag[currentClipLevel + 1];
        }
        return returnValue;
    }
    #endregion

    #region UPGRADE FUNCTIONS

    /// <summary>
    /// Each upgrade guards on one list's length, but CalculateCurrentData indexes other lists by
    /// the same level. Here, reloadTimeGrip and gripUpgradePrices need at least as many entries as
    /// stabilityLevelsGrip.
    /// </summary>
    public void UpdaradeGrip()
    {
        if (currentGripLevel < theUI.stabilityLevelsGrip.Count - 1)
        {
            // Marks that some upgrade has happened; ResetUpgrades does not clear it.
            PlayerPrefs.SetInt("PF_UpgradeOnce", 1);
            currentGripLevel++;
            PlayerPrefs.SetInt(gripLevelPP, currentGripLevel);
            // Recomputes every stat, the active scope and the prices, not only this part's values.
            CalculateCurrentData();
        }
    }

    public void UpgradeMuzzle()
    {
        // The muzzle level also indexes rangeLevelsMuzzle and muzzleUpgradePrices, so these need
        // as many entries as damageLevelsMuzzle.
        if (currentMuzzleLevel < theUI.damageLevelsMuzzle.Count - 1)
        {
            PlayerPrefs.SetInt("PF_UpgradeOnce", 1);
            currentMuzzleLevel++;
            PlayerPrefs.SetInt(muzzleLevelPP, currentMuzzleLevel);
            CalculateCurrentData();
        }
    }

    public void UpgradeScope()
    {
        // The scopes array and scopeUpgradePrices must be as long as zoomLevels for the raised
        // level to stay in range.
        if (currentScopeLevel < theUI.zoomLevels.Count-1)
        {
            PlayerPrefs.SetInt("PF_UpgradeOnce", 1);
            currentScopeLevel++;
            PlayerPrefs.SetInt(scopeLevelPP, currentScopeLevel);
            CalculateCurrentData();
        }
    }

    public void UpgradeBody()
    {
        // The body level also indexes rangeLevelsBody, stabilityLevelsBody and bodyUpgradePrices,
        // so these need as many entries as damageLevelsBody.
        if (currentBodyLevel < theUI.damageLevelsBody.Count - 1)
        {
            PlayerPrefs.SetInt("PF_UpgradeOnce", 1);
            currentBodyLevel++;
            PlayerPrefs.SetInt(bodyLevelPP, currentBodyLevel);
            CalculateCurrentData();
        }
    }

    public void UpgradeMag()
    {
        // The clip level also indexes reloadTimeMag and magazineUpgradePrices.
        if (currentClipLevel < theUI.magLevels.Count - 1)
        {
            PlayerPrefs.SetInt("PF_UpgradeOnce", 1);
            
            currentClipLevel++;
            PlayerPrefs.SetInt(clipLevelPP, currentClipLevel);
            CalculateCurrentData();
        }
    }

    #endregion



    /// <summary>
    /// Zeroes all five levels and their saved keys, then recomputes; level 0 still adds each list's
    /// first entry.
    /// </summary>
    public void ResetUpgrades()
    {
        Debug.Log("Resetted Upgrades for current gun !");

        currentGripLevel = 0;
        PlayerPrefs.SetInt(gripLevelPP, 0);
        currentMuzzleLevel = 0;
        PlayerPrefs.SetInt(muzzleLevelPP, 0);
        currentScopeLevel = 0;
        PlayerPrefs.SetInt(scopeLevelPP, 0);
        currentBodyLevel = 0;
        PlayerPrefs.SetInt(bodyLevelPP, 0);
        currentClipLevel = 0;
        PlayerPrefs.SetInt(clipLevelPP, 0);

        CalculateCurrentData();
    }

    /// <summary>
    /// Serializable so Unity can store and show it in the inspector.
    /// </summary>
    [System.Serializable]
    public class itemPrice
    {
        public int amount;
        public Currency.currencyType amountType;
    }
}
