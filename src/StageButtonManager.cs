/*
 * Runs the stage screen's ranking entry. It checks that the player is dressed and, for an existing
 * entry, asks before withdrawing it. It then fills the album from saved favorite pictures and
 * submits the current outfit to the server for this period or the next. Days after VotePeriodDay
 * count toward the next period. A withdrawal deletes the entry, pays jewels for its likes and
 * reopens the album. After a current-period entry or a withdrawal, the rank and like count are
 * fetched from DBAccessManager and shown on InfomationBoard_B.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;

public class StageButtonManager : MonoBehaviour
{
    /// <summary>
    /// エントリーボタンが押下された時
    /// </summary>
    public void EntryButton_OnClick()
    {
        //未装備状態かチェック
        if (GameInfo.EquipData.EquipHair.Equals("0001") && GameInfo.EquipData.EquipTops.Equals("0001")
                && GameInfo.EquipData.EquipBottoms.Equals("0001") && GameInfo.EquipData.EquipSocks.Equals("0001") && GameInfo.EquipData.EquipShoes.Equals("0001"))
        {
            // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
            GameObject msgBox = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
            // Reached only when all five compared slots hold "0001". Eye, skin and accessories are
            // not checked.
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("きがえをしてから\nエントリーしてね。", null);
            return;
        }

        //エントリー済みの場合、確認画面を挟む
        bool showMessageBox = false;
        // With VotePeriodDay 20, an already ranked player is asked first on the 15th but goes
        // straight to the album on the 21st. CancelEntry is passed as the first callback of the
        // Yes/No box.
        if (!GameInfo.MyRank.Equals(string.Empty) && DateTime.Now.Day <= GameInfo.VotePeriodDay)
        {
            // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
            GameObject msgBox2 = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;
            msgBox2.GetComponent<MessageBoxManager>().Initialize_YesNo("※これまでのいいね！が\nなくなります。\nいいですか？", CancelEntry, null);

            showMessageBox = true;
        }

        if (!showMessageBox)
        {
            //エントリーボタンを表示
            GameObject.Find("Canvas").transform.Find("GoEntryButton").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("MyAlbum").gameObject.SetActive(true);

            Transform albumContent = GameObject.Find("Canvas/MyAlbum/Content").transform;
            string filePath = string.Empty;

            // Slot numbers follow child order starting at 1: the first child loads favorite01.png
            // and the tenth loads favorite10.png.
            int i = 1;
            int cntAlbum = 0;
            foreach (Transform t in albumContent)
            {
                //ファイルの生成
                filePath = Path.Combine(Application.persistentDataPath, "Images/favorite" + string.Format("{0:D2}", i) + ".png");
                // A null sprite means no picture for that slot, and the slot's image is left as it
                // was.
                Sprite loadSprite = DressUpManager.TextureToSprite(filePath);

                //取得に成功かつキャプチャ出来上がっていたら,Spriteを入れる
                if (loadSprite != null)
                {
                    cntAlbum++;
                    t.Find("CaptureImage").GetComponent<Image>().enabled = true;
                    t.Find("CaptureImage").GetComponent<Image>().sprite = loadSprite;
                }

                i++;
            }

            //ファイルがひとつもなかったら、消す
            if (cntAlbum == 0)
            {
                // The album closes again, but GoEntryButton stays visible, so entry is still
                // possible.
                GameObject.Find("Canvas").transform.Find("MyAlbum").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// アルバムをロードする
    /// </summary>
    public void LoadAlbum()
    {
        //エントリーボタンを表示
        GameObject.Find("Canvas").transform.Find("GoEntryButton").gameObject.SetActive(true);
        // Loads the same files as EntryButton_OnClick but without counting them, so the album
        // stays open even when nothing loads. DeleteEntry calls it after a withdrawal.
        GameObject.Find("Canvas").transform.Find("MyAlbum").gameObject.SetActive(true);

        Transform albumContent = GameObject.Find("Canvas/MyAlbum/Content").transform;
        string filePath = string.Empty;

        int i = 1;
        foreach (Transform t in albumContent)
        {
            //ファイルの生成
            filePath = Path.Combine(Application.persistentDataPath, "Images/favorite" + string.Format("{0:D2}", i) + ".png");
            Sprite loadSprite = DressUpManager.TextureToSprite(filePath);

            //取得に成功かつキャプチャ出来上がっていたら,Spriteを入れる
            if (loadSprite != null)
            {
                t.Find("CaptureImage").GetComponent<Image>().enabled = true;
                t.Find("CaptureImage").GetComponent<Image>().sprite = loadSprite;
            }

            i++;
        }
    }

    /// <summary>
    /// OKボタンが押下された時
    /// </summary>
    public void GoEntryButton_OnClick()
    {
        StageEntry();
    }

    /// <summary>
    /// ステージエントリー
    /// </summary>
    private void StageEntry()
    {
        // 入力された投稿データを取得し、DBへ登録する
        StartCoroutine("AddEntry");
    }

    /// <summary>
    /// エントリー追加を行う
    /// </summary>
    private IEnumerator AddEntry()
    {
        //エントリーデータを作成してDBに登録
        EntryData entry = new EntryData();

        // With VotePeriodDay 20 and Period 5, entering on the 25th files the entry under Period 6.
        entry.Period = GameInfo.PeriodData.Period;

        if (DateTime.Now.Day > GameInfo.VotePeriodDay)
        {
            entry.Period += 1;
        }

        entry.UserId = GameInfo.UserData.UserId;
        entry.UserName = GameInfo.UserData.UserName;
        entry.Hair = GameInfo.EquipData.EquipHair;
        entry.Eye = GameInfo.EquipData.EquipEye;
        entry.Skin = GameInfo.EquipData.EquipSkin;
        entry.Tops = GameInfo.EquipData.EquipTops;
        entry.Bottoms = GameInfo.EquipData.EquipBottoms;
        entry.Socks = GameInfo.EquipData.EquipSocks;
        entry.Shoes = GameInfo.EquipData.EquipShoes;
        entry.Accesary1 = GameInfo.EquipData.EquipAccesary1;
        entry.Accesary2 = GameInfo.EquipData.EquipAccesary2;
        entry.Accesary3 = GameInfo.EquipData.EquipAccesary3;

        if (DateTime.Now.Day > GameInfo.VotePeriodDay)
        {
            // A coroutine started by name must match the method name exactly and takes at most one
            // argument, so renaming a target only fails at run time.
            yield return StartCoroutine("UpdateEntryDataNextMonth", entry);
        }
        else
        {
            yield return StartCoroutine("InsertEntryTable", entry);
        }
        // On a database error no message is shown and the album stays open.
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }

        // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
        GameObject msgBox = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;

        // Only the current-period message passes AfterEntry, so only that path refreshes the rank
        // board.
        if (DateTime.Now.Day > GameInfo.VotePeriodDay)
        {
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("ランキングに\nさんかしました！\nらいげつの1日から\nはじまるよ", null);
        }
        else
        {
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("ランキングに\nさんかしました！", AfterEntry);
        }
        GameObject.Find("Canvas").transform.Find("MyAlbum").gameObject.SetActive(false);
    }

    /// <summary>
    /// Inserts the entry, then re-reads this user's entry data. A failed insert skips the re-read
    /// and leaves ErrFlg set for AddEntry to see.
    /// </summary>
    private IEnumerator InsertEntryTable(EntryData entryData)
    {
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.InsertEntryData(entryData));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }

        // エントリー済みかどうかチェック　ここから---------------
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.GetEntryData(GameInfo.UserData.UserId));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
        // --------------------
    }

    /// <summary>
    /// 翌月分のエントリーを登録し直す
    /// </summary>
    private IEnumerator UpdateEntryDataNextMonth(EntryData entryData)
    {
        // 削除の処理
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.DeleteEntryData(GameInfo.UserData.UserId, entryData.Period));

        // The delete uses entryData.Period, which AddEntry already moved to the next period. So it
        // clears any earlier entry for that same period before this insert.
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.InsertEntryData(entryData));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
    }

    /// <summary>
    /// エントリー取消
    /// </summary>
    private void CancelEntry()
    {
        StartCoroutine("DeleteEntry");
    }

    private IEnumerator DeleteEntry()
    {
        yield return StartCoroutine("DeleteEntryTable");
        // On a database error nothing is refunded and no message is shown.
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }

        // メッセージボックスをインスタンス化し、メッセージ表示処理を実行する
        GameObject msgBox = Instantiate(Resources.Load("Prefabs/MessageBox")) as GameObject;

        // MyVote holds the like count as text, and int.Parse throws if it is not a whole number.
        int reward = int.Parse(GameInfo.MyVote);
        if (reward > 0)
        {
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("さんかをとりけしました。\n\nいいねのかずの\nジュエルをゲットしたよ", AfterEntry);

            // Each like is worth 100 jewels, so 7 likes give 700. The total is saved on the server.
            GameInfo.UserData.Juwel += reward * 100;
            // The message box is already showing while this save runs; LoadAlbum waits until it
            // finishes.
            yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.UpdateUserData());
        }
        else
        {
            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("さんかをとりけしました。", AfterEntry);
        }

        LoadAlbum();
    }

    private IEnumerator DeleteEntryTable()
    {
        // Deletes only the entry for the current period, then re-reads entry data, stopping early
        // on a server error.
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.DeleteEntryData(GameInfo.UserData.UserId, GameInfo.PeriodData.Period));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }

        // エントリー済みかどうかチェック　ここから---------------
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.GetEntryData(GameInfo.UserData.UserId));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
        // --------------------
    }

    private void AfterEntry()
    {
        // Used as the message-box callback after a current-period entry or a withdrawal.
        StartCoroutine("GetMyRank");
    }

    /// <summary>
    /// 自分の順位データを取得する
    /// </summary>
    private IEnumerator GetMyRank()
    {
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.GetMyRank(GameInfo.UserData.UserId, GameInfo.PeriodData.Period));
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }

        // 順位といいね！の数を表示する
        GameObject infoBoard = GameObject.Find("Canvas").transform.Find("InfomationBoard_B").gameObject;

        // An empty or null rank shows "未エントリー" with no like text. Otherwise MyRank "3" and MyVote
        // "7" give "3 位" and "いいね！： 7".
        infoBoard.transform.Find("RankText").GetComponent<Text>().text = string.IsNullOrEmpty(GameInfo.MyRank) ? "未エントリー" : GameInfo.MyRank + " 位";
        infoBoard.transform.Find("EvaluationText").GetComponent<Text>().text = string.IsNullOrEmpty(GameInfo.MyRank) ? string.Empty : "いいね！： " + GameInfo.MyVote;

        // エントリーボタンを非表示にする
        if (!GameInfo.MyRank.Equals(string.Empty))
        {
            // The button is hidden only when a rank exists and is never re-shown here.
            GameObject.Find("Canvas").transform.Find("GoEntryButton").gameObject.SetActive(false);
        }
    }

    //ランキングボタンを押下したとき
    public void RankingButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // シーンの読み込み完了にあわせて処理を行う
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_StageRanking, GameInfo.FadeSpeed);
    }

    //プレゼント受け取りボタンを押下した時
    public void PresentButton_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // プレゼントボードをアクティブに
        GameObject.Find("Canvas").transform.Find("PresentBoard").gameObject.SetActive(true);
    }
    /// <summary>
    /// Closing plays no sound, unlike opening.
    /// </summary>
    public void PresentBoardClose_OnClick()
    {
        // プレゼント受け取りボードを閉じる
        GameObject.Find("Canvas").transform.Find("PresentBoard").gameObject.SetActive(false);
    }

    public void PresentButtonUityAds_OnClick()
    {
        //効果音
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // プレゼントボードをアクティブに
        GameObject.Find("Canvas").transform.Find("PresentBoardUnityAds").gameObject.SetActive(true);
    }
    /// <summary>
    /// Closes PresentBoardUnityAds, the counterpart of PresentButtonUityAds_OnClick, again without
    /// a sound.
    /// </summary>
    public void PresentBoardCloseUityAds_OnClick()
    {
        // プレゼント受け取りボードを閉じる
        GameObject.Find("Canvas").transform.Find("PresentBoardUnityAds").gameObject.SetActive(false);
    }
}
