/*
 * Drives rewarded video ads through Unity Ads. Update checks readiness every frame and stores it
 * in GameInfo.UserData.showUnityAdButtonOK, hiding the present button when no ad is ready; the
 * scene scripts read that flag to enable it again. ONClick_ShowAd hides the board and shows an ad.
 * HandleShowResult adds 5 stars and sets Stage_AdMovieState to 1 on finish or 2 on skip.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnityAdsScript : MonoBehaviour
{
    public Text CountText;

    void Awake()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    void Update()
    {
        ShowAd();
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            GameInfo.UserData.showUnityAdButtonOK = true;
        }
        else
        {
            GameObject CanvasUi = GameObject.Find("Canvas");
            CanvasUi.transform.Find("PresentBtnUityAds").gameObject.SetActive(false);
            GameInfo.UserData.showUnityAdButtonOK = false;
        }
    }

    public void ONClick_ShowAd()
    {
        GameObject CanvasUi = GameObject.Find("Canvas");
        CanvasUi.transform.Find("PresentBoardUnityAds").gameObject.SetActive(false);

        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameInfo.UserData.StarCount += 5;
                GameInfo.UserData.Stage_AdMovieState = 1;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                GameInfo.UserData.Stage_AdMovieState = 2;
                break;
            // A failed ad leaves the state unchanged and adds no stars, so no bonus message
            // appears.
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
