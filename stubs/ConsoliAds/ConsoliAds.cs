// Stand-in for the ConsoliAds ad service: ads are logged, and a rewarded video that was loaded completes at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    readonly HashSet<int> loaded = new HashSet<int>();

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("ConsoliAds interstitial " + sceneIndex);
    }

    public void LoadRewarded(int sceneIndex)
    {
        loaded.Add(sceneIndex);
    }

    public void ShowRewardedVideo(int sceneIndex)
    {
        if (!loaded.Remove(sceneIndex))
            return;
        Debug.Log("ConsoliAds rewarded video " + sceneIndex);
        if (onRewardedVideoAdCompletedEvent != null)
            onRewardedVideoAdCompletedEvent();
    }
}
