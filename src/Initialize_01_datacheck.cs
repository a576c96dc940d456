/*
 * Checks saved data on start and moves to the title scene once the asset bundles finish
 * downloading. Start waits a frame, finds the AssetBundle object, reads the saved user ID and
 * costume into GameInfo.BackupEquipData, and shows the DataCheckBox panel for a new user. Update
 * polls AssetBundleManager's completion flag and fades to the title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Initialize_01_datacheck : MonoBehaviour
{
    //アセットバンドルのロードを管理するオブジェクト
    GameObject assetBundle;

    // ユーザーID
    int userId;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;
        //スクリプトを持つオブジェクトを取得
        assetBundle = GameObject.Find("AssetBundle");
        // ユーザーIDを取得する
        userId = SaveData.GetInt(SaveKey.UserId, 0);
        // 保存された衣装(なければ初期衣装)
        GameInfo.BackupEquipData = SaveData.GetClass<EquipData>(SaveKey.EquipData, new EquipData());
        if (userId == 0)
        {
            GameObject CanvasUi = GameObject.Find("Canvas");
            CanvasUi.transform.Find("DataCheckBox").gameObject.SetActive(true);
        }

    }

    void Update()
    {
        if (assetBundle != null && SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadCompleteFlg)
        {
            // Clearing the flag first keeps the fade from being started again on later frames.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadCompleteFlg = false;
            // タイトルシーンへ
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Title, GameInfo.FadeSpeed);

        }
    }
}
