using UnityEngine;

public delegate void AdsRewardCallback(object sender, BaseAds.RewardResponseCode responseCode);
public delegate void AdsInterstitialCallback(object sender, BaseAds.InterstitialResponseCode responseCode);

/// <summary>
/// Base of the ad managers: what an ad reports to its caller.
/// </summary>
public class BaseAds : MonoBehaviour
{
    public enum RewardResponseCode { Begin, Closed, Rewarded }

    public enum InterstitialResponseCode { Begin, Closed }
}
