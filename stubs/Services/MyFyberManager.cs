// Stand-in for the game's video-ad manager (an outside ad network): no video can be had here, so no
// video is ever ready, a played video reports that it was not watched, and a caller waiting for one
// hears on the next frame that none was found.
using System;
using UnityEngine;

public class MyFyberManager : MonoBehaviour
{
    public static MyFyberManager instance;

    public bool videoReady;
    public Action<bool> onVideoReadyStateChanged;
    public Action onFailedToFindAd;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (this.onFailedToFindAd != null)
        {
            Action failed = this.onFailedToFindAd;
            this.onFailedToFindAd = null;
            failed();
        }
    }

    public void RequestVideoAd(Action<bool> callback)
    {
        Debug.Log("Video ad requested: none available");
        if (callback != null)
        {
            callback(false);
        }
    }

    public void PlayVideo(Action<bool> callback)
    {
        if (callback != null)
        {
            callback(false);
        }
    }
}
