/*
 * Opens a booster after the player watches a rewarded ad, as long as Backend's envelope count is
 * above zero.
 */
using GoogleMobileAds.Api;
using UnityEngine;

//Sobre que se abre viendo un video: hay uno por cada nivel desbloqueado (Backend.GetAdmobEnvelopeCount)
public class RewardedVideoEnvelope : MonoBehaviour
{
    public OpenBooster openBooster;

    public bool allowToInteract => Backend.Instance.GetAdmobEnvelopeCount() > 0;

    public void WatchVideo()
    {
        RewardedAd ad = GoogleAdMobController.Instance.rewardedAd;

        // Nothing happens when no envelopes are left or the ad is not loaded yet.
        if (!allowToInteract || !ad.IsLoaded())
            return;

        // On the reward: one envelope is used up, the next ad is requested, and the booster opens.
        // The handler is added on every call to whichever ad object is current.
        ad.OnUserEarnedReward += (sender, args) =>
        {
            Backend.Instance.SetAdmobEnvelopeCount(Backend.Instance.GetAdmobEnvelopeCount() - 1);
            GoogleAdMobController.Instance.RequestAndLoadRewardedAd();
            openBooster.Open();
        };
        GoogleAdMobController.Instance.ShowRewardedAd();
    }
}
