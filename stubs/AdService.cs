// Stand-in for the ad service's scene object (tag adsObject): it shows and caches nothing; it logs
// each call that the scripts send it and records the call's name.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Receives the ad calls that BootStrapScript and GameManager send with SendMessage.
/// </summary>
public class AdService : MonoBehaviour
{
    public List<string> asked = new List<string>();

    public void CacheChartboostStartupAd() { Ask(); }
    public void CacheInterstitialNew() { Ask(); }
    public void ShowAdmobInterstitial() { Ask(); }
    public void ShowAdsLevelComplete() { Ask(); }
    public void ShowAdsGameOver() { Ask(); }

    void Ask([CallerMemberName] string call = "")
    {
        Debug.Log("Ads: " + call);
        asked.Add(call);
    }
}
