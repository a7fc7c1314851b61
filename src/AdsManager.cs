/*
 * Wraps Google Mobile Ads rewarded video and interstitial ads behind a scene singleton and turns
 * their events into one bool callback per show call. Awake sets the instance and starts a rewarded
 * load at once. An interstitial loads only through RequestInterstitial, which a show call also
 * makes when nothing is ready. Each Show method stores the caller's callback in a public field,
 * and the matching Closed handler calls it and clears it; when nothing can be shown, the show
 * method calls and clears it itself. IsHandleRewardBasedVideoRewarded links the reward event to
 * the close handler, which reads it to pick the callback value.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{

    public static AdsManager Instance
    {
        // Returns the field Awake set. If it is read before Awake, it searches the scene for an
        // AdsManager, and it stays null when there is none.
        get
        {
            if(instance == null)
            {
                instance = GameObject.FindObjectOfType<AdsManager>();
            }
            return instance;
        }
    }

    private static AdsManager instance;

    /// <summary>
    /// Taken from RewardBasedVideoAd.Instance in InitAds, which also attaches its listeners. It
    /// stays null until InitAds has run, so the null checks below cover calls made before then.
    /// </summary>
    RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Replaced on each RequestInterstitial and set to null after a failed load or a close, so null
    /// means no interstitial is waiting.
    /// </summary>
    InterstitialAd interstitialAd;

    /// <summary>
    /// Holds the callback from the latest ShowRewardBasedVideoAdWithCallBack until the ad closes. A
    /// second show call before the close overwrites it.
    /// </summary>
    public System.Action<bool> actionCallbackRewardBasedVideo;
    public System.Action<bool> actionCallbackInterstitial;
    /// <summary>
    /// Called with true when a rewarded video loads, or when an unrewarded close finds another one
    /// loaded, and with false right after Show. When it is null, these calls are skipped.
    /// </summary>
    public System.Action<bool> actionSetActiveStartBiggerButton;

    /// <summary>
    /// Cleared by RequestRewardBasedVideo and set by the reward event. HandleRewardBasedVideoClosed
    /// reads it to choose between false and true.
    /// </summary>
    public bool IsHandleRewardBasedVideoRewarded = false;

    /// <summary>
    /// Read only in InitAds. Changing it afterwards has no effect until InitAds runs again.
    /// </summary>
    public bool IsAmazonAds = false;

    public static bool PopUpPausedGame = true;

    string amazon_adUnitId_RewardedVideo = "YOUR_AMAZON_REWARDED_VIDEO_AD_UNIT_ID";
    string amazon_adUnitId_Interstitial = "YOUR_AMAZON_INTERSTITIAL_AD_UNIT_ID";
    
    string adUnitId_RewardedVideo = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
    string adUnitId_Interstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private void Awake()
    {
        // The instance is assigned before InitAds, so code reached from the ad events can use
        // Instance without a scene search.
        instance = this;
        InitAds();
    }

    public void InitAds()
    {
        // The Amazon ids overwrite the default fields, so every later rewarded and interstitial
        // request uses them.
        if(IsAmazonAds == true)
        {
        adUnitId_RewardedVideo = amazon_adUnitId_RewardedVideo;
        adUnitId_Interstitial = amazon_adUnitId_Interstitial;
        }
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Listeners go on before the first load, so that request's loaded event reaches
        // HandleRewardBasedVideoLoaded.
        RequestRewardBasedVideoListeners();
        RequestRewardBasedVideo();
    }

    public void RequestRewardBasedVideo()
    {
        if (rewardBasedVideo != null)
        {
            // Cleared before each load so that a reward from an earlier video is not counted for
            // the next one.
            IsHandleRewardBasedVideoRewarded = false;
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, adUnitId_RewardedVideo);
        }
    }

    /// <summary>
    /// Reports to callback once per show: from HandleRewardBasedVideoClosed after the video, or
    /// right here when no video can play.
    /// </summary>
    public void ShowRewardBasedVideoAdWithCallBack(System.Action<bool> callback)
    {
        actionCallbackRewardBasedVideo = callback;

        // Only the Windows editor, the macOS editor and Android try to show an ad. Every other
        // platform gets true at once.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
            {
                // The callback stays stored; it runs only when the close event arrives.
                rewardBasedVideo.Show();
                
                if(actionSetActiveStartBiggerButton != null)
                {
                    actionSetActiveStartBiggerButton(false);
                }

            }
            else
            {
                // With nothing loaded, a new load starts and the callback gets true immediately,
                // without waiting for that load.
                RequestRewardBasedVideo();
                this.actionCallbackRewardBasedVideo(true);
                this.actionCallbackRewardBasedVideo = null;
            }
        }
        else
        {
            this.actionCallbackRewardBasedVideo(true);
            this.actionCallbackRewardBasedVideo = null;
        }
    }

    /// <summary>
    /// Only records the reward and logs it. The callback runs later, from
    /// HandleRewardBasedVideoClosed.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("User rewarded with: " + amount.ToString() + " " + type, true);

        IsHandleRewardBasedVideoRewarded = true;
    }

    private void RequestRewardBasedVideoListeners()
    {
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoLoaded event received.", true);

        if (actionSetActiveStartBiggerButton != null)
        {
            actionSetActiveStartBiggerButton(true);
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoFailedToLoad event received.", true);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoOpened event received.", true);
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoStarted event received.", true);
    }

    /// <summary>
    /// Example: the user closes early without a reward, so the flag is false, the button is
    /// re-enabled if a video is loaded, and the callback gets true. After a reward it gets false.
    /// No new rewarded load starts here; that takes a RequestRewardBasedVideo call, such as the one
    /// the show method makes when nothing is loaded.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoClosed event received.", true);

        if (IsHandleRewardBasedVideoRewarded)
        {
            if (actionCallbackRewardBasedVideo != null)
            {
                actionCallbackRewardBasedVideo(false);
            }
        }
        else
        {
            if (actionSetActiveStartBiggerButton != null)
            {
                if (IsLoaded_RewardBasedVideo())
                {
                    actionSetActiveStartBiggerButton(true);
                }
            }

            if(actionCallbackRewardBasedVideo != null)
            {
                actionCallbackRewardBasedVideo(true);
            }
        }
        

        // Cleared in both branches, so one stored callback runs at most once.
        actionCallbackRewardBasedVideo = null;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleRewardBasedVideoLeftApplication event received.", true);
    }

    public bool IsLoaded_RewardBasedVideo()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    public void RequestInterstitial()
    {
        // Each request builds a new InterstitialAd and attaches this object's handlers to it. A
        // former one still held is destroyed first, so its events no longer reach this object.
        if (interstitialAd != null)
        {
            RemoveRequestInterstitialListeners();
            interstitialAd.Destroy();
        }
        // Listeners are attached before LoadAd so that this object's load events are caught.
        interstitialAd = new InterstitialAd(adUnitId_Interstitial);
        RequestInterstitialListeners();

        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);
    }

    /// <summary>
    /// Same reporting rule as the rewarded show: the callback runs once, either at close or at once
    /// when nothing can be shown.
    /// </summary>
    public void ShowInterstitialAdWithCallBack(System.Action<bool> callback)
    {
        actionCallbackInterstitial = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            if (interstitialAd != null && interstitialAd.IsLoaded())
            {
                // The callback stays stored until HandleOnAdClosed calls it with false.
                interstitialAd.Show();
            }
            else
            {
                // Nothing is loaded, so this starts a load and reports true right away instead of
                // waiting for it.
                RequestInterstitial();
                this.actionCallbackInterstitial(true);
                this.actionCallbackInterstitial = null;
            }
        }
        else
        {
            this.actionCallbackInterstitial(true);
            this.actionCallbackInterstitial = null;
        }
    }

    private void RequestInterstitialListeners()
    {
        interstitialAd.OnAdLoaded += HandleOnAdLoaded;
        interstitialAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitialAd.OnAdOpening += HandleOnAdOpened;
        interstitialAd.OnAdClosed += HandleOnAdClosed;
        interstitialAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    /// <summary>
    /// Must run while interstitialAd still refers to the object the handlers were added to, so
    /// every caller runs it before Destroy and before the field is cleared.
    /// </summary>
    private void RemoveRequestInterstitialListeners()
    {
        interstitialAd.OnAdLoaded -= HandleOnAdLoaded;
        interstitialAd.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        interstitialAd.OnAdOpening -= HandleOnAdOpened;
        interstitialAd.OnAdClosed -= HandleOnAdClosed;
        interstitialAd.OnAdLeavingApplication -= HandleOnAdLeavingApplication;
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("OnAdLoaded event received.", true);
    }

    /// <summary>
    /// Drops the failed ad so that IsLoaded_Interstitial returns false and the next show call
    /// builds a fresh one through RequestInterstitial.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleOnAdFailedToLoad event received.", true);
        
        if (interstitialAd != null)
        {
            RemoveRequestInterstitialListeners();
            interstitialAd.Destroy();
            interstitialAd = null;
        }
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleOnAdOpened event received.", true);
    }

    /// <summary>
    /// Each interstitial object is shown at most once. After the close it is destroyed, so the next
    /// show call finds null and requests a new one.
    /// </summary>
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleOnAdClosed event received.", true);

        if (actionCallbackInterstitial != null)
        {
            actionCallbackInterstitial(false);
            actionCallbackInterstitial = null;
        }
        
        if (interstitialAd != null)
        {
            RemoveRequestInterstitialListeners();
            interstitialAd.Destroy();
            interstitialAd = null;
        }
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        if(UiDebugPanel.Instance != null) UiDebugPanel.Instance.AddText("HandleOnAdLeavingApplication event received.", true);
    }

    /// <summary>
    /// Returns false both when no interstitial exists and while one is still loading.
    /// </summary>
    public bool IsLoaded_Interstitial()
    {
        if (interstitialAd != null && interstitialAd.IsLoaded())
        {
            return true;
        }
        return false;
    }


}
