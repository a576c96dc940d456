/*
 * Builds the mini game scene by hand on top of the splash managers and a registered player, then
 * plays it by calling handlers and sending trigger and collision messages straight to objects. The
 * possessions seeded on the server decide the prize offered: an unowned prize-list item, otherwise
 * an unowned item from the lineups of four clothing types, otherwise 3000 jewels. A round spends a
 * star, goals pay jewels or the prize, and the Respawn trigger ends the round.
 */
using System.Linq;
using GameServerStandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Mini game: prize draw, start, flip, goals, falling out, running out of stars.</summary>
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Looked up on each use, since the scene is loaded again within a test.
    /// </summary>
    static miniGameManager Game => Find("GameManager").GetComponent<miniGameManager>();
    static string Jackpot => Find("FieldObjects/goals/Jackpot").GetComponent<Text>().text;

    /// <summary>
    /// Seeds the server with the owned items and refreshes the client's list before the scene
    /// loads; the sceneLoaded handler adds the objects the manager looks up, with GameManager added
    /// last. The 30 frames let the prize choice finish.
    /// </summary>
    static void MiniGame(params Item[] owned)
    {
        Managers();
        Player();
        GameInfo.BackupEquipData.EquipHair = "0002";
        // Two stars allow two rounds; the second round ends with the count at zero.
        GameInfo.UserData.StarCount = 2;
        Server.Possessions.AddRange(owned.Select(i => new Possession { UserId = GameInfo.UserData.UserId, ItemType = i.ItemType, ItemId = i.ItemId }));
        Run(DBAccessManager.Instance.GetPossesionItemList(GameInfo.UserData.UserId));
        foreach (string box in new[] { "PrizeSelectBox", "PrizeViewBox", "PrizeJewelViewBox" })
            Add<RawImage>("Message/PrizeView", Scenes.MessageBox("Prefabs/" + box));
        var ball = Resources.AddPrefab("Prefabs/Ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        SceneManager.sceneLoaded += (s, m) =>
        {
            if (s.name != "13_miniGame") return;
            Scenes.Character();
            Scenes.PlayerCanvas();
            Add<AdfurikunUtility>("AdfurikunUtility");
            Add<RawImage>("Canvas/Items/PrizeMount/Prize");
            Add<RawImage>("Canvas/Items/PrizeMount/JewelImage");
            Add<TextMeshProUGUI>("Canvas/Items/PrizeMount/JewelImage/JewelText");
            Add<Image>("Canvas/bgFilter");
            Add<Button>("Canvas/StartButton");
            Add<Text>("FieldObjects/goals/Jewel").text = "100";
            Add<Text>("FieldObjects/goals/Jackpot");
            foreach (string goal in new[] { "Jewel", "Jackpot" }) Add<GoalScript>("FieldObjects/goals/" + goal);
            // The ball is spawned at this object's position, which is checked after launch.
            Obj("DummyPlayer").transform.localPosition = new Vector3(1, 2, 0);
            Add<FlipperScript>("right_flipper");
            Add<Respawn>("Respawn");
            Add<miniGameManager>("GameManager");
        };
        SceneManager.LoadScene("13_miniGame");
        Frames(30);
    }

    static GameObject Launch()
    {
        Game.StartButton_OnClick();
        return Find("Ball(Clone)");
    }

    /// <summary>
    /// Sends OnTriggerEnter2D directly, as if the ball had entered the trigger, then runs three
    /// frames.
    /// </summary>
    static void Enter(string target, GameObject ball)
    {
        Find(target).SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        Frames(3);
    }

    [Fact]
    public void PlayARoundForJewelsAndThePrize()
    {
        MiniGame();
        Assert.Contains("AdfurikunUtility.hideBannerAd 0", Debug.Messages);
        Assert.Equal("hair0002", Find(GameInfo.MainCharacterName + "/hair").GetComponent<SpriteRenderer>().sprite.name);
        var prize = GameInfo.Prize_cache;
        Assert.Contains(Server.Prizes, p => p.ItemType == prize.ItemType && p.ItemId == prize.ItemId);
        Assert.Equal("It's a per-item！", BoxText("PrizeSelectBox(Clone)"));
        Assert.Equal("0", Jackpot);
        Assert.Equal("icon_" + prize.ItemType + prize.ItemId, Find("Canvas/Items/PrizeMount/Prize").GetComponent<RawImage>().texture.name);
        Answer("OKButton", "PrizeSelectBox(Clone)");

        var ball = Launch();
        Assert.Equal(1, GameInfo.UserData.StarCount);
        Assert.False(Find("Canvas").transform.Find("StartButton").gameObject.activeSelf);
        Assert.Null(Find("DummyPlayer"));
        Assert.Equal(new Vector3(1, 2, 0), ball.transform.position);

        var body = ball.GetComponent<Rigidbody2D>();
        // Two flipper exits without a flip leave the ball's x velocity at -0.005; after a flip,
        // one more exit brings it to -0.01.
        for (int i = 0; i < 2; i++) Find("right_flipper").SendMessage("OnCollisionExit2D", new Collision2D(ball));
        Assert.Equal(-0.005f, body.velocity.x, 5);
        Game.FlipButton_OnClick();
        Find("right_flipper").SendMessage("OnCollisionExit2D", new Collision2D(ball));
        Assert.Equal(-0.01f, body.velocity.x, 5);

        // The jewel goal pays the 100 set on its label during setup.
        Enter("FieldObjects/goals/Jewel", ball);
        Assert.Equal(100, GameInfo.UserData.Juwel);
        // The jackpot grants the cached prize and adds it to the possessions; once the box closes,
        // a different prize is offered.
        Enter("FieldObjects/goals/Jackpot", ball);
        Until(() => Box("PrizeViewBox(Clone)") != null);
        Assert.Equal("Congrats！", BoxText("PrizeViewBox(Clone)"));
        Assert.Contains(GameInfo.PossessionDataList, p => p.ItemType == prize.ItemType && p.ItemId == prize.ItemId);
        Answer("OKButton", "PrizeViewBox(Clone)");
        Until(() => Box("PrizeSelectBox(Clone)") != null);
        Assert.NotEqual(prize.ItemId + prize.ItemType, GameInfo.Prize_cache.ItemId + GameInfo.Prize_cache.ItemType);
        Answer("OKButton", "PrizeSelectBox(Clone)");

        // Falling into Respawn destroys the ball and restores the start button and the dummy
        // player.
        Enter("Respawn", ball);
        Assert.Null(Find("Ball(Clone)"));
        Assert.True(Find("Canvas/StartButton").activeSelf);
        Assert.NotNull(Find("DummyPlayer"));

        // A falling jewel deactivates itself on touching a collider tagged JewelDestroyer.
        var jewel = Add<JewelDestroy>("FallingJewel");
        var destroyer = Add<Collider2D>("Destroyer");
        destroyer.tag = "JewelDestroyer";
        jewel.SendMessage("OnTriggerEnter2D", destroyer);
        Assert.False(jewel.gameObject.activeSelf);

        // The second round uses the last star; its goal ends the game and the server keeps 0 stars
        // and 200 jewels (100 from each round).
        Enter("FieldObjects/goals/Jewel", Launch());
        Assert.Equal("★ has become 0.\nSee you!", BoxText());
        Answer("OKButton");
        var saved = Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId);
        Assert.Equal((0, 200), (saved.StarCount, saved.Juwel));
        Until(() => Scene == "03_menu");

        // With no stars left, starting only shows the message and spawns no ball.
        SceneManager.LoadScene("13_miniGame");
        Frames(30);
        Game.StartButton_OnClick();
        Assert.Equal("★ has become 0.\nSee you!", BoxText());
        Assert.Equal(0, GameInfo.UserData.StarCount);
        Assert.Null(Find("Ball(Clone)"));
    }

    [Fact]
    public void OwnedPrizeListFallsBackToAnotherType()
    {
        // With every listed prize owned, the prize comes from one of the four lineups instead.
        MiniGame(Server.Prizes.ToArray());
        var prize = GameInfo.Prize_cache;
        Assert.DoesNotContain(Server.Prizes, p => p.ItemType == prize.ItemType && p.ItemId == prize.ItemId);
        Assert.Contains(new[] { "dress", "socks", "shoes", "hair" }, t => Server.Lineups[t].Any(i => i.ItemType == prize.ItemType && i.ItemId == prize.ItemId));
        Assert.Equal("0", Jackpot);
    }

    [Fact]
    public void EverythingOwnedOffers3000Jewels()
    {
        // With everything owned, the jackpot shows 3000 jewels, no prize box opens, and hitting it
        // pays 3000 jewels.
        var all = Server.Prizes.Concat(new[] { "dress", "socks", "shoes", "hair" }.SelectMany(t => Server.Lineups[t])).ToArray();
        MiniGame(all);
        Assert.Equal("3000", Jackpot);
        Assert.True(Find("Canvas/Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled);
        Assert.False(Find("Canvas/bgFilter").GetComponent<Image>().enabled);
        Assert.Null(Box("PrizeSelectBox(Clone)"));
        Enter("FieldObjects/goals/Jackpot", Launch());
        Assert.Equal(3000, GameInfo.UserData.Juwel);
        Assert.Equal("Congrats！", BoxText("PrizeJewelViewBox(Clone)"));
    }

    [Fact]
    public void FailedPrizeListFetchOffersNoPrize()
    {
        // This handler runs before the one MiniGame adds, so the prize list fetch goes to port 1,
        // fails, and no prize is chosen.
        SceneManager.sceneLoaded += (s, m) => DBAccessManager.Instance.ServerUrl = "http://127.0.0.1:1/";
        MiniGame();
        Assert.Null(GameInfo.Prize_cache);
        Assert.Null(Box("PrizeSelectBox(Clone)"));
    }

    [Fact]
    public void AnUnownedCachedPrizeIsKept()
    {
        // A cached prize that the player does not own is kept, and no selection box is shown.
        GameInfo.Prize_cache = new ItemData { ItemType = "shoes", ItemId = "0006" };
        MiniGame();
        Assert.Null(Box("PrizeSelectBox(Clone)"));
        Assert.Equal("shoes", GameInfo.Prize_cache.ItemType);
        Assert.Equal("icon_shoes0006", Find("Canvas/Items/PrizeMount/Prize").GetComponent<RawImage>().texture.name);
    }
}
