/*
 * Handles the main menu's buttons: cycling and saving the background, fading to other scenes
 * through FadeManager, and running the settings board with its sound toggle, name change, support
 * mail and review link. Shared state lives in GameInfo. The background and sound choices are
 * written through SaveData and then flushed with SaveData.Save. Sub-boards are spawned from
 * Resources prefabs as "(Clone)" objects under Canvas/SettingBoard/Objects, and later handlers
 * find or destroy them by that exact path. Because of that, the settings board has to be opened
 * before those handlers run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuButtonManager : MonoBehaviour
{
    /// <summary>
    /// 背景値
    /// </summary>
    private static int bg_num = 1;

    /// <summary>
    /// Filled with the server's word list in DirtyWordCheck each time a name is submitted. It stays
    /// null until the first successful fetch.
    /// </summary>
    private List<DirtyWordData> DirtyWordList;

    #region BGボタン
    /// <summary>
    /// BGチェンジボタンが押下された時
    /// </summary>
    public void BGChangeButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // 背景値をプラスする
        bg_num++;
        // Values run from 0 to 12 and wrap around: 12 becomes 13, which resets to 0, so 13
        // backgrounds are cycled. Starting from 1, the first click gives 2.
        if (bg_num > 12)
        {
            bg_num = 0;
        }
        // D2 pads to two digits, so 2 becomes "02" and the sprite "bg_02" is loaded. The same
        // string is what gets saved as EquipBgImage.
        string bn = bg_num.ToString("D2");

        // 背景をセットする
        GameObject.Find("BgImage").GetComponent<Image>().sprite =
            SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle("bg_" + bn);

        // 装備情報に登録
        GameInfo.EquipData.EquipBgImage = bn;

        // アプリ内保存
        SaveData.SetClass<EquipData>(SaveKey.EquipData, GameInfo.EquipData);
        SaveData.Save();
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();
    }
    #endregion

    #region イベント開始ボタン
    /// <summary>
    /// With StarCount at 0 or below, only a message box appears: no sound plays and the scene does
    /// not change.
    /// </summary>
    public void EventButton_OnClick()
    {
        if (GameInfo.UserData.StarCount <= 0)
        {
            // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
            GameObject msgBox = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("★ has become 0！", null);
        }
        else
        {
            //効果音
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

            // EquipData is copied into BackupEquipData before leaving, as ShoppingButton_OnClick
            // also does. DressupButton_OnClick and StudyButton_OnClick leave the backup untouched.
            GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

            // シーンの読み込み完了にあわせて処理を行う
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_MiniGame, GameInfo.FadeSpeed);
        }
    }
    #endregion

    #region きがえボタン
    /// <summary>
    /// きがえボタンが押下された時
    /// </summary>
    public void DressupButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Dressup, GameInfo.FadeSpeed);
    }
    #endregion

    #region おみせボタン
    /// <summary>
    /// おみせボタンが押下された時
    /// </summary>
    public void ShoppingButton_OnClick()
    {
        //お店設定
        GameInfo.ActiveStore = 1;

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("go");
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Shopping, GameInfo.FadeSpeed);
    }
    #endregion

    #region べんきょうボタン
    /// <summary>
    /// べんきょうボタンが押下された時
    /// </summary>
    public void StudyButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_QuizMenu, GameInfo.FadeSpeed);
    }
    #endregion

    #region せっていボタン
    /// <summary>
    /// せっていボタンが押下された時
    /// </summary>
    public void SettingButton_OnClick()
    {
        // Called with false when the board opens. SettingButtonClose_OnClick calls it with true,
        // so the two calls bracket the time the board is shown.
        GameInfo.DestroyDummyCamera(false);

        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // 設定ボードを開く
        GameObject.Find("Canvas").transform.Find("SettingBoard").gameObject.SetActive(true);
        // GameObject.Find only sees active objects, so the inactive SettingBoard and its icons are
        // reached with transform.Find from the active Canvas. BgmSetting 0 means music on and 1
        // means muted. This branch copies the AudioManager value into UserData, so the toggle
        // starts from the setting that is actually in effect. Only one icon is turned off here.
        if(SingletonMonoBehaviour<AudioManager>.Instance.BgmSetting == 0)
        {
            // 消音マーク削除
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/mute").gameObject.SetActive(false);

            GameInfo.UserData.BgmSetting = 0;
        }
        else
        {   
            // 通常マーク削除
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/default").gameObject.SetActive(false);

            GameInfo.UserData.BgmSetting = 1;
        }
    }

    // 消音ボタンが押下された時
    public void SoundButton_OnClick()
    {
        // The toggle reads UserData.BgmSetting. A value of 1 (muted) becomes 0, which restarts the
        // menu music and plays a press sound. A value of 0 becomes 1, which stops the music with
        // no press sound. Both icons are set explicitly in each branch.
        if (GameInfo.UserData.BgmSetting != 0) 
        {
            GameInfo.UserData.BgmSetting = 0;
            SingletonMonoBehaviour<AudioManager>.Instance.BgmSetting = 0;
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("menu");

            //効果音
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

            // 消音マーク削除
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/default").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/mute").gameObject.SetActive(false);
        }
        else
        {
            //消音をオンにする
            GameInfo.UserData.BgmSetting = 1;
            SingletonMonoBehaviour<AudioManager>.Instance.BgmSetting = 1;
            SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
  
            // 通常マーク削除
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/default").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ButtonList/SoundButton/mute").gameObject.SetActive(true);
        }

        // 設定を保存する
        SaveData.SetInt(SaveKey.BgmSetting, GameInfo.UserData.BgmSetting);
        SaveData.Save();
    }

    /// <summary>
    /// ユーザー情報ボタンが押下された時
    /// </summary>
    public void UserImfoButton_Onclick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // 名前入力ボードをインスタンス化する
        GameObject userInfoBoard = Instantiate(Resources.Load("Prefabs/UserInfoBoard")) as GameObject;
        // worldPositionStays false keeps the prefab's local layout under the new parent. The
        // instance is named "UserInfoBoard(Clone)", the path that OKButton_OnClick, DirtyWordCheck
        // and SettingUserInfoClose_OnClick look up. UserId is padded to eight digits, so 1234
        // shows as "SupportCode:00001234".
        userInfoBoard.transform.SetParent(GameObject.Find("Canvas/SettingBoard/Objects").transform, false);

        // サポートコードを画面にセットする
        userInfoBoard.transform.Find("UserNameInBox/UserID").GetComponent<Text>().text = "SupportCode:" + GameInfo.UserData.UserId.ToString("D8");
    }

    /// <summary>
    /// 名前入力のOKボタンが押下された時
    /// </summary>
    public void OKButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // 入力された名前をセットする
        string TmpName = GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/UserInfoBoard(Clone)/UserNameInBox/InputField").GetComponent<InputField>().text;

        #region 独自文字列チェック
        // The handler returns before the server answers, so nothing changes until DirtyWordCheck
        // finishes.
        StartCoroutine(DirtyWordCheck(TmpName));
        #endregion                   
    }

    /// <summary>
    /// Rejection or a fetch error leaves the old name in place. Only a name that passes every check
    /// is stored, sent to the server and shown.
    /// </summary>
    private IEnumerator DirtyWordCheck(string TmpName)
    {
        IEnumerator coroutine = SingletonMonoBehaviour<DBAccessManager>.Instance.GetDirtyWord();
        // Waiting on the DB coroutine through StartCoroutine lets its last yielded value be read
        // from coroutine.Current afterwards. That value is then cast to the word list.
        yield return StartCoroutine(coroutine);
        // 通信エラーの時は名前を変えない
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
        DirtyWordList = (List<DirtyWordData>)coroutine.Current;

        // 空白、改行は削除
        TmpName = TmpName.Replace("　", string.Empty).Replace(" ", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);

        // NGワードが含まれているかチェック
        foreach (DirtyWordData tmpWord in DirtyWordList)
        {
            // IndexOf with a string argument uses culture-sensitive comparison in .NET. A keyword
            // that is an empty string matches every name.
            // Full-width spaces, half-width spaces, CR and LF were removed above, so a name like
            // "a b" is checked as "ab", and that joined form is also what gets saved.
            int number = TmpName.IndexOf(tmpWord.Keyword);
            // The first keyword that matches ends the check with a rejection message, and the
            // remaining keywords are not examined.
            if (number != -1)
            {
                GameObject Msg = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
                Msg.GetComponent<MessageBoxManager>().Initialize_OK("その名前は使えません", null);
                yield break;
            }
        }

        // NGワードに引っかからなかった場合
        if (string.IsNullOrEmpty(TmpName))
        {
            // This check runs after the keyword loop, so a name made only of spaces or line breaks
            // reaches it as an empty string.
            GameObject Msg = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
            Msg.GetComponent<MessageBoxManager>().Initialize_OK("名前を入力してください。", null);
            yield break;
        }

        // The name is set before the server update and the status refresh below, so both of them
        // see the new name.
        GameInfo.UserData.UserName = TmpName;

        // DB更新処理を実行する(このオブジェクトは下で非表示になるので、DBアクセス側で動かす)
        SingletonMonoBehaviour<DBAccessManager>.Instance.StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.UpdateUserData());

        // ユーザー名をセットし、ステータスを更新する
        GameObject.Find("PlayerCanvas/Status").GetComponent<PlayerStatusManager>().SetStatus();

        // OKボタン2を表示、InputFieldを非表示にする
        GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/UserInfoBoard(Clone)/UserNameInBox/OKButton2").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/UserInfoBoard(Clone)/UserNameInBox/InputField").gameObject.SetActive(false);

        // 入力された名前に変更する
        GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/UserInfoBoard(Clone)/UserNameInBox/UserName").GetComponent<Text>().text = "なまえ  :  " + GameInfo.UserData.UserName;

        // Kept last because deactivating this GameObject stops the coroutines started on this
        // behaviour. Anything placed after a later yield would never run.
        this.gameObject.SetActive(false);
    }
    #endregion

    #region ユーザ情報クローズボタン
    /// <summary>
    /// ユーザ情報クローズボタンが押下された時
    /// </summary>
    public void SettingUserInfoClose_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        //そこにあるクローンを削除
        Destroy(GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/UserInfoBoard(Clone)").gameObject);
    }
    #endregion

    #region お問合わせボード
    /// <summary>
    /// お問合わせボタンが押下された時
    /// </summary>
    public void ComplaintButton_Onclick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // お問い合わせボードをインスタンス化する
        GameObject complaint = Instantiate(Resources.Load("Prefabs/ComplaintBoard")) as GameObject;

        // This literal matches OpenMailer's ADRESS_ANDROID; changing one means changing the other.
        string adress = "support.android@support-mail.example";

        // 問い合わせ先メールアドレスをセットする
        complaint.transform.Find("ComplaintInBox/ComplaintButtonList/ComplaintText").GetComponent<TMPro.TextMeshProUGUI>().text = "\nメールが起動しない場合は、\n下記メールアドレスまで\nお問い合わせください。\n" + adress;

        // The text is filled in before parenting. Transform.Find searches the instance's own
        // children, so the lookup does not depend on the parent.
        complaint.transform.SetParent(GameObject.Find("Canvas/SettingBoard/Objects").transform, false);
    }

    /// <summary>
    /// 不具合ボタンが押下された時
    /// </summary>
    public void FailureButton_Onclick()
    {
        // This needs an OpenMailer on the same GameObject. Unlike most handlers here, the three
        // mail buttons play no press sound.
        GetComponent<OpenMailer>().OpenMail("不具合", "※不具合についてご記入ください");
    }

    /// <summary>
    /// ご意見ご要望ボタンが押下された時
    /// </summary>
    public void OpinionButton_Onclick()
    {
        GetComponent<OpenMailer>().OpenMail("ご意見・ご要望", "ご意見・ご要望の内容をご記入ください");
    }

    /// <summary>
    /// その他ボタンが押下された時
    /// </summary>
    public void OtherwiseButton_Onclick()
    {
        GetComponent<OpenMailer>().OpenMail("その他", "※内容をご記入ください");
    }

    /// <summary>
    /// お問合せボタンが押下された時
    /// </summary>
    public void ComplaintButtonClose_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // 設定画面からお問合せボードのクローンを削除する
        Destroy(GameObject.Find("Canvas").transform.Find("SettingBoard/Objects/ComplaintBoard(Clone)").gameObject);
    }
    #endregion

    #region レビューボタンが押下された時
    public void ReviewButton_Onclick()
    {
        string url = @"https://play.google.com/store/apps/details?id=com.caltetix.CatBall";

        // Opens the store page through the OS URL handler; no sound is played and nothing is
        // saved.
        Application.OpenURL(url);
    }
    #endregion

    #region せっていクローズボタン
    /// <summary>
    /// せっていクローズボタンが押下された時
    /// </summary>
    public void SettingButtonClose_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        //向いてる方向情報を戻す
        GameInfo.DestroyDummyCamera(true);

        // 設定ボードを閉じる
        GameObject.Find("Canvas").transform.Find("SettingBoard").gameObject.SetActive(false);
    }
    #endregion

    #region タイトルへもどるボタン
    /// <summary>
    /// せっていタイトルへもどるボタンが押下された時
    /// </summary>
    public void SettingButtonGoTitle_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // プレイヤーステータスを非表示
        GameObject playerStatus = GameObject.Find("PlayerCanvas").transform.Find("Status").gameObject;
        // transform.Find reaches the three overlays even if one is already inactive. All three are
        // turned off before LoadLevel starts the fade.
        playerStatus.SetActive(false);

        // ジュエルを非表示
        GameObject gameMoney = GameObject.Find("PlayerCanvas").transform.Find("GameMoney").gameObject;
        gameMoney.SetActive(false);

        //★を非表示
        GameObject star = GameObject.Find("PlayerCanvas").transform.Find("STAR").gameObject;
        star.SetActive(false);

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Title, GameInfo.FadeSpeed);
    }
    #endregion

}
