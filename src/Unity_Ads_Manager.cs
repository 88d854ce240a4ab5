/*
 * Grants in-game rewards for watching a rewarded video through Unity Ads. Each public method
 * checks that the "rewardedVideo" placement is ready, then shows it with its own result callback;
 * if the placement is not ready, it only logs. Only a Finished result pays out: one energy through
 * theRM, or 100 gold through Player_Wallet._instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_Ads_Manager : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before an energy ad finishes, because HandleResultEnergy calls it on a
    /// Finished result.
    /// </summary>
    public Resource_Manager theRM;

    public void RewardedAdEnergy()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The callback is chosen per call, so the same placement pays energy here and gold in
            // RewardedAdsGold.
            var options = new ShowOptions { resultCallback = HandleResultEnergy };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }
    private void HandleResultEnergy(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown, energy increased!");
                theRM.IncreaseEnergy(1);
                break;
            // Skipped and Failed results are logged but grant nothing.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void RewardedAdsGold()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleResultsFreeGold };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }

    private void HandleResultsFreeGold(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                // Both the log text and the grant are fixed at 100 gold per finished ad.
                Debug.Log("The ad was successfully shown, got " + 100 + " gold.");
                Player_Wallet._instance.ModifyGold(100);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
