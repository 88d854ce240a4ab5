/*
 * Fills a maintenance-item detail panel for a chosen item name and price. The name is mapped to an
 * index, and that one index picks both the highlighted button in allButtons and the buff data in
 * allAbilities, so the two arrays must share the order used by GetBuffFromName. Up to two positive
 * bonuses from that buff are then written into two stat slots, and a description sentence is built
 * from them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Firebase.Analytics;

public class Maintenance_UI_Manager : MonoBehaviour
{
    public Text maintenanceItemHeadingTxt, currentMaintenanceItemNameTxt, currentItemValidityTxt, stat1NameTxt, stat1IncreamentTxt, stat2NameTxt, stat2IncreamentTxt, itemDescriptionTxt;
    public Image stat1Icon, stat2Icon;
    public Sprite damageIcon, rangeIcon, reloadIcon, stabilityIcon, zoomIcon;
    public BuffUps[] allAbilities;
    /// <summary>
    /// Records whether slot 1 has already been filled during the current ApplyStatToUI call, and is
    /// reset at the start of each call.
    /// </summary>
    bool usedStat1;
    public Button[] allButtons;
    public Text buyButtonText;



    /// <summary>
    /// Call this whenever a maintenance item is selected, because every label, both slots and the
    /// button highlight are rewritten from the buff found for itemName.
    /// </summary>
    public void ApplyStatToUI(string itemName, int itemPrice)
    {
        // An unrecognised name yields -1, and indexing allButtons with -1 throws
        // IndexOutOfRangeException before any text is changed.
        var buffIndex = GetBuffFromName(itemName);
        // Every button is reset to white first, so only the selected item's button stays green.
        foreach (var b in allButtons)
        {
            b.image.color = Color.white;
        }
        allButtons[buffIndex].image.color = Color.green;
        buyButtonText.text = itemPrice.ToString();
        var buffToDisplay = allAbilities[buffIndex];
        // Slot 2 is cleared up front because it is only written when a second positive stat turns
        // up, and the description below treats its empty name as there being only one stat.
        usedStat1 = false;
        stat2NameTxt.text = "";
        stat2IncreamentTxt.text = "";
        stat2Icon.sprite = null;
        currentMaintenanceItemNameTxt.text = itemName;
        maintenanceItemHeadingTxt.text = itemName;
        // The buff's duration is counted in shots, not time.
        currentItemValidityTxt.text = "Valid for " + buffToDisplay.duration + " shots.";
        // The stats are checked in a fixed order (damage, reload, stability, zoom, range), and the
        // first positive one takes slot 1. For example, damage 10 and reload 5 put "DAMAGE 10%" in
        // slot 1 and "RELOAD TIME 5%" in slot 2, giving "INCREASES DAMAGE AND RELOAD TIME".
        if(buffToDisplay.damageIncreament > 0)
        {
            stat1NameTxt.text = "DAMAGE";
            stat1IncreamentTxt.text = buffToDisplay.damageIncreament.ToString() + "%";
            stat1Icon.sprite = damageIcon;
            usedStat1 = true;
        }
        // A reload reduction is shown as a plain positive percentage, formatted like the
        // increases.
        if(buffToDisplay.reloadTimeDecreament > 0)
        {
            if (!usedStat1)
            {
                stat1NameTxt.text = "RELOAD TIME";
                stat1IncreamentTxt.text = buffToDisplay.reloadTimeDecreament.ToString() + "%";
                stat1Icon.sprite = reloadIcon;
                usedStat1 = true;
            }
            else
            {
                stat2NameTxt.text = "RELOAD TIME";
                stat2IncreamentTxt.text = buffToDisplay.reloadTimeDecreament.ToString() + "%";
                stat2Icon.sprite = reloadIcon;
            }
        }
        if (buffToDisplay.stabilityIncreament > 0)
        {
            if (!usedStat1)
            {
                stat1NameTxt.text = "STABILITY";
                stat1IncreamentTxt.text = buffToDisplay.stabilityIncreament.ToString() + "%";
                stat1Icon.sprite = stabilityIcon;
                usedStat1 = true;
            }
            else
            {
                stat2NameTxt.text = "STABILITY";
                stat2IncreamentTxt.text = buffToDisplay.stabilityIncreament.ToString() + "%";
                stat2Icon.sprite = stabilityIcon;
            }
        }
        if (buffToDisplay.maxZoomIncreament > 0)
        {
            if (!usedStat1)
            {
                stat1NameTxt.text = "MAX ZOOM";
                stat1IncreamentTxt.text = buffToDisplay.maxZoomIncreament.ToString() + "%";
                stat1Icon.sprite = zoomIcon;
                usedStat1 = true;
            }
            else
            {
                stat2NameTxt.text = "MAX ZOOM";
                stat2IncreamentTxt.text = buffToDisplay.maxZoomIncreament.ToString() + "%";
                stat2Icon.sprite = zoomIcon;
            }
        }
        if (buffToDisplay.rangeIncreament > 0)
        {
            if (!usedStat1)
            {
                stat1NameTxt.text = "RANGE";
                stat1IncreamentTxt.text = buffToDisplay.rangeIncreament.ToString() + "%";
                stat1Icon.sprite = rangeIcon;
                usedStat1 = true;
            }
            else
            {
                stat2NameTxt.text = "RANGE";
                stat2IncreamentTxt.text = buffToDisplay.rangeIncreament.ToString() + "%";
                stat2Icon.sprite = rangeIcon;
            }
        }
        // A third or later positive stat overwrites slot 2, so only the first and last found are
        // shown.
        itemDescriptionTxt.text = "INCREASES " + stat1NameTxt.text + (stat2NameTxt.text == "" ? "" : " AND " + stat2NameTxt.text);
    }

    #region Helper_Classes

    /// <summary>
    /// Matches the exact, case-sensitive item name against eleven fixed names and returns its
    /// index, from 0 to 10.
    /// </summary>
    int GetBuffFromName(string name)
    {
        int id = -1;
        switch (name)
        {
            case "Ballistic Oil":
                id = 0;
                break;
            case "Lube No. 9":
                id = 1;
                break;
            case "Firearm Pro":
                id = 2;
                break;
            case "OyleWell":
                id = 3;
                break;
            case "ACL Green":
                id = 4;
                break;
            case "Sol No. 8":
                id = 5;
                break;
            case "ACL Clean-Up":
                id = 6;
                break;
            case "BrushWell":
                id = 7;
                break;
            case "Buff No. 7":
                id = 8;
                break;
            case "Shiney":
                id = 9;
                break;
            case "ACL BrushIt":
                id = 10;
                break;
        }
        // If no case matched, id is still -1.
        return id;
    }

    #endregion
}
