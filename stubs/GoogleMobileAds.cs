// Stand-in for Google Mobile Ads (no ad service here): ads load at once, an interstitial shows by
// logging a line, a rewarded ad logs and pays its reward at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class LoadAdError { }
    public class Reward { }

    public class InterstitialAd
    {
        public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> loaded) => loaded(new InterstitialAd(), null);
        public void Show() => Debug.Log("Interstitial ad shown");
    }

    public class RewardedAd
    {
        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> loaded) => loaded(new RewardedAd(), null);

        public void Show(Action<Reward> rewarded)
        {
            Debug.Log("Rewarded ad shown");
            rewarded(new Reward());
        }
    }
}
