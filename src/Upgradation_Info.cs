/*
 * Holds a gun's upgrade configuration: a starting value and per-level bonus lists for each stat,
 * plus a price list per part. Update, which ExecuteInEditMode also lets run in the editor,
 * recomputes every max field as the initial value plus all list entries for that stat.
 * Upgradation_Current reads the lists and prices by level and uses maxZoom and maxMag as its
 * top-level preview values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Upgradation_Info : MonoBehaviour
{
    /// <summary>
    /// Upgradation_Current adds index 0 even at level 0, so that entry acts as part of the starting
    /// value. A list's entry count sets how many levels the part has.
    /// </summary>
    [Header("LEAVE FIRST VALUE OF EACH LIST TO 0")]
    [Header("ZOOM INFO")]
    public int initialZoom;
    /// <summary>
    /// Its Count - 1 is the highest scope level, since upgrades are allowed only while the level is
    /// below it.
    /// </summary>
    public List<int> zoomLevels;
    /// <summary>
    /// Overwritten by every Update, so a value typed into a max field does not stay.
    /// </summary>
    public int maxZoom;

    [Header("DAMAGE INFO")]
    public int initialDamage;
    public List<int> damageLevelsMuzzle;
    public List<int> damageLevelsBody;
    public int maxDamage;

    [Header("RANGE INFO")]
    public int initialRange;
    public List<int> rangeLevelsMuzzle;
    public List<int> rangeLevelsBody;
    public int maxRange;

    
    [Header("MAGAZINE INFO")]
    public int initialMag;
    public List<int> magLevels;
    public int maxMag;

    [Header("STABILITY INFO")]
    public float initialStability;
    public List<float> stabilityLevelsGrip;
    public List<float> stabilityLevelsBody;
    public float maxStability;

    [Header("RELOAD TIME INFO")]
    public float initialRT;
    public List<float> reloadTimeGrip;
    public List<float> reloadTimeMag;
    public float maxRT;

    [Header("PRICES")]
    public List<itemPrice> gripUpgradePrices;
    public int expOnGrip;

    public List<itemPrice> muzzleUpgradePrices;
    public int expOnMuzzle;

    public List<itemPrice> scopeUpgradePrices;
    public int expOnScope;


    public List<itemPrice> bodyUpgradePrices;
    public int expOnBody;

    public List<itemPrice> magazineUpgradePrices;
    public int expOnMagazine;


    /// <summary>
    /// A separate type from Upgradation_Current.itemPrice, though the fields match.
    /// </summary>
    [System.Serializable]
    public class itemPrice
    {
        public int amount;
        public Currency.currencyType amountType;
    }

    /// <summary>
    /// Because each max adds every entry, it equals the stat Upgradation_Current computes at the
    /// top level. For example, initialDamage 20 with body [0, 4, 4] and muzzle [0, 3] gives
    /// maxDamage 31, the same as body level 2 plus muzzle level 1.
    /// </summary>
    private void Update()
    {
        //MAX Zoom Value
        int zoomValues = 0;
        foreach(int i in zoomLevels)
        {
            zoomValues += i;
        }
        // Zoom uses one list, so its max is the initial zoom plus every scope bonus.
        maxZoom = initialZoom + zoomValues;

        //MAX Damage Value
        int damageValues = 0;
        foreach (int i in damageLevelsBody)
        {
            damageValues += i;
        }
        foreach (int i in damageLevelsMuzzle)
        {
            damageValues += i;
        }

        // Damage sums two lists because body and muzzle upgrades both add to it.
        maxDamage = initialDamage + damageValues;


        //MAX Range Value
        int rangeValues = 0;
        foreach (int i in rangeLevelsBody)
        {
            rangeValues += i;
        }
        foreach (int i in rangeLevelsMuzzle)
        {
            rangeValues += i;
        }

        maxRange = initialRange + rangeValues;

        //MAX Mag Value
        int magValues = 0;
        foreach (int i in magLevels)
        {
            magValues += i;
        }
        // maxMag is what GetNextMagazineSize returns once the clip level is at the top.
        maxMag = initialMag + magValues;


        //MAX Stability Value
        float stabilityValues = 0.0f;
        foreach (float f in stabilityLevelsBody)
        {
            stabilityValues += f;
        }
        foreach (float f in stabilityLevelsGrip)
        {
            stabilityValues += f;
        }
        maxStability = initialStability + stabilityValues;


        //MAX RT Value
        float rtValues = 0.0f;
        foreach (float f in reloadTimeGrip)
        {
            rtValues += f;
        }
        foreach (float f in reloadTimeMag)
        {
            rtValues += f;
        }
        // Reload time sums the grip and magazine lists, matching how Upgradation_Current builds
        // currentReloadTime.
        maxRT = initialRT + rtValues;

    }
}
