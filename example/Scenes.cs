// The host's part of the start: it builds the objects that the scenes 00_splash to 03_menu hold
// (scene files are engine assets and are not written) and the MessageBox prefab, as the scripts
// look them up by name.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The game server stand-in that the managers are pointed at.</summary>
    public static string ServerUrl = "http://localhost:8080/";

    /// <summary>Finds or creates the object at path ("A/B/C", under a root or the given object), creating missing parents.</summary>
    public static GameObject Obj(string path, GameObject under = null)
    {
        string[] parts = path.Split('/');
        GameObject go = under ?? Engine.Roots.FirstOrDefault(r => r.name == parts[0]) ?? new GameObject(parts[0]);
        foreach (string part in parts.Skip(under == null ? 1 : 0))
        {
            Transform t = go.transform.Find(part);
            if (t == null)
            {
                t = new GameObject(part).transform;
                t.SetParent(go.transform, false);
            }
            go = t.gameObject;
        }
        return go;
    }

    public static T Add<T>(string path, GameObject under = null) where T : Component => Obj(path, under).AddComponent<T>();

    public static GameObject Hidden(string path)
    {
        GameObject go = Obj(path);
        go.SetActive(false);
        return go;
    }

    /// <summary>The MessageBox prefab; PrizeSelectBox and the others share its layout.</summary>
    public static GameObject MessageBox(string path = "Prefabs/MessageBox")
    {
        GameObject box = Resources.AddPrefab(path);
        Add<Animator>("Message", box);
        Add<Text>("Message/Text", box);
        foreach (string b in new[] { "OKButton", "YesButton", "NoButton" }) Add<Button>("Message/" + b, box);
        box.AddComponent<MessageBoxManager>();
        return box;
    }

    /// <summary>The camera and the character with its parts.</summary>
    public static MyCharacterController Character()
    {
        Add<Camera>(GameInfo.MainCameraName);
        foreach (string part in new[] { GameInfo.Parts_Hair, GameInfo.Parts_Eye, GameInfo.Parts_Skin, GameInfo.Parts_Tops,
            GameInfo.Parts_Bottoms, GameInfo.Parts_Socks, GameInfo.Parts_Shoes, GameInfo.Parts_Accesary1 })
            Add<SpriteRenderer>(GameInfo.MainCharacterName + "/" + part);
        Add<Animator>(GameInfo.MainCharacterName);
        return Add<MyCharacterController>(GameInfo.MainCharacterName);
    }

    /// <summary>The player's HUD, kept across scenes once built.</summary>
    public static void PlayerCanvas()
    {
        if (Engine.Roots.Any(r => r.name == "PlayerCanvas")) return;
        Add<Canvas>("PlayerCanvas");
        Add<Text>("PlayerCanvas/STAR/STARText");
        Add<Animation>("PlayerCanvas/STAR/STARTImage");
        Hidden("PlayerCanvas/STAR/ChargesButton");
        Hidden("PlayerCanvas/STAR").AddComponent<StarCountController>();
        Hidden("PlayerCanvas/GameMoney");
        Add<Text>("PlayerCanvas/Status/PlayerName");
        Add<Text>("PlayerCanvas/Status/LevelFrame/Level");
        Add<Image>("PlayerCanvas/Status/ExpBar");
        Add<PlayerStatusManager>("PlayerCanvas/Status");
        Add<BeforeButtonManager>("PlayerCanvas/ReturnButton").defaultSceneName = string.Empty;
        Object.DontDestroyOnLoad(Obj("PlayerCanvas"));
    }

    /// <summary>Builds the objects of a scene that has just been loaded.</summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "00_splash":
                Add<AudioManager>("AudioManager");
                Add<FadeManager>("FadeManager");
                Add<DBAccessManager>("DBAccessManager").ServerUrl = ServerUrl;
                Add<MemoryWarningReciever>("MemoryWarningReciever");
                Add<Initialize_00_splash>("Initialize");
                break;
            case "01_datacheck":
                Hidden("Canvas/DataCheckBox");
                GameObject bundle = Obj("AssetBundle");
                bundle.SetActive(false);
                bundle.AddComponent<AssetBundleManager>().AssetBundleUrl = ServerUrl;
                bundle.SetActive(true);
                Add<Initialize_01_datacheck>("Initialize");
                break;
            case "02_title":
                Character();
                Add<Text>("Canvas/MainTitle/BuildVer");
                Add<TitleButtonManager>("TitleButton");
                Add<Initialize_02_title>("Initialize");
                break;
            case "03_menu":
                Character();
                PlayerCanvas();
                Add<Image>("Canvas/BgImage");
                Hidden("Canvas/PresentBtnUityAds");
                Add<Button>("Canvas/PresentBoardUnityAds/ShowAdButton");
                Hidden("Canvas/PresentBoardUnityAds");
                Obj("Canvas/SettingBoard/Objects/ButtonList/SoundButton/mute");
                Obj("Canvas/SettingBoard/Objects/ButtonList/SoundButton/default");
                Hidden("Canvas/SettingBoard");
                Add<OpenMailer>("Canvas/MenuButtons").gameObject.AddComponent<MenuButtonManager>();
                Add<UnityAdsScript>("UnityAds");
                Add<AdfurikunUtility>("AdfurikunUtility");
                Add<Initialize_03_menu>("Initialize");
                break;
        }
    }
}
