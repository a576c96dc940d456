/*
 * Sends the player from the shopping map into one of nine stores or into the mini-game. Each store
 * button starts the enterStore camera zoom, stores its store number from 1 to 9 in
 * GameInfo.ActiveStore, plays a sound, copies EquipData into BackupEquipData, and fades to
 * Scene_Store. All nine stores share that one scene, so ActiveStore is the only thing that tells
 * them apart.
 */
using UnityEngine;
using System.Collections;

public class ShoppingButtonManager : MonoBehaviour
{
    #region かみおみせへ行くボタン
    /// <summary>
    /// かみおみせへ行くボタンが押下された時
    /// </summary>
    public void GoHair1_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 1;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 1 is the same value MenuButtonManager.ShoppingButton_OnClick sets when entering
        // the shopping scene.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region きおくのかみだなへ行くボタン
    /// <summary>
    /// きおくのかみだなへ行くボタンが押下された時
    /// </summary>
    public void GoDress1_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 2;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 2. The nine store handlers differ only in the ActiveStore value they set.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region もじのくつしたへ行くボタン
    /// <summary>
    /// もじのくつしたへ行くボタンが押下された時
    /// </summary>
    public void GoSox1_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 3;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 3.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region かずのくつへ行くボタン
    /// <summary>
    /// かずのくつへ行くボタンが押下された時
    /// </summary>
    public void GoSoes1_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 4;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 4.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region ねがものへ行くボタン
    /// <summary>
    /// ねがものへ行くボタンが押下された時
    /// </summary>
    public void GoSox2_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 5;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 5, the same value GoMiniGame_Button_OnClick sets.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region はきものへ行くボタン
    /// <summary>
    /// はきものへ行くボタンが押下された時
    /// </summary>
    public void GoSoes2_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 6;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 6.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region かみかざりへ行くボタン
    /// <summary>
    /// かみかざりへ行くボタンが押下された時
    /// </summary>
    public void GoHair2_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 7;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 7.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region おしゃれメガネ屋へ行くボタン
    /// <summary>
    /// おしゃれメガネ屋へ行くボタンが押下された時
    /// </summary>
    public void GoGlasses1_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 8;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 8.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region もようのくつしたへ行くボタン
    /// <summary>
    /// もようのくつしたへ行くボタンが押下された時
    /// </summary>
    public void GoDress2_Button_OnClick()
    {
        //カメラのズーム速度を変更
        StartCoroutine(enterStore());

        //お店設定
        GameInfo.ActiveStore = 9;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Store 9, the highest number used.
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Store, GameInfo.FadeSpeed);
    }
    #endregion

    #region ミニゲームへ行くボタン
    /// <summary>
    /// ミニゲームへ行くボタンが押下された時
    /// </summary>
    public void GoMiniGame_Button_OnClick()
    {
        // With StarCount at 0 or below, only the message box appears and the camera stays on.
        // Unlike the store buttons, no zoom runs here; the main camera is switched off before the
        // fade instead.
        if (GameInfo.UserData.StarCount <= 0)
        {
            // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
            GameObject msgBox = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("★が０こだよ！", null);
        }
        else
        {
            //カメラを無効にする
            GameObject.Find(GameInfo.MainCameraName).GetComponent<Camera>().enabled = false;

            //お店設定
            GameInfo.ActiveStore = 5;

            //効果音
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

            GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

            // シーンの読み込み完了にあわせて処理を行う
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_MiniGame, GameInfo.FadeSpeed);
        }
    }
    #endregion

    #region カメラの更新処理
    /// <summary>
    /// Shrinks the main camera's orthographic size by 0.15 every frame until it falls below zero,
    /// which zooms the view in. From a size of 5 this takes 34 frames: after 33 steps the size is
    /// 0.05, still at or above zero, and the 34th step makes it -0.1. The camera is looked up by
    /// name twice in every step.
    /// </summary>
    private IEnumerator enterStore()
    {
        while (GameObject.Find(GameInfo.MainCameraName).GetComponent<Camera>().orthographicSize >= 0.0f)
        {
            GameObject.Find(GameInfo.MainCameraName).GetComponent<Camera>().orthographicSize -= 0.15f;
            yield return null;
        }
    }
    #endregion
}
