/*
 * Keeps one persistent ad object: the first instance marks itself kept across scene loads and
 * loads an interstitial and a rewarded ad, while any later copy destroys its own object. Each show
 * request starts a new load right after it.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial and rewarded ads; survives scene loads like ImageManager, a second copy destroys itself.
/// </summary>
public class AdmobCode : MonoBehaviour
{
    public static AdmobCode Instance = null;

    public string interstitialId;
    public string rewardedId;
    public bool rewardGiven;

    InterstitialAd interstitial;
    RewardedAd rewarded;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            // Returning here stops a duplicate from loading ads of its own.
            return;
        }

        LoadInterstitial();
        LoadRewarded();
    }

    void LoadInterstitial()
    {
        InterstitialAd.Load(interstitialId, new AdRequest(), (ad, error) => interstitial = ad);
    }

    void LoadRewarded()
    {
        RewardedAd.Load(rewardedId, new AdRequest(), (ad, error) => rewarded = ad);
    }

    public void ShowInterstitial()
    {
        if (interstitial != null)
            interstitial.Show();
        LoadInterstitial();
    }

    public void ShowRewarded()
    {
        //A recompensa libera o Continue
        if (rewarded != null)
            rewarded.Show(reward => rewardGiven = true);
        LoadRewarded();
    }
}
