// Stand-in for the ad plugin's script on the object tagged "AdMob": it shows no ad and records
// each request.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    void ShowInterstitial()
    {
        Engine.log.Add("interstitial ad");
    }
}
