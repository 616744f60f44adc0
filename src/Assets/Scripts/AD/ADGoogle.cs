/*
 * Runs the AdMob side of the game's ads and hands over to the Unity Ads component at GOR.ADU when
 * AdMob has nothing ready. Start reads ADStatus once, starts the SDK and loads an interstitial and
 * a rewarded video. ShowAD prefers the interstitial, and a closed interstitial is destroyed and
 * reloaded. ShowRewardAD shows the rewarded video and hooks three handlers. A granted reward adds
 * 15000 money to the player's country in Country_Mode{iGameMode}, a load failure adds 1000, and
 * closing the video requests the next one.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class ADGoogle : MonoBehaviour
{       
    public GOR GOR;

    /// <summary>
    /// Assigned only in Start, so a later change to the stored value counts only after the
    /// component starts again; 0 enables the interstitial.
    /// </summary>
    int ADStatus;
    private string appId = "YOUR_ADMOB_APP_ID";
    private string adUnitIdInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" ;
    public InterstitialAd interstitial ;
    AdRequest requestVideo;
    AdRequest requestRewardedVideo;
    private string adUnitIdRewardedVideo = "YOUR_ADMOB_REWARDED_UNIT_ID";
    /// <summary>
    /// Holds the SDK's shared RewardBasedVideoAd.Instance, so handlers added to it stay attached
    /// across every show.
    /// </summary>
    public RewardBasedVideoAd rewardBasedVideo;
    

    void Start()
    {
        ADStatus = PlayerPrefs.GetInt("ADStatus", 0);
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);

        RequestInterstitial();
        rewardBasedVideo = RewardBasedVideoAd.Instance;


        // The rewarded video is requested whatever ADStatus holds.
        RequestRewardBasedVideo();



    }

    public void RequestInterstitial()
    {
        if (ADStatus == 0)
        {
            interstitial = new InterstitialAd(adUnitIdInterstitial);
            requestVideo = new AdRequest.Builder().Build();
            interstitial.LoadAd(requestVideo);
        }        
    }

    public void ShowAD()
    {
        // ADStatus is tested first because the interstitial is created only when ADStatus is 0;
        // with any other value the field stays null and IsLoaded is never reached.
        if (ADStatus == 0 && interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitial.OnAdClosed += HandleOnAdClosed;
        }
        else if (UnityEngine.Advertisements.Advertisement.isInitialized
                && UnityEngine.Advertisements.Advertisement.IsReady("video")) 
        {
            // Also reached when ADStatus is not 0; ADUnity.Showad then tests its own ADStatus copy
            // and shows nothing unless that is 0.
            GOR.ADU.Showad();
        }

    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Each load uses a new InterstitialAd, so the closed one is destroyed before the next is
        // requested.
        interstitial.Destroy();
        RequestInterstitial();
    }

        

    public void RequestRewardBasedVideo()
    {
        requestRewardedVideo  = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(requestRewardedVideo, adUnitIdRewardedVideo);
    }

    public void ShowRewardAD()
    {

        if (rewardBasedVideo.IsLoaded() )
        {
            rewardBasedVideo.Show();
            // Removing each handler before adding it keeps exactly one subscription of each on the
            // shared instance, however often this runs.
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        }
        // Hidden even when no video was loaded and nothing was shown.
        GOR.goRewardedADBtn.SetActive(false);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {        
        GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET Money = Money+15000 where CountryID = " + GOR.iPlayerCountryID);
        GOR.ui_PanelText.SetActive(true);
        GOR.GUITextGroup.goTextPanelAD[1].SetActive(true);
        GOR.GUITextGroup.goTextPanelAD[0].SetActive(false);
        GOR.IniMain.IniDataPlay();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        
        // Example: in game mode 1 this updates Country_Mode1 and adds 1000 to the row whose
        // CountryID is the player's.
        GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET Money = Money+1000 where CountryID = " + GOR.iPlayerCountryID);
        GOR.GUITextGroup.goTextPanelAD[0].SetActive(true);
        GOR.GUITextGroup.goTextPanelAD[1].SetActive(false);
        GOR.ui_PanelText.SetActive(true);  
        GOR.IniMain.IniDataPlay();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The failure handler is detached before the next request, so a failure of that request
        // grants no 1000 bonus; ShowRewardAD attaches it again the next time it shows a loaded
        // video.
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        RequestRewardBasedVideo();
    }
}
