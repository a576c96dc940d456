using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Login bonus roulette, rewarded ad.</summary>
public class BonusTests : GameTest
{
    [Fact]
    public void RouletteStopsAndPaysTheSliceUnderIt()
    {
        Managers();
        Player();
        Scenes.Character();
        var slice = Resources.AddPrefab("Prefabs/Slice");
        slice.AddComponent<UnityEngine.UI.Image>();
        var bonus = Resources.AddPrefab("Prefabs/LoginBonus");
        Obj("Frame/TouchText", bonus);
        Add<RouletteManager>("Roulette", bonus).plate = slice;
        Object.Instantiate(bonus);
        Frames(10);
        Assert.Equal(20, Application.targetFrameRate);
        var wheel = Find("LoginBonus(Clone)/Roulette").GetComponent<RouletteManager>();
        // Five slices are made from the plate prefab, and their fills sum to 1; times 360 they
        // span 18, 54, 72, 90 and 126 degrees, whose running totals are the bounds used below.
        Assert.Equal(new[] { 0.05f, 0.15f, 0.2f, 0.25f, 0.35f }, wheel.transform.Cast<Transform>().Select(t => t.GetComponent<Image>().fillAmount));

        wheel.Roulette_OnClick();
        Assert.False(Find("LoginBonus(Clone)").transform.Find("Frame/TouchText").gameObject.activeSelf);
        // This waits up to 2000 frames for the wheel to stop and open the prize box.
        Until(() => Box() != null, 2000);
        float angle = wheel.transform.localEulerAngles.z;
        int[] bounds = { 18, 72, 144, 234, 360 }, jewels = { 1000, 700, 500, 300, 100 };
        // This maps the resting angle to its slice: at 100.4 degrees the floor is 100, and the
        // first bound above that is 144 at index 2, which pays 500 jewels.
        int won = jewels[bounds.Select((b, i) => (b, i)).First(x => Mathf.FloorToInt(angle) < x.b).i];
        Assert.Equal((won, 10, true), (GameInfo.UserData.Juwel, GameInfo.UserData.StarCount, GameInfo.UserData.LoginFlg));
        Assert.Equal(won + "ジュエルゲット！", BoxText());
        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotEqual(string.Empty, Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).LoginDate);
        Answer("OKButton");
        // OK removes the whole LoginBonus clone, not just the box.
        Assert.Null(Find("LoginBonus(Clone)"));
    }

    [Theory]
    [InlineData("03_menu")]
    [InlineData("05_shopping")]
    public void RewardedAdButtonAndResults(string scene)
    {
        Managers();
        Player();
        GameInfo.UserData.LoginFlg = true;
        // The menu has a builder, but the shopping scene is put together here from the objects its
        // scripts find.
        if (scene == "03_menu") Scenes.Build(scene);
        else
        {
            Scenes.Character();
            Scenes.PlayerCanvas();
            Add<BeforeButtonManager>("Canvas/ReturnButton");
            Hidden("Canvas/PresentBtnUityAds");
            Add<Button>("Canvas/PresentBoardUnityAds/ShowAdButton");
            Hidden("Canvas/PresentBoardUnityAds");
            Add<UnityAdsScript>("UnityAds");
            Add<Initialize_05_shopping>("Initialize");
        }
        var stage = Add<StageButtonManager>("Canvas/Stage");
        var ads = Find("UnityAds").GetComponent<UnityAdsScript>();
        Frames(2);
        Assert.True(Find("Canvas/PresentBtnUityAds").activeSelf);

        // The star count must read 5 after every round, in GameInfo and on the server, so Skipped
        // and Failed add nothing, and Failed opens no box.
        foreach (var (result, stars, message) in new[] { (ShowResult.Finished, 5, "Bonus Get!\n\nI got 5 stars!"),
            (ShowResult.Skipped, 5, "Looking at the CM to the end\nGET BONUS☆\n"), (ShowResult.Failed, 5, null) })
        {
            stage.PresentButtonUityAds_OnClick();
            Assert.True(Find("Canvas/PresentBoardUnityAds").activeSelf);
            Advertisement.HostResult = result;
            ads.ONClick_ShowAd();
            // The board hides at once, before any frame runs.
            Assert.False(Find("Canvas").transform.Find("PresentBoardUnityAds").gameObject.activeSelf);
            Frames(3);
            Assert.Equal(stars, GameInfo.UserData.StarCount);
            Assert.Equal(stars, Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).StarCount);
            Assert.Equal(message, BoxText());
            Assert.Equal(message == null ? 0 : 1, Engine.Roots.Count(r => r.name == "MessageBox(Clone)"));
            if (message != null) Answer("OKButton");
        }
        stage.PresentButtonUityAds_OnClick();
        stage.PresentBoardCloseUityAds_OnClick();
        Assert.False(Find("Canvas").transform.Find("PresentBoardUnityAds").gameObject.activeSelf);

        // Once no ad is ready, the offer button must hide within five frames.
        Advertisement.HostReady = false;
        Frames(5);
        Assert.False(Find("Canvas").transform.Find("PresentBtnUityAds").gameObject.activeSelf);
    }
}

/// <summary>The MessageBox dialog: a press runs only its own action, then the box is gone.</summary>
public class MessageBoxTests : GameTest
{
    [Theory]
    [InlineData("YesButton", "yes")]
    [InlineData("NoButton", "no")]
    public void YesOrNoRunsItsOwnActionAndCloses(string button, string expected)
    {
        string ran = string.Empty;
        var box = Object.Instantiate((GameObject)Resources.Load("Prefabs/MessageBox")).GetComponent<MessageBoxManager>();
        box.Initialize_YesNo("よろしいですか？", () => ran += "yes", () => ran += "no");
        Assert.False(FindAny("MessageBox(Clone)/Message/OKButton").activeSelf);
        Answer(button);
        // A single word shows that the other action did not run.
        Assert.Equal(expected, ran);
        Assert.Null(Find("MessageBox(Clone)"));
    }
}
