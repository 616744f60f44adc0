/*
 * Runs the Unity Ads side and chooses between it and the AdMob component at GOR.ADG. Start
 * initializes Unity Ads only where the platform supports it. The rewarded button prefers Unity Ads
 * when iBtnADTpye is 12 and AdMob otherwise, and each choice falls back to the other.
 * HandleShowResult grants 15000 money for a finished video, 1000 for a failed one and nothing for
 * a skip.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class ADUnity : MonoBehaviour
{
    public GOR GOR;
    /// <summary>
    /// Set on the component; 12 is the only value tested.
    /// </summary>
    public int iBtnADTpye;

    /// <summary>
    /// Read once in Start; only Showad checks it, and the rewarded paths ignore it.
    /// </summary>
    int ADStatus;
    ShowOptions options;
    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    void Start()
    {
        ADStatus = PlayerPrefs.GetInt("ADStatus", 0);

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, false);
        }

    }

    public void ShowRewardedADBtn()
    {
        //支援中國,跟可以看得到的國家
        if (iBtnADTpye == 12)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ShowRewardedAD();
            }
            else
            {
                GOR.ADG.ShowRewardAD();
            }
        }
        else
        {
            if (GOR.ADG.rewardBasedVideo.IsLoaded())
            {
                GOR.ADG.ShowRewardAD();
            }
            else
            {
                ShowRewardedAD();
            }
        }
    }

    public void Showad()
    {
        if (ADStatus == 0)
        {
            // ADGoogle.ShowAD calls this method only when the Unity video is ready, and this
            // branch calls ShowAD back only when it is not, so the two don't call each other in
            // turn unless readiness changes between the checks.
            if (Advertisement.isInitialized && Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
            else if (GOR.ADG.interstitial.IsLoaded())
            {
                
                GOR.ADG.ShowAD();
            }
        }
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowRewardedAD()
    {
        if (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
        {
            // HandleShowResult gets the outcome of this one show.
            options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        // Hidden even when no video was ready to show.
        GOR.goRewardedADBtn.SetActive(false);
    }

    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // 獎勵
                GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET Money = Money+15000 where CountryID = " + GOR.iPlayerCountryID);
                GOR.ui_PanelText.SetActive(true);
                GOR.GUITextGroup.goTextPanelAD[1].SetActive(true);
                GOR.GUITextGroup.goTextPanelAD[0].SetActive(false);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                //獎勵
                GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET Money = Money+1000 where CountryID = " + GOR.iPlayerCountryID);
                GOR.GUITextGroup.goTextPanelAD[0].SetActive(true);
                GOR.GUITextGroup.goTextPanelAD[1].SetActive(false);
                GOR.ui_PanelText.SetActive(true);

                break;
        }
        // Runs for every result, Skipped included.
        GOR.IniMain.IniDataPlay();
    }

    

}
