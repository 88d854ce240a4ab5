/*
 * Mirrors six PlayerPrefs integers, whose keys come from the inspector strings, into public fields
 * for UI to read. It reloads them every updateTime seconds, or every frame when updateTime is 0.
 * Energy changes are written to PlayerPrefs and to the field at once.
 */
using UnityEngine;

public class Resource_Manager : MonoBehaviour {

    [Header("Playerpref Strings")]
    public string PP_Energy;
    public string PP_Diamonds;
    public string PP_Gold;
    public string PP_Cash;
    public string PP_Exp;
    public string PP_Level;

    public int energy;
    public int diamonds;
    public int gold;
    public int cash;
    public int exp;
    public int level;

    [Tooltip("Keeping this value to 0 will update resources every frame !")]
    public float updateTime;
    float tempTimer;

    public static Resource_Manager _instance;

    private void Awake()
    {
        _instance = this;
        UpdateResourcesValues();
    }

    private void Start()
    {
        tempTimer = updateTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Example with updateTime 2: the timer counts down for about two seconds, then one frame
        // reloads the values and restarts it. A negative updateTime takes the every-frame branch.
        if (updateTime > 0f)
        {
            if (tempTimer > 0f)
            {
                tempTimer -= Time.deltaTime;
            }
            else if (tempTimer <= 0f)
            {
                tempTimer = updateTime;
                UpdateResourcesValues();
            }
        }
        else {
            UpdateResourcesValues();
        }
    }

    /// <summary>
    /// Missing keys read as 0.
    /// </summary>
    void UpdateResourcesValues() {

        energy = PlayerPrefs.GetInt(PP_Energy);
        diamonds = PlayerPrefs.GetInt(PP_Diamonds);
        gold = PlayerPrefs.GetInt(PP_Gold);
        cash = PlayerPrefs.GetInt(PP_Cash);
        exp = PlayerPrefs.GetInt(PP_Exp);
        level = PlayerPrefs.GetInt(PP_Level);

    }

    /// <summary>
    /// Negative values are stored as 0; there is no upper bound here.
    /// </summary>
    public void UpdateEnergy(int e) {
        if (e < 0) {
            e = 0;
        }
        energy = e;
        PlayerPrefs.SetInt(PP_Energy, e);
        Debug.Log("Writing Energy " + e + " to PP : " + PP_Energy);
    }

    /// <summary>
    /// Starts from the stored value rather than the cached field and caps only from above: 8 plus 5
    /// gives 10.
    /// </summary>
    public void IncreaseEnergy(int i) {
        int e = PlayerPrefs.GetInt(PP_Energy);
        e += i;

        if (e > 10) {
            e = 10;
        }

        energy = e;
        PlayerPrefs.SetInt(PP_Energy, e);

        Debug.Log("Writing Energy " + e + " to PP : " + PP_Energy);
    }

}
