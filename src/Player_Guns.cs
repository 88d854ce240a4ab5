/*
 * Picks the gun to use when the scene loads and shows only that gun, then links purchased buff
 * items stored in PlayerPrefs to that gun and to Player_UI. Each PlayerPrefs int packs
 * availability in its unit digit and a remaining duration count in the higher digits, so 31 means
 * available with 3 left. Half a second after Start the stored values are read and each available
 * buff is added to the current gun's purchased list. ApplyMaintenance activates one buff by name,
 * and ReduceActiveBuff takes one off the active buff's count per call and writes the new count
 * back. allAbilities and correspondingPFNames are parallel arrays matched by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Guns : MonoBehaviour
{
    public Gun_Script[] allGuns;

    /// <summary>
    /// The inspector value is the fallback when Info_Prompter has no instance, and it must be a
    /// valid index into allGuns.
    /// </summary>
    public int currentGunIndex;
    public Gun_Script currentGun;
    public Transform[] bulletCamInitPoints;
    public BuffUps[] allAbilities;
    [Tooltip("The Playerprefs for storing the buffUps , \nNOTE : UNIT DIGIT REPRESENTS AVAILABILITY , i.e. 0 or 1\nNOTE: THE DIGITS EXCEPT UNIT PLACE REPRESENTS DURATION")]
    public string[] correspondingPFNames;

    Player_UI thePUI;
    static Dictionary<string, int> bt;

    private void Awake()
    {
        Debug.Log("Getting current gun!");
        if (Info_Prompter.Instance != null)
        {
            currentGunIndex = Info_Prompter.Instance.currentlySelectedWeapon;
        }
       
        // Every gun is hidden and then only the selected one is shown, so exactly one gun object
        // is active after Awake.
        currentGun = allGuns[currentGunIndex];

        foreach (Gun_Script g in allGuns)
        {
            g.gameObject.SetActive(false);
        }

        allGuns[currentGunIndex].gameObject.SetActive(true);
    }

    void Start()
    {
        thePUI = GetComponent<Player_UI>();
        
        // WaitForSecondsRealtime ignores Time.timeScale, so the check still runs half a second
        // later even if the game is paused by then.
        StartCoroutine(CheckAbilitiesAfter(0.5f));
    }

   
    public Transform RandomInitPoint()
    {
        // The int overload of Random.Range excludes its upper bound, so r is a valid index
        // whenever the array is non-empty.
        int r = Random.Range(0, bulletCamInitPoints.Length);
        return bulletCamInitPoints[r];
    }

    IEnumerator CheckAbilitiesAfter(float f)
    {
        yield return new WaitForSecondsRealtime(f);
        CheckForAbilities();
    }

    public void CheckForAbilities()
    {       
        bool atleastOneAvailable = false;
        for (int i = 0; i < allAbilities.Length; i++)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, which counts as unavailable.
            int t = PlayerPrefs.GetInt(correspondingPFNames[i]);
            // Example: a stored 51 gives a = 1 (available) and d = 5, while a stored 50 or 0 is
            // skipped.
            int a= t %10;
            if (a == 1) 
            {
                atleastOneAvailable = true;
                int d = t / 10;
                UpgradePurchasedMaintenanceList(allAbilities[i].name, d);
                thePUI.ShowAllPurchasedMaintenanceItems(allAbilities[i].name, d);
            }
        }
        // Player_UI gets its empty-state call only when no buff passed the availability test.
        if (!atleastOneAvailable)
        {
            thePUI.ShowUIOnNoMaintenanceAvailable();
        }
    }

    void UpgradePurchasedMaintenanceList(string abilityName, int duration)
    {
        BuffUps ability = null;
        // There is no break, so if names repeat, the last match in allAbilities wins.
        foreach(BuffUps b in allAbilities)
        {
            if(b.name == abilityName)
            {
                ability = b;
            }
        }
        if(ability == null)
        {
            Debug.LogError("Buff Up name passed wrongly !");
        }
        else
        {
            currentGun.Add_Buff_With_SpecificDuration_To_PurchasedBuffs(ability, duration);
        }
       
    }  

    public void ApplyMaintenance(string abilityName)
    {
        BuffUps ability = null;
        foreach (BuffUps b in allAbilities)
        {
            if (b.name == abilityName)
            {
                ability = b;
            }
        }
        if (ability == null)
        {
            Debug.LogError("Buff Up name passed wrongly !");
        }
        else
        {
            // The log and the UI use the asset's own duration field, not the count stored in
            // PlayerPrefs.
            Debug.Log("Selecting Buff : " + abilityName + " with duration " + ability.duration);
            currentGun.ApplyBuff(ability);
            thePUI.ShowMaintenanceItemInGame(abilityName, ability.duration);
            thePUI.SelectMaintenaceItem(abilityName);
        }
      
    }

    public void ReduceActiveBuff()
    {
        // A boost that ran out leaves no active one.
        if (currentGun.activeBuffUp != null && !string.IsNullOrEmpty(currentGun.activeBuffUp.name))
        {
            BuffUps activeB = currentGun.activeBuffUp;
            // The stored value becomes one less than the active duration, with availability kept:
            // duration 3 stores 21 (2 left, available), and duration 1 stores 0, which clears
            // availability.
            int i = activeB.duration-1;
            if(i == 0)
            {
                PlayerPrefs.SetInt(GetPlayerPrefForActiveBuff(activeB), 0);
            }
            else
            {
                i *= 10;
                i++;
                PlayerPrefs.SetInt(GetPlayerPrefForActiveBuff(activeB), i);
            }
            
            // The gun's own buff state is updated after the PlayerPrefs write. If no active buff
            // remains, the in-game item is removed; otherwise it is redrawn with the new duration.
            currentGun.AffectActiveBuffsOnTakingShot();
            if(currentGun.activeBuffUp != null)
            {
                thePUI.ShowMaintenanceItemInGame(currentGun.activeBuffUp.name, currentGun.activeBuffUp.duration);
            }
            else
            {
                thePUI.RemoveMaintenanceItemInGame();
            }

        }
    }

    /// <summary>
    /// Maps the buff name to its slot in correspondingPFNames through a fixed list of eleven names,
    /// so that array must hold the matching key at each index from 0 to 10.
    /// </summary>
    public string GetPlayerPrefForActiveBuff(BuffUps bu)
    {
        int index = -1;
        switch (bu.name)
        {
            case "Ballistic Oil":
                index = 0;
                break;
            case "Lube No. 9":
                index = 1;
                break;
            case "Firearm Pro":
                index = 2;
                break;
            case "OyleWell":
                index = 3;
                break;
            case "ACL Green":
                index = 4;
                break;
            case "Sol No. 8":
                index = 5;
                break;
            case "ACL Clean-Up":
                index = 6;
                break;
            case "BrushWell":
                index = 7;
                break;
            case "Buff No. 7":
                index = 8;
                break;
            case "Shiney":
                index = 9;
                break;
            case "ACL BrushIt":
                index = 10;
                break;

        }

        return correspondingPFNames[index];
    }


   
}
