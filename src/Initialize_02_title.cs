/*
 * Prepares the title scene. It removes the dummy camera and restores the main character's saved
 * costume in the waiting pose. It then loads the BGM setting, plays a touch sound, shows the build
 * version and logs each save key. Last, it hands touch handling to TitleButtonManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Initialize_02_title : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // ダミーカメラを削除する
        GameInfo.DestroyDummyCamera(true);

        var myCharacterObj = GameObject.Find(GameInfo.MainCharacterName);
        if (myCharacterObj != null)
        {
            MyCharacterController controller = myCharacterObj.GetComponent<MyCharacterController>();
            controller.SetSavedCostume(GameInfo.BackupEquipData);  // 戻す時のためにここで保存する
            // EquipData gets a clone, so dress-up changes leave BackupEquipData as the copy to go
            // back to.
            GameInfo.EquipData = GameInfo.BackupEquipData.Clone();
            controller.PlayMyCharAnimation(GameInfo.Animation_waiting0);
            controller.StopMyCharAnimation();
            GameObject.Find(GameInfo.MainCharacterName).SetActive(true);
        }

        // BGM設定を取得
        SingletonMonoBehaviour<AudioManager>.Instance.BgmSetting = SaveData.GetInt(SaveKey.BgmSetting, 0);

        // 効果音を設定
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("touch");

        // ビルドバージョンを設定
        GameObject CanvasUi2 = GameObject.Find("Canvas");
        // The label reads "Ver." followed by Application.version, the version set in the player
        // settings.
        CanvasUi2.transform.Find("MainTitle/BuildVer")
            .GetComponent<Text>().text = "Ver." + Application.version;

        if (SaveData.Keys().Count == 0)
        {
            Debug.Log("SaveDataなし");
        }
        else
        {
            Debug.Log("【↓SaveData↓】");
            foreach (string key in SaveData.Keys())
            {
                Debug.Log("【" + key + "】");
            }
        }

        // スクリーンタッチ処理
        SingletonMonoBehaviour<TitleButtonManager>.Instance.Screen_OnTouch();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
