// Stand-in for the game's rewarded-video ad service: no video can be had here.
using UnityEngine;

public class AdController
{
    public static AdController Instance = new AdController();

    public bool CanShowRewardedVideo()
    {
        return false;
    }

    public void CacheVideo()
    {
        Debug.Log("Caching rewarded video: none available");
    }
}
