// Stand-in for the AdMob plug-in's manager: the one in the scene is Instance, and ShowImageAd shows
// an interstitial, here a log line and a count.
using UnityEngine;

public class AdMob_Manager : MonoBehaviour
{
    public static AdMob_Manager Instance;
    public int imageAdsShown;

    void Awake()
    {
        Instance = this;
    }

    public void ShowImageAd()
    {
        imageAdsShown++;
        Debug.Log("AdMob: image ad shown");
    }
}
