/*
 * Sets up the menu scene and reacts to login and ad state held in GameInfo.UserData. Awake
 * restores the saved costume before Start runs. Start shows a banner ad when the Adfurikun object
 * exists, plays the menu BGM, reveals the star and money UI, and grants a 10 star login bonus.
 * Update polls the rewarded ad flags each frame and shows a message box when an ad finishes or is
 * skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Initialize_03_menu : MonoBehaviour
{
    void Awake()
    {
        GameInfo.DestroyDummyCamera(true);
        var myCharacterObj = GameObject.Find(GameInfo.MainCharacterName);
        if (myCharacterObj != null)
        {
            MyCharacterController controller = myCharacterObj.GetComponent<MyCharacterController>();
            controller.SetSavedCostume(GameInfo.BackupEquipData);  // 戻す時のためにここで保存する
            GameInfo.EquipData = GameInfo.BackupEquipData.Clone();
            controller.PlayMyCharAnimation(GameInfo.Animation_waiting0);
        }
    }

    void Start()
    {
        GameObject Adfurikun = GameObject.Find("AdfurikunUtility");
        if (Adfurikun != null)
        {
            AdfurikunUtility adf = Adfurikun.GetComponent<AdfurikunUtility>();
            if (adf != null)
            {
                adf.showBannerAd(0);
            }
        }

        // BGMを設定
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("menu");

        // スター数を待ち受けるボタン、スター数、ゲーム内マネー顔アイコンを出力する
        GameObject CanvasUi = GameObject.Find("PlayerCanvas");
        CanvasUi.transform.Find("STAR/ChargesButton").gameObject.SetActive(true);
        CanvasUi.transform.Find("STAR").gameObject.SetActive(true);
        CanvasUi.transform.Find("GameMoney").gameObject.SetActive(true);

        // LoginFlg false means no bonus has been given yet; while it stays true, later menu visits
        // skip the bonus.
        if (!GameInfo.UserData.LoginFlg) {
            GameObject msgBox = GameObject.Instantiate(
                (GameObject)Resources.Load("Prefabs/MessageBox"),
                transform.position,
                Quaternion.identity
                );
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK(
                "Today's login bonus!\n10 STARS GET！"
            );
            // The raised StarCount is picked up by StarCountController, which redraws the count
            // and saves the user data.
            GameInfo.UserData.StarCount += 10;
            GameInfo.UserData.LoginFlg = true;
            StartCoroutine("UpdateLoginFlg");
        }

    }

    void Update()
    {
        // UnityAdsScript sets and clears this flag; while it is true, the present button and its
        // ad button are enabled every frame.
        if(GameInfo.UserData.showUnityAdButtonOK) {
            GameObject CanvasUi = GameObject.Find("Canvas");
            CanvasUi.transform.Find("PresentBtnUityAds").gameObject.SetActive(true);
            CanvasUi.transform.Find("PresentBoardUnityAds/ShowAdButton").GetComponent<Button>().enabled = true;
        }
        // UnityAdsScript sets 1 after a finished ad and 2 after a skipped one; resetting to 0
        // shows each message once.
        if(GameInfo.UserData.Stage_AdMovieState == 1){

            GameObject msgBox = GameObject.Instantiate(
                (GameObject)Resources.Load("Prefabs/MessageBox"));
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK(
                "Bonus Get!\n\nI got 5 stars!"
            );
            GameInfo.UserData.Stage_AdMovieState = 0;
        }else if(GameInfo.UserData.Stage_AdMovieState == 2){
            
            GameObject msgBox = GameObject.Instantiate(
                (GameObject)Resources.Load("Prefabs/MessageBox"));
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK(
                "Looking at the CM to the end\n"+"GET BONUS☆\n"
            );
            GameInfo.UserData.Stage_AdMovieState = 0;
        }
    }

    IEnumerator UpdateLoginFlg()
    {
        // Waits for DBAccessManager to save the login flag for this user ID.
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.UpdateLoginFlg(GameInfo.UserData.UserId));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
    }
}
