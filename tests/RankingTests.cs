/*
 * Builds a stage canvas by hand and drives StageButtonManager through a ranking entry against the
 * server: a refusal without an outfit, an entry that shows rank and votes, and a cancellation that
 * refunds jewels for the votes. Requests sent to loopback port 1 must fail without opening a box
 * or changing data.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Ranking entry.</summary>
public class RankingTests : GameTest
{
    [Fact]
    public void EnterShowRankCancelWithRefund()
    {
        Managers();
        Player();
        Hidden("Canvas/GoEntryButton");
        // The album images start disabled so the capture shown after cancelling can be checked.
        for (int i = 1; i <= 4; i++) Add<Image>("Canvas/MyAlbum/Content/AlbumPage" + i + "/CaptureImage").enabled = false;
        Hidden("Canvas/MyAlbum");
        Add<Text>("Canvas/InfomationBoard_B/RankText");
        Add<Text>("Canvas/InfomationBoard_B/EvaluationText");
        Hidden("Canvas/PresentBoard");
        var stage = Add<StageButtonManager>("Canvas/Stage");
        GameObject Child(string name) => Find("Canvas").transform.Find(name).gameObject;

        // With nothing equipped, entry is refused with a message.
        stage.EntryButton_OnClick();
        Assert.Equal("きがえをしてから\nエントリーしてね。", BoxText());
        Answer("OKButton");
        GameInfo.EquipData.EquipHair = "0002";
        stage.EntryButton_OnClick();
        Assert.True(Child("GoEntryButton").activeSelf);
        Assert.False(Child("MyAlbum").activeSelf);

        string url = DBAccessManager.Instance.ServerUrl;
        // An unreachable server must leave no box and no entry.
        DBAccessManager.Instance.ServerUrl = "http://127.0.0.1:1/";
        stage.GoEntryButton_OnClick();
        Frames(5);
        Assert.Null(Box());
        DBAccessManager.Instance.ServerUrl = url;
        stage.GoEntryButton_OnClick();
        Until(() => Box() != null);
        // After the 25th the entry is filed under the next period, and the test ends after
        // checking it.
        bool late = DateTime.Now.Day > 25;
        var entry = Server.Entries.Single(e => e.UserId == GameInfo.UserData.UserId);
        Assert.Equal((GameInfo.PeriodData.Period + (late ? 1 : 0), "0002"), (entry.Period, entry.Hair));
        if (late) return;
        Assert.Equal("ランキングに\nさんかしました！", BoxText());
        Answer("OKButton");
        Assert.Equal("1 位", Find("Canvas/InfomationBoard_B/RankText").GetComponent<Text>().text);
        Assert.Equal("いいね！： 0", Find("Canvas/InfomationBoard_B/EvaluationText").GetComponent<Text>().text);
        Assert.False(Child("GoEntryButton").activeSelf);

        // Three votes refund 300 jewels on cancelling, 100 per vote.
        entry.VoteCount = 3;
        Run(DBAccessManager.Instance.GetMyRank(GameInfo.UserData.UserId, GameInfo.PeriodData.Period));
        // The saved screenshot fills the first album page once the entry is cancelled.
        Application.CaptureScreenshot("Images/favorite01.png");
        // A cancel that fails to reach the server must refund nothing.
        DBAccessManager.Instance.ServerUrl = "http://127.0.0.1:1/";
        stage.EntryButton_OnClick();
        Answer("YesButton");
        Assert.Null(Box());
        Assert.Equal(0, GameInfo.UserData.Juwel);
        DBAccessManager.Instance.ServerUrl = url;
        stage.EntryButton_OnClick();
        Assert.Equal("※これまでのいいね！が\nなくなります。\nいいですか？", BoxText());
        Answer("YesButton");
        Assert.Equal("さんかをとりけしました。\n\nいいねのかずの\nジュエルをゲットしたよ", BoxText());
        Assert.Equal(300, GameInfo.UserData.Juwel);
        Assert.Equal(300, Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).Juwel);
        Assert.DoesNotContain(Server.Entries, e => e.UserId == GameInfo.UserData.UserId);
        Assert.True(Child("GoEntryButton").activeSelf);
        Assert.True(Find("Canvas/MyAlbum/Content/AlbumPage1/CaptureImage").GetComponent<Image>().enabled);
        Answer("OKButton");
        Assert.Equal("未エントリー", Find("Canvas/InfomationBoard_B/RankText").GetComponent<Text>().text);

        // The present board opens and closes, and the ranking button loads 12_stageRanking.
        stage.PresentButton_OnClick();
        Assert.True(Child("PresentBoard").activeSelf);
        stage.PresentBoardClose_OnClick();
        Assert.False(Child("PresentBoard").activeSelf);
        stage.RankingButton_OnClick();
        Until(() => Scene == "12_stageRanking");
    }
}
