/*
 * Holds the game's shared constants and static state: scene names, object paths, part keys, number
 * tables for levels and store items, and the player's data. Every member of GameInfo is const or
 * static, so other code reaches them through the type without an instance. Static fields keep
 * their values across scene loads, so one scene can set a value such as the quiz genre or the
 * pressed button and a later scene can read it. The two methods act on the loaded scene by finding
 * objects by name: one swaps the background sprite and remembers its name, the other removes a
 * temporary camera and puts the character back in place. The classes after it are serializable
 * shapes for user, possession, item and period records.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム情報(ストレージから取得するもの以外)
/// </summary>
public class GameInfo : SingletonMonoBehaviour<GameInfo>
{
    /// <summary>
    /// メインカメラ
    /// </summary>
    public const string MainCameraName = "Camera2D Pixel (720p)";

    /// <summary>
    /// メインキャラクタ
    /// </summary>
    public const string MainCharacterName = "Camera2D Pixel (720p)/View/mycharacter_Control/mycharacter";

    /// <summary>
    /// 背景
    /// </summary>
    public const string BackGroundName = "BackGround";

    /// <summary>
    /// フェード速度
    /// </summary>
    public const float FadeSpeed = 0.3f;

    /// <summary>
    /// アルバムのページ数
    /// </summary>
    public const int AlbumPageCnt = 4;

    /// <summary>
    /// 投票期間(日)
    /// </summary>
    public const int VotePeriodDay = 25;

    // パーツ
    public static string Parts_Hair = "hair";
    /// <summary>
    /// Each string is the key for one customizable part. The list runs from body and clothing parts
    /// through three numbered accessory slots to the background image.
    /// </summary>
    public static string Parts_Eye = "eye";
    public static string Parts_Skin = "skin";
    public static string Parts_Tops = "tops";
    public static string Parts_Bottoms = "bottoms";
    public static string Parts_Socks = "socks";
    public static string Parts_Shoes = "shoes";
    public static string Parts_Accesary1 = "Accesary1";
    public static string Parts_Accesary2 = "Accesary2";
    public static string Parts_Accesary3 = "Accesary3";
    public static string Parts_BgImage = "BgImage";

    /// <summary>
    /// スプラッシュ
    /// </summary>
    public const string Scene_Splash = "00_splash";

    /// <summary>
    /// データチェック
    /// </summary>
    public const string Scene_DataCheck = "01_datacheck";

    /// <summary>
    /// タイトル
    /// </summary>
    public const string Scene_Title = "02_title";

    /// <summary>
    /// メニュー
    /// </summary>
    public const string Scene_Menu = "03_menu";

    /// <summary>
    /// 着せ替え
    /// </summary>
    public const string Scene_Dressup = "04_dressup";

    /// <summary>
    /// ショッピング
    /// </summary>
    public const string Scene_Shopping = "05_shopping";

    /// <summary>
    /// ストア
    /// </summary>
    public const string Scene_Store = "06_store";

    /// <summary>
    /// クイズメニュー
    /// </summary>
    public const string Scene_QuizMenu = "07_quizMenu";

    /// <summary>
    /// クイズ
    /// </summary>
    public const string Scene_Quiz = "08_quiz";

    /// <summary>
    /// クイズランキング
    /// </summary>
    public const string Scene_QuizRanking = "09_quizRanking";

    /// <summary>
    /// ステージ
    /// </summary>
    public const string Scene_Stage = "10_stage";

    /// <summary>
    /// ステージ(ボーナス試験)
    /// </summary>
    public const string Scene_StageExamination = "11_stageExamination";

    /// <summary>
    /// ステージ(ランキング)
    /// </summary>
    public const string Scene_StageRanking = "12_stageRanking";

    /// <summary>
    /// ミニゲーム
    /// </summary>
    public const string Scene_MiniGame = "13_miniGame";

    /// <summary>
    /// 使う予定の無いアニメーションたち (アニメータのアニメーションの実体を IDLE としている為)
    /// </summary>
    public const int Animation_happy = 0;
    public const int Animation_joy = 1;
    public const int Animation_unhappy = 2;
    public const int Animation_waiting0 = 3;

    // ユーザデータ
    public static UserData UserData;
    /// <summary>
    /// These start null until assigned and keep their values across scene loads. BackupEquipData is
    /// a second slot of the same type, kept alongside the current EquipData.
    /// </summary>
    public static List<PossessionData> PossessionDataList;
    public static EquipData EquipData;
    public static EquipData BackupEquipData;

    /// <summary>
    /// 選択項目
    /// </summary>
    public static string SelectedQuizGenre = string.Empty;
    /// <summary>
    /// The genre starts empty and the level starts at 1 until a menu sets them. GenreList below
    /// holds the three genre keys.
    /// </summary>
    public static int SelectedQuizLevel = 1;

    /// <summary>
    /// 経験値リスト
    /// </summary>
    public static int[] ExpList = new int[]
    {
        0,20,50,90,140,200,270,350,440,540,
        650,770,900,1040,1190,1350,1520,1700,1890,2090,
        2300,2520,2750,2990,3240,3500,3770,4050,4340,4640,
        4950,5270,5600,5940,6290,6650,7020,7400,7790,8190,
        8600,9020,9450,9890,10340,10800,11270,11750,12240,12740,
        13250,13770,14300,14840,15390,15950,16520,17100,17690,18290,
        18900,19520,20150,20790,21440,22100,22770,23450,24140,24840,
        25550,26270,27000,27740,28490,29250,30020,30800,31590,32390,
        33200,34020,34850,35690,36540,37400,38270,39150,40040,40940,
        41850,42770,43700,44640,45590,46550,47520,48500,49490,50490
    };

    // ジャンルリスト(数学、国語、英語)
    public static string[] GenreList = new string[] { "math", "japanese", "english" };

    // クイズレベル
    public static string[] LevelTextList = new string[] { "すごくかんたん", "かんたん", "ふつう", "むずかしい", "もっとむずかしい" };

    // エントリー人数
    public static int EntryNum = 1;

    // 世代データ
    public static PeriodData PeriodData;

    // エントリーデータ
    public static List<EntryData> EntryData;

    // 押されたボタン名
    public static string PressedButton = string.Empty;

    // 自分の順位(文字列で決め打ち)
    public static string MyRank;

    // 世代投票回数
    public static string MyVote;

    // 次回までの日数
    public static string NextEntry;

    // 背景
    public static string BackUpBackGround = string.Empty;

    // 報酬データ(キャッシュ)
    public static ItemData Prize_cache;

    // 報酬データリスト
    public static List<ItemData> BackGroundList = new List<ItemData>();

    /// <summary>
    /// IAPのproductIdと、起動時に表示するStoreページ
    /// イベント等でIDが変わることを考慮し、数字のIDと紐づけを行う
    /// ※StoreのItemsに設定されている product ids の順番と同じであることに注意
    /// </summary>
    public static int ActiveStore = 0;

    /// <summary>
    /// 商品IDリスト
    /// </summary>
    public static int[] ItemIdList = new int[]
    {
        4200,
        24000,
        48600,
        150000,
        300000
    };

    /// <summary>
    /// スターリスト
    /// </summary>
    public static int[] ItemIdInfo = new int[]
    {
        0,
        3000,
        10800,
        45000,
        125700
    };

    /// <summary>
    /// 課金のスター情報
    /// </summary>
    public static int[] IAPStarInfo = new int[]
    {
        30,
        180,
        400,
        1250,
        2500
    };

    /// <summary>
    /// 価格リスト
    /// </summary>
    public static int[] PriceList = new int[]
    {
        120,
        600,
        1080,
        3000,
        5000
    };

    /// <summary>
    /// 背景を設定する
    /// </summary>
    public static void SetBackGround(string bgName)
    {
        // The background is looked up by name on each call, so this works in any loaded scene that
        // has an object named BackGround.
        GameObject backGround = GameObject.Find(BackGroundName);
        // The sprite path is built from the name: bgName "x" loads Images/bg/x from a Resources
        // folder.
        backGround.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/bg/" + bgName);
        // This runs after the swap, so the sprite that was just replaced is no longer referenced
        // by the renderer and can be released from memory.
        Resources.UnloadUnusedAssets();
        // The name is recorded only after the sprite is set, so BackUpBackGround matches the
        // background on screen.
        BackUpBackGround = bgName;
    }

    /// <summary>
    /// ダミーカメラを削除し、キャラクタの表示を元に戻す
    /// </summary>
    public static void DestroyDummyCamera(bool visible)
    {
        // Destroy takes effect at the end of the frame, not immediately.
        Destroy(GameObject.Find("DummyCamera"));
        // Find ignores inactive objects, so a hidden character is reached through the camera.
        GameObject character = GameObject.Find(MainCameraName).transform.Find("View/mycharacter_Control/mycharacter").gameObject;
        // The child path is MainCharacterName without its leading camera name. visible then
        // decides whether the character shows.
        character.SetActive(visible);
        // Position and scale are restored on the parent control object, not on the character
        // itself: offset (-0.5, -0.8) and a scale of 0.005 in x and y.
        character.transform.parent.localPosition = new Vector3(-0.5f, -0.8f, 0f);
        character.transform.parent.localScale = new Vector3(0.005f, 0.005f, 0f);
        // The camera goes back to its parent's origin, which clears any earlier offset.
        GameObject.Find(MainCameraName).transform.localPosition = new Vector3(0f, 0f, 0f);
    }
}

/// <summary>
/// ユーザデータ構成
/// </summary>
[System.Serializable]
public class UserData
{
    /// <summary>
    /// Public fields are what Unity's serializer and JsonUtility read and write. The initializers
    /// give a fresh instance its starting values, e.g. StudyLevel 1, Juwel 0 and VoteCount 10.
    /// </summary>
    public int UserId;
    public string UserName = string.Empty;
    public int StudyLevel = 1;
    public int StudyPoint = 0;
    public int Juwel = 0;
    public int StarCount = 0;
    public int StudyBonusCount = 0;
    public bool LoginFlg = false;
    /// <summary>
    /// Dates are kept as strings and are not parsed here.
    /// </summary>
    public string CreateDate;
    public string UpdateDate;
    public int VoteCount = 10;
    public int BgmSetting;
    public int Stage_AdMovieState;
    public bool showAdButtonOK;

    /// <summary>
    /// UnityAdsの動画の状態
    /// 0:動画視聴開始、1:動画視聴完了
    /// </summary>
    public int Stage_UnityAdMovieState;

    /// <summary>
    /// UnityAdsのボタンの表示OK
    /// </summary>
    public bool showUnityAdButtonOK;
}

/// <summary>
/// 所持データ構成
/// </summary>
[System.Serializable]
public class PossessionData
{
    /// <summary>
    /// An owned item is identified by the pair ItemType and ItemId, the same two string fields that
    /// ItemData carries.
    /// </summary>
    public string ItemType;
    public string ItemId;
}

/// <summary>
/// 報酬データ構成
/// </summary>
[System.Serializable]
public class ItemData
{
    public string ItemType;
    public string ItemId;
    public string ItemName;
    public int Price;
    public int ReleaseLevel;

    /// <summary>
    /// Viewで書き換えを行うクラスをコピーしたい場合に使用
    /// </summary>
    public ItemData Clone()
    {
        // Every field is a string or an int, so changing a field on the copy leaves the original
        // unchanged.
        return new ItemData
        {
            ItemId = ItemId,
            ItemType = ItemType,
            ItemName = ItemName,
            Price = Price,
            ReleaseLevel = ReleaseLevel
        };
    }
}

/// <summary>
/// PlayerPrefs保存キー情報
/// </summary>
public class SaveKey : SingletonMonoBehaviour<SaveKey>
{
    /// <summary>
    /// These are constants, so they are read through the type name and no instance is needed to use
    /// them.
    /// </summary>
    public const string UserId = "UserId";
    public const string LoginBonus = "LoginBonus";
    public const string EquipData = "EquipData";
    public const string FavoriteList = "FavoriteList";
    public const string BgmSetting = "BgmSetting";
}

/// <summary>
/// Serializable so JsonUtility can fill its public fields. The period bounds stay strings and are
/// not parsed here.
/// </summary>
[System.Serializable]
public class PeriodData
{
    public int Period;
    public string PeriodFrom;
    public string PeriodTo;
}
