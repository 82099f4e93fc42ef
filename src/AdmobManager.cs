using System.Collections;
using AdNetwork;
using UnityEngine;

/// <summary>
/// Keeps a rewarded, an interstitial and a banner ad loaded and shows them.
/// </summary>
public class AdmobManager : BaseAds
{
    // フィールド ---
    public static AdmobManager Instance { get; private set; }
    public bool isBoolUseAds = true;
    private Ad rewardAd;
    private Ad interstitialAd;
    private Ad bannerAd;
    private bool isBannerShow = false;

    void Awake()
    {
        Instance = this;
    }

    // 広告が常に読み込まれているようにする
    protected virtual void Update()
    {
        // A shown ad is replaced on the next frame, so the following show call waits for a fresh
        // one; the banner is made once and kept.
        if (rewardAd == null || rewardAd.IsShown())
        {
            rewardAd = new Ad("rewarded");
        }
        if (interstitialAd == null || interstitialAd.IsShown())
        {
            interstitialAd = new Ad("interstitial");
        }
        if (bannerAd == null)
        {
            bannerAd = new Ad("banner");
        }
    }

    public IEnumerator ShowReward(AdsRewardCallback callback)
    {
        // Rewarded comes before Closed, and only when the ad reports the reward earned.
        return ShowAd(() => rewardAd, () => callback(this, RewardResponseCode.Begin), ad =>
        {
            if (ad.IsRewarded())
            {
                callback(this, RewardResponseCode.Rewarded);
            }
            callback(this, RewardResponseCode.Closed);
        });
    }

    /// <summary>
    /// isForce is kept as its callers pass it; no ad depends on it.
    /// </summary>
    public IEnumerator ShowInterstitial(AdsInterstitialCallback callback, bool isForce)
    {
        return ShowAd(() => interstitialAd, () => callback(this, InterstitialResponseCode.Begin), ad => callback(this, InterstitialResponseCode.Closed));
    }

    // 読み込みを待って表示し、閉じるまで待つ
    private IEnumerator ShowAd(System.Func<Ad> loaded, System.Action begin, System.Action<Ad> closed)
    {
        // The field is read through the delegate on every check, so this waits for the ad Update
        // puts there, even if it was null at the call.
        yield return new WaitUntil(() => loaded() != null && loaded().IsLoaded());
        Ad ad = loaded();
        begin();
        ad.Show();
        yield return new WaitUntil(ad.IsClosed);
        closed(ad);
    }

    public bool IsBannerShow()
    {
        return isBannerShow;
    }

    public void ShowBanner()
    {
        if (bannerAd != null && bannerAd.IsLoaded())
        {
            bannerAd.Show();
            isBannerShow = true;
        }
    }

    public void HideBanner()
    {
        bannerAd.Hide();
        isBannerShow = false;
    }
}
