/*
 * Sends each game server call as a single form POST through Request. Request clears ErrFlg, posts
 * to ServerUrl plus the api path, and on failure logs and sets ErrFlg; otherwise it stores the
 * body in resultText. The public coroutines build their forms and yield Request. On success they
 * parse resultText with JsonUtility into GameInfo fields, or, for lists, yield the parsed list as
 * their last value. Callers run them with StartCoroutine and must check ErrFlg as soon as each
 * finishes, since the next call resets it and overwrites resultText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲームサーバへのアクセス(1回の呼び出しで1回のHTTPリクエスト)
/// 一覧を返すものは最後に yield したリストが結果になる(呼び出し元は coroutine.Current で受け取る)
/// </summary>
public class DBAccessManager : SingletonMonoBehaviour<DBAccessManager>
{
    /// <summary>
    /// ゲームサーバのURL(この端末のサーバを指す)
    /// </summary>
    public string ServerUrl = "http://localhost:8080/";

    /// <summary>
    /// エラーフラグ(各呼び出しの開始時にfalse、通信失敗時にtrue)
    /// </summary>
    public bool ErrFlg = false;

    // 受信したテキスト
    private string resultText;

    void Awake()
    {
        // ゲーム中ずっと使う
        if (CheckInstance())
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    #region ユーザ
    /// <summary>
    /// 新規ユーザを登録し、ユーザIDを保存する
    /// </summary>
    public IEnumerator InsertUserData()
    {
        // The user/insert response is parsed as a full UserData, and its UserId becomes the saved
        // identity.
        yield return Request("user/insert", new WWWForm());
        if (ErrFlg) { yield break; }
        GameInfo.UserData = JsonUtility.FromJson<UserData>(resultText);
        // Saving the id at once under SaveKey.UserId means later starts read a non-zero id and
        // skip registration.
        SaveData.SetInt(SaveKey.UserId, GameInfo.UserData.UserId);
        SaveData.Save();
    }

    /// <summary>
    /// ユーザデータを取得する
    /// </summary>
    public IEnumerator GetUserData(int userId)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        yield return Request("user/get", form);
        if (ErrFlg) { yield break; }
        GameInfo.UserData = JsonUtility.FromJson<UserData>(resultText);
    }

    /// <summary>
    /// ユーザデータを更新する
    /// </summary>
    public IEnumerator UpdateUserData()
    {
        WWWForm form = new WWWForm();
        // The whole current GameInfo.UserData goes up as one JSON field; nothing is parsed back,
        // so ErrFlg is the only result.
        form.AddField("UserData", JsonUtility.ToJson(GameInfo.UserData));
        yield return Request("user/update", form);
    }

    /// <summary>
    /// 今日のログインボーナスを受け取ったことを、ボーナス分のユーザデータと一緒に登録する
    /// </summary>
    public IEnumerator UpdateLoginFlg(int userId)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        // The id and the whole GameInfo.UserData JSON travel in one request, and ErrFlg is the
        // only result.
        form.AddField("UserData", JsonUtility.ToJson(GameInfo.UserData));
        yield return Request("user/login", form);
    }
    #endregion

    #region マスタ
    /// <summary>
    /// NGワードリストを取得する
    /// </summary>
    public IEnumerator GetDirtyWord()
    {
        yield return Request("dirtyword", new WWWForm());
        if (ErrFlg) { yield break; }
        // Yielding the parsed list as the final value leaves it in the enumerator's Current, which
        // is where a caller holding this IEnumerator picks it up; on error no list is yielded, so
        // ErrFlg must be checked first.
        yield return Utility.ListFromJson<DirtyWordData>(resultText);
    }

    /// <summary>
    /// ストアのラインナップを取得する
    /// </summary>
    public IEnumerator GetShopLinenapList(string lineup)
    {
        WWWForm form = new WWWForm();
        form.AddField("Lineup", lineup);
        yield return Request("lineup", form);
        if (ErrFlg) { yield break; }
        yield return Utility.ListFromJson<ItemData>(resultText);
    }

    /// <summary>
    /// ミニゲームの景品リストを取得する
    /// </summary>
    public IEnumerator GetPrizeItemList()
    {
        yield return Request("prize", new WWWForm());
        if (ErrFlg) { yield break; }
        yield return Utility.ListFromJson<ItemData>(resultText);
    }

    /// <summary>
    /// 現在の期間を取得する
    /// </summary>
    public IEnumerator GetPeriodData()
    {
        yield return Request("period", new WWWForm());
        if (ErrFlg) { yield break; }
        // GameInfo.PeriodData is replaced only on success; TitleButtonManager reads its Period
        // right after this call to request the rank.
        GameInfo.PeriodData = JsonUtility.FromJson<PeriodData>(resultText);
    }
    #endregion

    #region 所持アイテム
    /// <summary>
    /// 所持アイテムを登録する(アイテムIDは4桁の文字列にする)
    /// </summary>
    public IEnumerator InsertPossesionItem(int userId, int itemId, string itemType)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        // D4 pads the id with leading zeros to four digits, so item 7 is sent as "0007" and 1234
        // as "1234"; ids above 9999 keep all their digits.
        form.AddField("ItemId", itemId.ToString("D4"));
        form.AddField("ItemType", itemType);
        yield return Request("possession/insert", form);
    }

    /// <summary>
    /// 所持アイテムリストを取得する
    /// </summary>
    public IEnumerator GetPossesionItemList(int userId)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        yield return Request("possession/list", form);
        if (ErrFlg) { yield break; }
        GameInfo.PossessionDataList = Utility.ListFromJson<PossessionData>(resultText);
    }
    #endregion

    #region エントリー
    /// <summary>
    /// エントリーを登録する
    /// </summary>
    public IEnumerator InsertEntryData(EntryData entry)
    {
        WWWForm form = new WWWForm();
        form.AddField("EntryData", JsonUtility.ToJson(entry));
        yield return Request("entry/insert", form);
    }

    /// <summary>
    /// エントリーを削除する
    /// </summary>
    public IEnumerator DeleteEntryData(int userId, int period)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        form.AddField("Period", period);
        yield return Request("entry/delete", form);
    }

    /// <summary>
    /// 自分のエントリーを取得する
    /// </summary>
    public IEnumerator GetEntryData(int userId)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        yield return Request("entry/list", form);
        if (ErrFlg) { yield break; }
        GameInfo.EntryData = Utility.ListFromJson<EntryData>(resultText);
    }

    /// <summary>
    /// 期間内の自分の順位といいね！の数を取得する(未エントリーの場合、順位は空)
    /// </summary>
    public IEnumerator GetMyRank(int userId, int period)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserId", userId);
        form.AddField("Period", period);
        yield return Request("rank", form);
        if (ErrFlg) { yield break; }
        // Both fields are read as strings and copied unchanged, so an empty rank needs no special
        // case.
        RankData rank = JsonUtility.FromJson<RankData>(resultText);
        GameInfo.MyRank = rank.MyRank;
        GameInfo.MyVote = rank.MyVote;
    }
    #endregion

    #region 通信
    /// <summary>
    /// サーバにリクエストを送り、結果のテキストを受け取る
    /// </summary>
    private IEnumerator Request(string api, WWWForm form)
    {
        // Resetting here means ErrFlg reflects only the latest request.
        ErrFlg = false;
        WWW www = new WWW(ServerUrl + api, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("DBAccess " + api + ": " + www.error);
            ErrFlg = true;
            yield break;
        }
        // resultText is set only on success, so after a failure it still holds the previous
        // response; the callers above skip parsing when ErrFlg is set.
        resultText = www.text;
    }

    /// <summary>
    /// 順位データ構成
    /// </summary>
    [System.Serializable]
    public class RankData
    {
        public string MyRank;
        public string MyVote;
    }
    #endregion
}
