using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean scene, fresh static game data and a fresh data folder; the game
/// server stand-in runs on loopback for all of them.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameServer server;
    protected static GameServer Server => server ??= StartServer();
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    static GameServer StartServer()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var s = new GameServer("127.0.0.1", port);
        s.Start();
        return s;
    }

    protected GameTest()
    {
        Scenes.ServerUrl = Server.Url;
        Restart();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }

    /// <summary>Like a new start of the app: empty scene and static data, the same data folder.</summary>
    protected void Restart()
    {
        Engine.Reset(Data);
        foreach (var (field, value) in initial)
            field.SetValue(null, value is Array a ? a.Clone() : value is IList l ? Activator.CreateInstance(l.GetType(), l) : value);
        Scenes.MessageBox();
    }

    /// <summary>The game's static fields as the program starts them.</summary>
    static readonly (FieldInfo, object)[] initial = typeof(GameInfo).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>)
            ? new[] { t, b } : new[] { t })
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected static GameObject Obj(string path, GameObject under = null) => Scenes.Obj(path, under);
    protected static T Add<T>(string path, GameObject under = null) where T : Component => Scenes.Add<T>(path, under);
    protected static GameObject Hidden(string path) => Scenes.Hidden(path);
    protected static void Frames(int n = 1) => Engine.RunFrames(n);
    protected static void Until(Func<bool> condition, int frames = 500) => Assert.True(Engine.RunUntil(condition, frames));
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string path) => GameObject.Find(path);

    /// <summary>An object at path, active or hidden, under an active root (Find sees active objects only).</summary>
    protected static GameObject FindAny(string path)
    {
        int slash = path.IndexOf('/');
        return Find(path[..slash]).transform.Find(path[(slash + 1)..])?.gameObject;
    }

    /// <summary>Starts the game from 00_splash, the host building each scene, until the menu has started.</summary>
    protected static void StartGame()
    {
        SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
        SceneManager.LoadScene("00_splash");
        Until(() => Scene == "01_datacheck");
        Frames(2);
        DataCheckShown = Find("Canvas").transform.Find("DataCheckBox").gameObject.activeSelf;
        Until(() => Scene == "02_title");
        Frames();
        BuildVer = Find("Canvas/MainTitle/BuildVer").GetComponent<Text>().text;
        Until(() => Scene == "03_menu" && Find("PlayerCanvas/STAR") != null, 1000);
        Frames();
    }

    /// <summary>The game started and the login bonus message closed.</summary>
    protected static MenuButtonManager StartMenu()
    {
        StartGame();
        if (Box() != null) Answer("OKButton");
        return Find("Canvas/MenuButtons").GetComponent<MenuButtonManager>();
    }

    protected static bool DataCheckShown;
    protected static string BuildVer;

    /// <summary>The managers of 00_splash and 01_datacheck, with the asset bundle downloaded.</summary>
    protected static void Managers()
    {
        Scenes.Build("00_splash");
        var splash = Engine.Roots.First(r => r.name == "Initialize");
        splash.SetActive(false);
        splash.name = "Splash";
        Obj("AssetBundle").SetActive(false);
        Obj("AssetBundle").AddComponent<AssetBundleManager>().AssetBundleUrl = Scenes.ServerUrl;
        Obj("AssetBundle").SetActive(true);
        Until(() => AssetBundleManager.Instance.DownloadCompleteFlg);
    }

    /// <summary>Runs a coroutine of the game to its end.</summary>
    protected static void Run(IEnumerator routine)
    {
        var co = DBAccessManager.Instance.StartCoroutine(routine);
        Until(() => (bool)typeof(Coroutine).GetField("done", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(co));
    }

    /// <summary>A registered player with the data the title loads.</summary>
    protected static void Player()
    {
        var db = DBAccessManager.Instance;
        Run(db.InsertUserData());
        Run(db.GetPossesionItemList(GameInfo.UserData.UserId));
        Run(db.GetPeriodData());
        Run(db.GetMyRank(GameInfo.UserData.UserId, GameInfo.PeriodData.Period));
        GameInfo.EquipData = new EquipData();
        GameInfo.BackupEquipData = new EquipData();
    }

    protected static MessageBoxManager Box(string name = "MessageBox(Clone)") => Find(name)?.GetComponent<MessageBoxManager>();
    protected static string BoxText(string name = "MessageBox(Clone)") => Find(name + "/Message/Text")?.GetComponent<Text>().text;

    /// <summary>Presses a button of the open box (after its Start has wired the buttons) and lets it close.</summary>
    protected static void Answer(string button, string name = "MessageBox(Clone)")
    {
        Frames();
        Find(name + "/Message/" + button).GetComponent<Button>().onClick.Invoke();
        Frames(10);
    }
}
