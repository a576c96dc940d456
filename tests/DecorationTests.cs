/*
 * Checks the smaller display scripts: the player HUD, the review dialog, the end logo drop,
 * spinning stars, a blinking outline, a self-removing particle, the memory-warning log and the
 * background setter. Most tests add one component to a fresh object, run a set number of frames
 * and read back positions, angles, colours or texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>Player HUD, review box, decorations, background.</summary>
public class DecorationTests : GameTest
{
    [Fact]
    public void HudShowsNameLevelBarAndAnimatedStars()
    {
        Managers();
        Player();
        (GameInfo.UserData.UserName, GameInfo.UserData.StudyLevel, GameInfo.UserData.StudyPoint, GameInfo.UserData.StarCount) = ("ゆい", 2, 35, 1200);
        Scenes.PlayerCanvas();
        FindAny("PlayerCanvas/STAR").SetActive(true);
        Frames();
        Assert.Equal("ゆい", Find("PlayerCanvas/Status/PlayerName").GetComponent<Text>().text);
        Assert.Equal("2", Find("PlayerCanvas/Status/LevelFrame/Level").GetComponent<Text>().text);
        Assert.Equal(0.5f, Find("PlayerCanvas/Status/ExpBar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("1,200", Find("PlayerCanvas/STAR/STARText").GetComponent<Text>().text);
        Assert.False(Find("PlayerCanvas/STAR/STARTImage").GetComponent<Animation>().isPlaying);

        // A change in the count is what starts the star animation: it is idle on the first frame
        // and playing once 1200 becomes 1210, and the server copy follows.
        GameInfo.UserData.StarCount = 1210;
        Frames();
        Assert.Equal("1,210", Find("PlayerCanvas/STAR/STARText").GetComponent<Text>().text);
        Assert.True(Find("PlayerCanvas/STAR/STARTImage").GetComponent<Animation>().isPlaying);
        Assert.Equal(1210, Server.Users.Single(u => u.UserId == GameInfo.UserData.UserId).StarCount);

        // From level 99 the bar runs from 50000 + level × 10 over level × 10 points.
        GameInfo.UserData.StudyLevel = 100;
        GameInfo.UserData.StudyPoint = 50500;
        // SetStatus is called directly to redraw the bar for the new level and points.
        Find("PlayerCanvas/Status").GetComponent<PlayerStatusManager>().SetStatus();
        Assert.Equal(0.5f, Find("PlayerCanvas/Status/ExpBar").GetComponent<Image>().fillAmount, 3);
    }

    /// <summary>
    /// Builds a ReviewBox prefab holding the Message animator, two texts and both buttons, then
    /// returns the manager on its clone.
    /// </summary>
    ReviewBoxManager ReviewBox()
    {
        var prefab = Resources.AddPrefab("Prefabs/ReviewBox");
        Add<Animator>("Message", prefab);
        Add<Text>("Message/Text1", prefab);
        Add<Text>("Message/Text2", prefab);
        Add<Button>("Message/ReviewOkButton", prefab);
        Add<Button>("Message/NoButton", prefab);
        prefab.AddComponent<ReviewBoxManager>();
        return Object.Instantiate(prefab).GetComponent<ReviewBoxManager>();
    }

    [Theory]
    [InlineData("ReviewOkButton", "ok")]
    [InlineData("NoButton", "no")]
    public void ReviewBoxRunsThePressedActionThenCloses(string button, string expected)
    {
        var box = ReviewBox();
        box.MessageChange();
        Assert.Equal("ランキング上位\n おめでとう！！", Find("ReviewBox(Clone)/Message/Text1").GetComponent<Text>().text);
        Assert.StartsWith("レビューしてもらえたら", Find("ReviewBox(Clone)/Message/Text2").GetComponent<Text>().text);
        string ran = null;
        box.Initialize_YesNo(() => ran = "ok", () => ran = "no");
        Frames();
        Find("ReviewBox(Clone)/Message/" + button).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(expected, ran);
        // The press runs its action at once, but the box is removed only during the following
        // frames.
        Assert.NotNull(Find("ReviewBox(Clone)"));
        Frames(6);
        Assert.Null(Find("ReviewBox(Clone)"));
    }

    [Fact]
    public void EndEffectDropsWithABounce()
    {
        var effect = Add<EndEffect>("Logo");
        Frames(30);
        float fallen = effect.transform.localPosition.y;
        Frames(10);
        // After 30 frames y is already below -9, and ten frames later it is higher again, which is
        // the rebound; by frame 86 both x and y rest at -10.
        Assert.True(fallen < -9f && effect.transform.localPosition.y > fallen);
        Frames(46);
        Assert.Equal(-10f, effect.transform.localPosition.y, 3);
        Assert.Equal(-10f, effect.transform.localPosition.x, 3);
    }

    [Fact]
    public void StarsSpinByScene()
    {
        var right = Add<StarRotation>("right_star").transform;
        var left = Add<StarRotation>("left_star").transform;
        var other = Add<StarRotation>("star").transform;
        var wait = Add<WaitController>("Wait").transform;
        Frames(50);
        // After 50 frames right_star has turned twice as far as left_star, and a plain star has
        // not turned at all.
        Assert.Equal(240f, right.localEulerAngles.z, 1);
        Assert.Equal(120f, left.localEulerAngles.z, 1);
        Assert.Equal(0f, other.localEulerAngles.z, 1);
        Assert.Equal(320f, wait.rotation.eulerAngles.z, 1);

        SceneManager.sceneLoaded += (s, m) => Add<StarRotation>("left_star");
        // The handler adds a new left_star when the load runs at the end of the next frame; in
        // 05_shopping it reaches 240 in 50 frames, the angle right_star reached before.
        SceneManager.LoadScene("05_shopping");
        Frames();
        var street = Find("left_star").transform;
        Frames(50);
        Assert.Equal(240f, street.localEulerAngles.z, 1);
    }

    [Fact]
    public void BonusOutlineBlinks()
    {
        var bonus = Add<JuwelUpBonusManager>("Bonus");
        bonus.BonusCount = bonus.gameObject.AddComponent<TextMeshProUGUI>();
        Frames(50);
        // The outline alpha reaches 0 after 50 frames and returns to 1 after 100.
        Assert.Equal(0f, bonus.BonusCount.outlineColor.a, 1);
        Frames(50);
        Assert.Equal(1f, bonus.BonusCount.outlineColor.a, 1);
    }

    [Fact]
    public void ParticleAndMemoryReceiver()
    {
        var star = Obj("Particle");
        star.SetActive(false);
        // The duration is set while the object is inactive, before Particle_Star is added; the
        // object must survive 20 frames and be gone by frame 26.
        star.AddComponent<ParticleSystem>().main.duration = 0.5f;
        star.AddComponent<Particle_Star>();
        star.SetActive(true);
        Add<MemoryWarningReciever>("MemoryWarning");
        Frames(20);
        Assert.NotNull(Find("Particle"));
        Frames(6);
        Assert.Null(Find("Particle"));

        SceneManager.LoadScene("03_menu");
        Frames();
        // SendMessage calls DidReceiveMemoryWarning by name with "low", and both lines must land
        // in Debug.Messages.
        Find("MemoryWarning").SendMessage("DidReceiveMemoryWarning", "low");
        Assert.Contains("メモリやばいってよ:low", Debug.Messages);
        Assert.Contains("使ってなさそうなアセットを開放するよ", Debug.Messages);
    }

    [Fact]
    public void SetBackGroundShowsTheImage()
    {
        Add<SpriteRenderer>(GameInfo.BackGroundName);
        GameInfo.SetBackGround("bg_03");
        Assert.Equal("bg_03", Find("BackGround").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("bg_03", GameInfo.BackUpBackGround);
    }
}
