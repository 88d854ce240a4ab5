/*
 * Holds the player's gold and diamonds, loaded from PlayerPrefs in Awake and written back after
 * every change; the last instance to wake is reachable through _instance. ModifyGold takes signed
 * amounts and applies no bounds, so callers check the balance first, as BuySkin does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player_Wallet : MonoBehaviour {
    private int m_Diamond;
    [SerializeField]
    public int diamonds { get { return m_Diamond; } }

    private int m_Gold;
    public int gold { get { return m_Gold; } }

    public static Player_Wallet _instance;

    // Use this for initialization
    void Awake()
    {
        FetchWalletFromStorage();
        _instance = this;
    }

    /// <summary>
    /// Saves both values together, so every setter also rewrites the other currency's key.
    /// </summary>
    public void StoreWalletToStorage()
    {
        PlayerPrefs.SetInt("Player_Gold", m_Gold);
        PlayerPrefs.SetInt("Player_Diamonds", m_Diamond);
    }

    public void FetchWalletFromStorage()
    {
        m_Diamond = PlayerPrefs.GetInt("Player_Diamonds");
        m_Gold = PlayerPrefs.GetInt("Player_Gold");
    }

    public void SetGold(int g) {
        m_Gold = g;

        StoreWalletToStorage();
    }

    public void SetDiamonds(int d) {
        m_Diamond = d;

        StoreWalletToStorage();
    }

    public void ModifyGold(int g) {
        m_Gold += g;
        StoreWalletToStorage();
    }
    public void AddDiamonds(int d) {
        m_Diamond += d;

        StoreWalletToStorage();
    }
}
