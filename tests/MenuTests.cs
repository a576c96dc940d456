/*
 * Runs the game from splash to the menu scene, then drives the menu's button handlers directly and
 * checks what they change: visible objects, the music source, static GameInfo fields, saved keys
 * and the server's user records. Several tests add hand-built prefabs or objects first, because
 * the handlers look those children up by path. Server failures are produced by pointing the client
 * at loopback port 1. Restart keeps the same data folder, so it shows what a new launch reads back
 * from saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Background, settings and sound, player name, contact, navigation, debug menu.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void BackgroundCyclesAndShowsAgainAfterARestart()
    {
        var menu = StartMenu();
        var seen = new List<string>();
        // Presses start from bg_01, so 13 presses give bg_02 to bg_12 (Range(2, 11) is those 11
        // numbers), then wrap to bg_00 and back to bg_01.
        for (int i = 0; i < 13; i++)
        {
            menu.BGChangeButton_OnClick();
            seen.Add(Find("BgImage").GetComponent<Image>().sprite.name);
        }
        Assert.Equal(Enumerable.Range(2, 11).Concat(new[] { 0, 1 }).Select(n => "bg_" + n.ToString("D2")), seen);
        // The backup equip data keeps only the number, without the "bg_" prefix, and after the
        // full cycle that number is "01" again.
        Assert.Equal("01", GameInfo.BackupEquipData.EquipBgImage);

        // A relaunch on the same data folder must show the stored background, not only the value
        // held in memory.
        Restart();
        StartGame();
        Assert.Equal("bg_01", Find("BgImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SettingsBoardAndSound()
    {
        var menu = StartMenu();
        var bgm = AudioManager.Instance.GetComponent<AudioSource>();
        const string icons = "Canvas/SettingBoard/Objects/ButtonList/SoundButton/";
        Assert.True(bgm.isPlaying);
        menu.SettingButton_OnClick();
        Assert.True(Find("Canvas/SettingBoard").activeSelf);
        // Opening the settings board hides the main character; closing it shows the character
        // again.
        Assert.False(FindAny(GameInfo.MainCharacterName).activeSelf);
        Assert.False(FindAny(icons + "mute").activeSelf);

        // Each press toggles the sound: the first stops the music and swaps the icons, the second
        // restarts it with the menu clip, and the third leaves it muted before the board closes.
        menu.SoundButton_OnClick();
        Assert.False(bgm.isPlaying);
        Assert.True(FindAny(icons + "mute").activeSelf);
        Assert.False(FindAny(icons + "default").activeSelf);
        menu.SoundButton_OnClick();
        Assert.True(bgm.isPlaying);
        Assert.Equal("menu", bgm.clip.name);
        Assert.True(FindAny(icons + "default").activeSelf);
        menu.SoundButton_OnClick();

        menu.SettingButtonClose_OnClick();
        Assert.False(Find("Canvas").transform.Find("SettingBoard").gameObject.activeSelf);
        Assert.True(Find(GameInfo.MainCharacterName).activeSelf);

        // The test forces 0 here and then expects the title scene to have set it back to 1 by its
        // first frame.
        AudioManager.Instance.BgmSetting = 0;
        menu.SettingButtonGoTitle_OnClick();
        // The status, money and star objects are hidden at the moment of the press, before the
        // title scene has loaded.
        foreach (string hidden in new[] { "Status", "GameMoney", "STAR" })
            Assert.False(Find("PlayerCanvas").transform.Find(hidden).gameObject.activeSelf);
        Until(() => Scene == "02_title");
        Frames();
        Assert.Equal(1, AudioManager.Instance.BgmSetting);
    }

    [Fact]
    public void PlayerNameIsCheckedAndSaved()
    {
        var menu = StartMenu();
        // The board prefab gets only the children the menu code looks up; OKButton2 starts hidden
        // so its activation after saving can be checked.
        var prefab = Resources.AddPrefab("Prefabs/UserInfoBoard");
        Add<Text>("UserNameInBox/UserID", prefab);
        Add<InputField>("UserNameInBox/InputField", prefab);
        Add<Text>("UserNameInBox/UserName", prefab);
        Obj("UserNameInBox/OKButton2", prefab).SetActive(false);
        menu.SettingButton_OnClick();
        menu.UserImfoButton_Onclick();
        const string board = "Canvas/SettingBoard/Objects/UserInfoBoard(Clone)/UserNameInBox/";
        // The support code is the user id padded to eight digits, e.g. id 42 gives
        // "SupportCode:00000042".
        Assert.Equal("SupportCode:" + GameInfo.UserData.UserId.ToString("D8"), Find(board + "UserID").GetComponent<Text>().text);

        var ok = Add<MenuButtonManager>("Canvas/NameOK");
        var input = Find(board + "InputField").GetComponent<InputField>();
        // Both inputs are rejected with a message box and leave the name empty: the first is
        // refused even with a space inside it, and the second holds only half-width and full-width
        // spaces and line breaks.
        foreach (var (name, message) in new[] { ("ば か", "その名前は使えません"), (" 　\r\n", "名前を入力してください。") })
        {
            input.text = name;
            ok.OKButton_OnClick();
            Frames(3);
            Assert.Equal(message, BoxText());
            Answer("OKButton");
            Assert.Equal(string.Empty, GameInfo.UserData.UserName);
        }

        // Spaces and the newline are stripped, so this input is saved as "ゆい"; the first press
        // goes to an unreachable port and must not set the name locally.
        input.text = "ゆ い\n";
        string url = DBAccessManager.Instance.ServerUrl;
        DBAccessManager.Instance.ServerUrl = "http://127.0.0.1:1/";
        ok.OKButton_OnClick();
        Frames(3);
        Assert.Equal(string.Empty, GameInfo.UserData.UserName);
        DBAccessManager.Instance.ServerUrl = url;
        ok.OKButton_OnClick();
        Frames(3);
        Assert.Equal("ゆい", GameInfo.UserData.UserName);
        // The accepted name must appear in the server record, the player status and the board
        // label alike.
        Assert.Equal("ゆい", Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).UserName);
        Assert.Equal("ゆい", Find("PlayerCanvas/Status/PlayerName").GetComponent<Text>().text);
        Assert.Equal("なまえ  :  ゆい", Find(board + "UserName").GetComponent<Text>().text);
        Assert.False(FindAny(board + "InputField").activeSelf);
        Assert.True(Find(board + "OKButton2").activeSelf);

        // Closing destroys the cloned board rather than hiding it, so Find returns null.
        menu.SettingUserInfoClose_OnClick();
        Frames();
        Assert.Null(Find("Canvas/SettingBoard/Objects/UserInfoBoard(Clone)"));
    }

    [Fact]
    public void ContactMailAndReview()
    {
        var menu = StartMenu();
        // The complaint board prefab needs only the text the menu fills with the support address.
        Add<TMPro.TextMeshProUGUI>("ComplaintInBox/ComplaintButtonList/ComplaintText", Resources.AddPrefab("Prefabs/ComplaintBoard"));
        menu.SettingButton_OnClick();
        menu.ComplaintButton_Onclick();
        const string board = "Canvas/SettingBoard/Objects/ComplaintBoard(Clone)";
        Assert.EndsWith("support.android@support-mail.example",
            Find(board + "/ComplaintInBox/ComplaintButtonList/ComplaintText").GetComponent<TMPro.TextMeshProUGUI>().text);

        // Each of the three buttons opens a mailto URL whose subject names its own category.
        var mails = new (Action, string)[] { (menu.FailureButton_Onclick, "不具合"), (menu.OpinionButton_Onclick, "ご意見・ご要望"), (menu.OtherwiseButton_Onclick, "その他") };
        foreach (var (press, subject) in mails)
        {
            press();
            string url = Application.OpenedURLs.Last();
            Assert.StartsWith("mailto:support.android@support-mail.example?subject=", url);
            // The URL carries no '+' and no raw space, yet the unescaped text contains spaces, so
            // spaces must be encoded as %20.
            Assert.DoesNotContain("+", url);
            Assert.DoesNotContain(" ", url);
            string text = Uri.UnescapeDataString(url);
            Assert.Contains("?subject=【きらプリ】  " + subject + "&body=返信のメールは｢support.android@support-mail.example｣", text);
            // Here the id is "000" followed by the plain id, not a fixed eight-digit field: id 42
            // gives "00042".
            Assert.Contains("お客様ID   : 000" + GameInfo.UserData.UserId + "\n", text);
            Assert.Contains("Device   : Stand-in device\n", text);
            Assert.Contains("Ver      : 1.0.0\n", text);
        }

        menu.ComplaintButtonClose_OnClick();
        Frames();
        Assert.Null(Find(board));
        menu.ReviewButton_Onclick();
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedURLs.Last());
    }

    [Fact]
    public void MenuButtonsGoToTheirScenes()
    {
        var menu = StartMenu();
        // After each scene change the menu is reloaded and its manager fetched again, because the
        // old manager belonged to the unloaded scene.
        void Go(Action<MenuButtonManager> press, string scene)
        {
            press(menu);
            Until(() => Scene == scene);
            SceneManager.LoadScene("03_menu");
            Frames(2);
            menu = Find("Canvas/MenuButtons").GetComponent<MenuButtonManager>();
        }
        Go(m => m.DressupButton_OnClick(), "04_dressup");
        // The shopping button copies the current equip data into the backup and selects store 1.
        GameInfo.EquipData.EquipHair = "0002";
        Go(m => m.ShoppingButton_OnClick(), "05_shopping");
        Assert.Equal(1, GameInfo.ActiveStore);
        Assert.Equal("0002", GameInfo.BackupEquipData.EquipHair);
        Go(m => m.StudyButton_OnClick(), "07_quizMenu");

        // With zero stars the event button stays in 03_menu and shows a message; with one star it
        // loads the mini game.
        GameInfo.UserData.StarCount = 0;
        menu.EventButton_OnClick();
        Frames(30);
        Assert.Equal("★ has become 0！", BoxText());
        Assert.Equal("03_menu", Scene);
        Answer("OKButton");
        GameInfo.UserData.StarCount = 1;
        Go(m => m.EventButton_OnClick(), "13_miniGame");
    }

    [Fact]
    public void DebugMenu()
    {
        StartMenu();
        // A second saved key gives DeleteSaveData something to remove; only UserId survives, both
        // in memory and after a relaunch.
        SaveData.SetInt(SaveKey.BgmSetting, 1);
        SaveData.Save();
        var debug = Add<DebugData>("Debug");
        Add<Text>("Canvas/PlayerStatus/Level");
        Add<Image>("Canvas/PlayerStatus/ExpBar");
        debug.DeleteSaveData();
        Assert.Equal(new[] { "UserId" }, SaveData.Keys());
        Restart();
        Assert.Equal(new[] { "UserId" }, SaveData.Keys());

        // Restart emptied the scene, so the debug object and status widgets are added again.
        debug = Add<DebugData>("Debug");
        var level = Add<Text>("Canvas/PlayerStatus/Level");
        var bar = Add<Image>("Canvas/PlayerStatus/ExpBar");
        GameInfo.UserData = new UserData { Juwel = 5, LoginFlg = true };
        debug.GetMoney();
        Assert.Equal(100005, GameInfo.UserData.Juwel);
        debug.ResetMoney();
        Assert.Equal(0, GameInfo.UserData.Juwel);
        debug.ResetLoginBonus();
        Assert.False(GameInfo.UserData.LoginFlg);

        // Starting from 0 jewels, the first call reaches level 4 with 1000 jewels and a fifth of a
        // bar; the second call reaches level 6 with 2000 jewels.
        debug.AddExp100();
        Assert.Equal("やったね!\n\n レベルが 4 にあがったよ\n", BoxText());
        Assert.Equal(1000, GameInfo.UserData.Juwel);
        Assert.Equal("4", level.text);
        Assert.Equal(0.2f, bar.fillAmount, 3);
        Answer("OKButton");
        debug.AddExp100();
        Assert.Equal("6", level.text);
        Assert.Equal(2000, GameInfo.UserData.Juwel);
        debug.ResetStudyLevel();
        Assert.Equal("1", level.text);
        Assert.Equal(0f, bar.fillAmount);

        // DeletePlayer removes every key, UserId included, unlike DeleteSaveData.
        debug.DeletePlayer();
        Assert.Empty(SaveData.Keys());
        // Clearing the cache can only be observed here through the logged call name.
        debug.AssetBundleCacheClear();
        Assert.Contains("Caching.CleanCache", Debug.Messages);
    }
}
