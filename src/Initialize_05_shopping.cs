/*
 * Sets up the shopping town scene. Awake shows the star count, restores the saved costume into
 * GameInfo.EquipData and logs an analytics event. Start aims the camera at the chosen store, hides
 * the character, points the return button at the menu and plays the town BGM. Update handles the
 * rewarded ad flags the same way as the menu scene.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Initialize_05_shopping : MonoBehaviour
{
    void Awake()
    {
        // スター数を出力する
        GameObject CanvasUi = GameObject.Find("PlayerCanvas");
        CanvasUi.transform.Find("STAR").gameObject.SetActive(true);

        var myCharacterObj = GameObject.Find(GameInfo.MainCharacterName);
        MyCharacterController controller = myCharacterObj.GetComponent<MyCharacterController>();
        controller.SetSavedCostume(GameInfo.BackupEquipData);  // 戻す時のためにここで保存する
        // Resetting EquipData to a clone of the backup drops any try-on changes and starts again
        // from the saved costume.
        GameInfo.EquipData = GameInfo.BackupEquipData.Clone();
        // ---------UnityAnalytics---------
        Analytics.CustomEvent("Scene_Shopping");
    }

    /// <summary>
    /// Camera x is (ActiveStore - 1) * 10, so store 1 sits at x 0 and store 3 at x 20, each store
    /// 10 units apart.
    /// </summary>
    void Start()
    {
        // 選択したストア
        GameObject.Find(GameInfo.MainCameraName).transform.localPosition = new Vector3((GameInfo.ActiveStore - 1) * 10, 0, -10);

        // マイキャラを隠す
        GameObject.Find(GameInfo.MainCharacterName).SetActive(false);

        // 購入画面から戻った場合、ショッピング関連から戻る
        GameObject buttonReturn = GameObject.Find("Canvas/ReturnButton");
        buttonReturn.GetComponent<BeforeButtonManager>().SetGotoSceneName(GameInfo.Scene_Menu);

        // BGMを設定
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("town");
    }

    // Update is called once per frame
    void Update()
    {
        // UnityAdsScript keeps this flag current; while it is true, the present button and its ad
        // button are enabled every frame.
        if(GameInfo.UserData.showUnityAdButtonOK) {
            GameObject CanvasUi = GameObject.Find("Canvas");
            CanvasUi.transform.Find("PresentBtnUityAds").gameObject.SetActive(true);
            CanvasUi.transform.Find("PresentBoardUnityAds/ShowAdButton").GetComponent<Button>().enabled = true;
        }
        // State 1 (finished ad, 5 stars already added) and state 2 (skipped) each show one
        // message, then reset to 0.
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

}
