/*
 * Shows one value from Resource_Manager in a Text, wrapped in header and footer text. Each frame
 * it copies all six values into a dictionary and looks up ResourceName. ResourceName must be
 * Energy, Diamonds, Gold, Cash, Exp or Level with that exact casing, or the lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Show_Resources_Value : MonoBehaviour {

    Text thisT;

    Dictionary<string, int> dict = new Dictionary<string, int>();

    public string ResourceName;
    public string header;
    public string footer;

    Resource_Manager theRM;

    [Tooltip("If enabled , we will put a zero before single digit values")]
    public bool showZero;

    // Use this for initialization
    void Start () {

        // Taken in Start, after Resource_Manager's Awake has set it, for objects present at load.
        theRM = Resource_Manager._instance;
        thisT = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // The first frame adds each key; later frames overwrite it.
        if (!dict.ContainsKey("Energy"))
        {
            dict.Add("Energy", theRM.energy);
        }
        else {
            dict["Energy"] = theRM.energy;
        }
        if (!dict.ContainsKey("Diamonds"))
        {
            dict.Add("Diamonds", theRM.diamonds);
        }
        else
        {
            dict["Diamonds"] = theRM.diamonds;
        }
        if (!dict.ContainsKey("Gold"))
        {
            dict.Add("Gold", theRM.gold);
        }
        else
        {
            dict["Gold"] = theRM.gold;
        }
        if (!dict.ContainsKey("Cash"))
        {
            dict.Add("Cash", theRM.cash);
        }
        else
        {
            dict["Cash"] = theRM.cash;
        }
        if (!dict.ContainsKey("Exp"))
        {
            dict.Add("Exp", theRM.exp);
        }
        else
        {
            dict["Exp"] = theRM.exp;
        }
        if (!dict.ContainsKey("Level"))
        {
            dict.Add("Level", theRM.level);
        }
        else
        {
            dict["Level"] = theRM.level;
        }

        // With showZero, 7 becomes "07"; values of 10 and above are shown as they are.
        if (showZero)
        {
            if (dict[ResourceName] < 10)
            {
                thisT.text = header + "0" + dict[ResourceName] + footer;
            }
            else {
                thisT.text = header + dict[ResourceName] + footer;
            }
        }
        else {
            thisT.text = header + dict[ResourceName] + footer;
        }

        
	}
}
