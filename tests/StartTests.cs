/*
 * Drives start-up: a first launch compared with a relaunch for the same player, the once-a-day
 * login bonus, and the behaviour when the server or the asset bundle host refuses connections.
 * Each test seeds saved data or points a URL at loopback port 1, runs frames until a scene or
 * message box appears, and then checks GameInfo, the saved user id and the debug log. Calling
 * Restart and then StartGame simulates a relaunch with the same saved data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Start, daily login bonus, and the server-down error path.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartRegistersThenReloadsTheSamePlayer()
    {
        // Equipment and the BGM setting saved before the first start must show up in the running
        // game: hair0003, BgmSetting 1 and no music playing.
        SaveData.SetClass(SaveKey.EquipData, new EquipData { EquipHair = "0003" });
        SaveData.SetInt(SaveKey.BgmSetting, 1);
        SaveData.Save();
        StartGame();
        Assert.True(DataCheckShown);
        Assert.Equal("Ver.1.0.0", BuildVer);
        int id = GameInfo.UserData.UserId;
        Assert.Equal(id, SaveData.GetInt(SaveKey.UserId, 0));
        Assert.Contains("【EquipData】", Debug.Messages);
        Assert.Equal("hair0003", Find(GameInfo.MainCharacterName + "/hair").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, AudioManager.Instance.BgmSetting);
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(5, GameInfo.PossessionDataList.Count);
        Assert.Equal("0001", GameInfo.PossessionDataList[0].ItemId);
        Assert.True(GameInfo.PeriodData.Period > 0);
        Assert.Equal(string.Empty, GameInfo.MyRank);
        foreach (string shown in new[] { "STAR/ChargesButton", "STAR", "GameMoney" })
            Assert.True(Find("PlayerCanvas").transform.Find(shown).gameObject.activeInHierarchy);

        // On the relaunch, the data check is skipped, the same user id is reused and "【UserId】" is
        // logged.
        Restart();
        StartGame();
        Assert.False(DataCheckShown);
        Assert.Equal(id, GameInfo.UserData.UserId);
        Assert.Contains("【UserId】", Debug.Messages);
    }

    [Fact]
    public void LoginBonusOncePerDay()
    {
        StartGame();
        Assert.Equal("Today's login bonus!\n10 STARS GET！", BoxText());
        Assert.Equal(10, GameInfo.UserData.StarCount);
        Assert.True(Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).LoginDate.Length > 0);

        Restart();
        StartGame();
        // A second start on the same day sets LoginFlg, adds no stars and shows no message box.
        Assert.True(GameInfo.UserData.LoginFlg);
        Assert.Equal(10, GameInfo.UserData.StarCount);
        Assert.Null(Box());
    }

    [Fact]
    public void ServerDownShowsAnErrorAndStaysOnTheTitle()
    {
        SceneManagerLoad("00_splash");
        Frames();
        // Nothing listens on loopback port 1, so requests to the server fail.
        DBAccessManager.Instance.ServerUrl = "http://127.0.0.1:1/";
        Until(() => BoxText() == "通信エラーが発生しました。");
        Assert.Equal("02_title", Scene);
        Assert.True(DBAccessManager.Instance.ErrFlg);
        Assert.Null(GameInfo.UserData);
        Assert.Equal(0, SaveData.GetInt(SaveKey.UserId, 0));
        // After thirty more frames the game must still be on the title scene.
        Frames(30);
        Assert.Equal("02_title", Scene);
    }

    [Fact]
    public void FailedAssetBundleDownloadIsLoggedAndKeepsTheFlagDown()
    {
        Scenes.ServerUrl = "http://127.0.0.1:1/";
        SceneManagerLoad("01_datacheck");
        Frames(30);
        Assert.False(AssetBundleManager.Instance.DownloadCompleteFlg);
        Assert.Equal("01_datacheck", Scene);
        Assert.Contains(Debug.Messages, m => m.StartsWith("Error: AssetBundle download error"));
    }

    /// <summary>
    /// Every scene loaded after this point, including later transitions, is rebuilt by
    /// Scenes.Build; the handler is never removed.
    /// </summary>
    static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => Scenes.Build(s.name);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }
}
