/*
 * Runs the login on a screen touch, with touchFlg blocking repeat touches while Login runs. Login
 * registers a new user when no id is saved. It then runs the loaders from LoadList one after
 * another, stopping at the first one that sets DBAccessManager.ErrFlg. On success it fades to the
 * menu scene and leaves touchFlg set; on failure ShowError clears the flag and shows a box whose
 * OK touches again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タイトル画面：タッチでログインしてメニューへ
/// </summary>
public class TitleButtonManager : SingletonMonoBehaviour<TitleButtonManager>
{
    // ログイン中フラグ
    private bool touchFlg = false;

    #region スクリーンタッチ
    /// <summary>
    /// スクリーンがタッチされた時(ログイン中の呼び出しは無視する)
    /// </summary>
    public void Screen_OnTouch()
    {
        if (touchFlg)
        {
            return;
        }
        touchFlg = true;
        StartCoroutine("Login");
    }
    #endregion

    #region ログイン
    /// <summary>
    /// 初回は新規登録し、ユーザ・所持アイテム・期間・順位を読み込んでメニューへ
    /// </summary>
    private IEnumerator Login()
    {
        DBAccessManager db = SingletonMonoBehaviour<DBAccessManager>.Instance;
        // A saved id of 0, or no saved id at all, means this is the first start.
        int userId = SaveData.GetInt(SaveKey.UserId, 0);

        // 初回起動時はユーザ登録
        if (userId == 0)
        {
            yield return StartCoroutine(db.InsertUserData());
            if (db.ErrFlg)
            {
                ShowError();
                yield break;
            }
            userId = GameInfo.UserData.UserId;
        }

        // LoadList is lazy, so each request coroutine is created only after the previous one has
        // finished; this is why GetMyRank sees the GameInfo.PeriodData that GetPeriodData has just
        // set.
        foreach (IEnumerator load in LoadList(db, userId))
        {
            yield return StartCoroutine(load);
            if (db.ErrFlg)
            {
                ShowError();
                yield break;
            }
        }

        // メニューへ
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Menu, GameInfo.FadeSpeed);
    }

    /// <summary>
    /// 読み込む順番(順位は期間を読み込んだ後に取得する)
    /// </summary>
    private IEnumerable<IEnumerator> LoadList(DBAccessManager db, int userId)
    {
        yield return db.GetUserData(userId);
        yield return db.GetPossesionItemList(userId);
        yield return db.GetPeriodData();
        yield return db.GetMyRank(userId, GameInfo.PeriodData.Period);
    }

    /// <summary>
    /// 通信エラーを表示し、タイトルにとどまる(OKで再試行)
    /// </summary>
    private void ShowError()
    {
        touchFlg = false;
        GameObject msgBox = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"));
        msgBox.GetComponent<MessageBoxManager>().Initialize_OK("通信エラーが発生しました。", Screen_OnTouch);
    }
    #endregion
}
