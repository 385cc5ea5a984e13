// Stand-in for the ad service: it shows nothing and writes one log line a call.
using UnityEngine;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();
    public void ShowInterstitial() => Engine.Log("Ads: interstitial");
    public void HideBanner() => Engine.Log("Ads: banner hidden");
}
