/*
 * Exercises the dress-up screen of 04_dressup: opening a part's item list, putting items on,
 * saving or dropping the outfit, and storing outfits in album pages. DressUpScene builds the scene
 * by hand, gives the user hair item 2, and hooks sceneLoaded so that a return to 03_menu builds
 * that scene too. Tests press buttons by calling their handlers, step frames, answer boxes and
 * check GameInfo.EquipData, the character's sprites and SaveData.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Dress-up and album, on the objects of 04_dressup.</summary>
public class DressUpTests : GameTest
{
    /// <summary>
    /// These are all the part buttons the scene has; every one must be disabled while an item list
    /// is open.
    /// </summary>
    static readonly string[] PartButtons = { "Hair", "Onepiece", "Tops", "Bottoms", "Socks", "Shoes", "Eye", "Glasses" };

    static void DressUpScene()
    {
        Managers();
        Player();
        var db = DBAccessManager.Instance;
        // The user gets hair item 2, and the possession list is read back before the scene starts.
        Run(db.InsertPossesionItem(GameInfo.UserData.UserId, 2, "hair"));
        Run(db.GetPossesionItemList(GameInfo.UserData.UserId));
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => Scenes.Build(s.name);
        Scenes.Character();
        Scenes.PlayerCanvas();
        Obj("PlayerCanvas/STAR/ChargesButton").SetActive(true);
        var icon = Resources.AddPrefab("Prefabs/DressItemIcon");
        icon.AddComponent<Animator>();
        Add<Image>("NodeImage", icon).gameObject.AddComponent<DressUpButtonManager>();
        Add<Animator>("Canvas/PartsButtons");
        foreach (string part in PartButtons)
        {
            Add<Image>("Canvas/PartsButtons/" + part).gameObject.AddComponent<Button>();
            Obj("Canvas/PartsButtons/" + part).AddComponent<DressUpButtonManager>().buttonName = part;
        }
        Add<Text>("Canvas/DecideReturnButton/ButtonMode").text = "decide";
        Add<Image>("Canvas/DecideReturnButton").gameObject.AddComponent<DressUpButtonManager>();
        Obj("Canvas/DecideReturnButton").SetActive(false);
        Obj("Canvas/ItemList/Viewport/Content");
        Add<ItemListManager>("Canvas/ItemList");
        Add<Animator>("Canvas/MyAlbum");
        // There are four album pages, each with a capture image that starts on the emptyImage
        // placeholder and a button manager for taps.
        for (int i = 1; i <= 4; i++)
        {
            string page = "Canvas/MyAlbum/Content/AlbumPage" + i;
            Add<Image>(page);
            Add<Image>(page + "/Button");
            Add<Image>(page + "/CaptureImage").sprite = Resources.Load<Sprite>("Images/Dress/emptyImage");
            Add<Button>(page + "/CaptureImage").gameObject.AddComponent<DressUpButtonManager>();
        }
        Hidden("Canvas/AlbumFilter");
        Add<Image>("Canvas/MyAlbumButton").gameObject.AddComponent<DressUpButtonManager>();
        Add<Image>("Canvas/MenuBack");
        Obj("Canvas/ReturnButton");
        Add<DressUpManager>("DressUpManager");
        Add<Initialize_04_dressup>("Initialize");
        Frames(2);
    }

    static DressUpButtonManager Button(string path) => FindAny(path).GetComponent<DressUpButtonManager>();
    /// <summary>
    /// Gives the name of the sprite on the main character's child for a part, for example hair0002
    /// once that hair is worn.
    /// </summary>
    static string Sprite(string part) => Find(GameInfo.MainCharacterName + "/" + part).GetComponent<SpriteRenderer>().sprite.name;
    static Transform Content => Find("Canvas/ItemList/Viewport/Content").transform;

    [Fact]
    public void PickAnOwnedItemAndSaveTheOutfit()
    {
        DressUpScene();
        Assert.False(FindAny("PlayerCanvas/STAR/ChargesButton").activeSelf);
        Assert.Equal(0f, Find(GameInfo.MainCharacterName).GetComponent<Animator>().speed);

        Button("Canvas/PartsButtons/Hair").ItemPartsButton_OnClick();
        Frames(10);
        // The list fills only after a delay: it is still empty after 10 frames, then holds two
        // nodes, the second for hair 0002 with a buttonName of the form part|id.
        Assert.Equal(0, Content.childCount);
        Until(() => Content.childCount == 2);
        var node = Content.Cast<Transform>().ElementAt(1).Find("NodeImage");
        Assert.Equal("icon_hair0002", node.GetComponent<Image>().sprite.name);
        Assert.Equal("hair|0002", node.GetComponent<DressUpButtonManager>().buttonName);
        Frames();
        Assert.All(PartButtons, p => Assert.False(Find("Canvas/PartsButtons/" + p).GetComponent<Button>().enabled));

        node.GetComponent<DressUpButtonManager>().ItemNodeButton_OnClick();
        Assert.Equal("hair0002", Sprite("hair"));
        Assert.Equal("0002", GameInfo.EquipData.EquipHair);

        var decide = Button("Canvas/DecideReturnButton");
        // With the list open, this press closes it: the nodes stay through 20 frames, then all go,
        // and the part buttons are enabled again.
        decide.DecideReturnButton_OnClick();
        Frames(20);
        Assert.Equal(2, Content.childCount);
        Until(() => Content.childCount == 0);
        Frames();
        Assert.All(PartButtons, p => Assert.True(Find("Canvas/PartsButtons/" + p).GetComponent<Button>().enabled));
        Assert.Equal("decide", Find("Canvas/DecideReturnButton/ButtonMode").GetComponent<Text>().text);

        // Pressed again with a changed outfit, it asks to save; Yes writes EquipData to SaveData,
        // copies it to the backup and returns to 03_menu.
        decide.DecideReturnButton_OnClick();
        Assert.Equal("このコーデで\nいいですか？", BoxText());
        Answer("YesButton");
        Assert.Equal("0002", SaveData.GetClass(SaveKey.EquipData, new EquipData()).EquipHair);
        Assert.Equal("0002", GameInfo.BackupEquipData.EquipHair);
        Until(() => Scene == "03_menu");
    }

    [Fact]
    public void OnePieceFillsBothHalvesUntilATopOrBottomReplacesIt()
    {
        DressUpScene();
        var node = Add<DressUpButtonManager>("Node");
        void Pick(string name) { node.buttonName = name; node.ItemNodeButton_OnClick(); }
        // A one-piece id is mirrored into tops and bottoms plus 1000: 0005 gives 1005 for both,
        // drawn as tops1005 and bottoms1005.
        Pick("onepiece|0005");
        Assert.Equal(("1005", "1005", "0005"), (GameInfo.EquipData.EquipTops, GameInfo.EquipData.EquipBottoms, GameInfo.EquipData.EquipOnepiece));
        Assert.Equal(("tops1005", "bottoms1005"), (Sprite("tops"), Sprite("bottoms")));
        // A top then clears the one-piece and puts bottoms back to 0001; bottoms do the same the
        // other way, leaving OnepieceFlg false.
        Pick("tops|0002");
        Assert.Equal(("0002", "0001", ""), (GameInfo.EquipData.EquipTops, GameInfo.EquipData.EquipBottoms, GameInfo.EquipData.EquipOnepiece));
        Assert.Equal("bottoms0001", Sprite("bottoms"));
        Pick("onepiece|0005");
        Pick("bottoms|0003");
        Assert.Equal(("0001", "0003"), (GameInfo.EquipData.EquipTops, GameInfo.EquipData.EquipBottoms));
        Assert.Equal("tops0001", Sprite("tops"));
        Assert.False(GameInfo.EquipData.OnepieceFlg);
    }

    [Fact]
    public void UnchangedOutfitAsksNothing()
    {
        DressUpScene();
        // Nothing has changed, so neither decide nor back asks anything, and the scene goes
        // straight to the menu.
        Button("Canvas/DecideReturnButton").DecideReturnButton_OnClick();
        Frames();
        Assert.Null(Box());
        Button("Canvas/DecideReturnButton").BeforeButton_OnClick();
        Assert.Null(Box());
        Until(() => Scene == "03_menu");
    }

    [Fact]
    public void ReturnWithChangesAsksAndNoLeavesItUnsaved()
    {
        DressUpScene();
        // The eye change makes both decide and back ask, and answering No twice leaves the scene
        // with nothing saved under EquipData.
        GameInfo.EquipData.EquipEye = "0002";
        Button("Canvas/DecideReturnButton").DecideReturnButton_OnClick();
        Assert.Equal("このコーデで\nいいですか？", BoxText());
        Answer("NoButton");
        Button("Canvas/DecideReturnButton").BeforeButton_OnClick();
        Assert.Equal("このコーデで\nいいですか？", BoxText());
        Answer("NoButton");
        Until(() => Scene == "03_menu");
        Assert.DoesNotContain(SaveKey.EquipData, SaveData.Keys());
    }

    [Fact]
    public void AlbumPagesKeepOneOutfitEach()
    {
        DressUpScene();
        var albumButton = Button("Canvas/MyAlbumButton");
        // The album button toggles the filter and its own sprite, and the page buttons are
        // disabled while the album is open.
        albumButton.MyAlbumButton_OnClick();
        Assert.True(Find("Canvas/AlbumFilter").activeSelf);
        Assert.Equal("btn_dress_close", Find("Canvas/MyAlbumButton").GetComponent<Image>().sprite.name);
        Assert.False(Find("Canvas/MyAlbum/Content/AlbumPage1/CaptureImage").GetComponent<Button>().enabled);
        albumButton.MyAlbumButton_OnClick();
        Assert.False(Find("Canvas").transform.Find("AlbumFilter").gameObject.activeSelf);
        Assert.Equal("btn_dress_album", Find("Canvas/MyAlbumButton").GetComponent<Image>().sprite.name);

        var page = Button("Canvas/MyAlbum/Content/AlbumPage1/CaptureImage");
        // The first save to the empty page asks to register and the second asks to overwrite;
        // either way the list holds one entry for page 1 with the latest hair, favorite01.png
        // exists and the sprite leaves the placeholder.
        foreach (var (hair, question) in new[] { ("0002", "ここにとうろくします。\nいいですか？"), ("0003", "うわがきします。\nいいですか？") })
        {
            GameInfo.EquipData.EquipHair = hair;
            page.AlbumPage01_OnClick();
            Assert.Equal(question, BoxText());
            Answer("YesButton");
            Until(() => BoxText() == "とうろくしました！");
            Assert.True(File.Exists(Path.Combine(Data, "Images/favorite01.png")));
            var saved = SaveData.GetList(SaveKey.FavoriteList, new List<EquipData>());
            Assert.Equal((1, hair), (saved.Single().FavoriteIndex, saved.Single().EquipHair));
            Assert.NotEqual("emptyImage", page.GetComponent<Image>().sprite.name);
            Answer("OKButton");
        }

        GameInfo.EquipData.EquipHair = "0001";
        // Tapping a filled page puts its saved outfit back on.
        page.AlbumPage_OnClick();
        Assert.Equal("0003", GameInfo.EquipData.EquipHair);
        Assert.Equal("hair0003", Sprite("hair"));

        var back = Button("Canvas/DecideReturnButton");
        back.BeforeButton_OnClick();
        // The box that BeforeButton_OnClick opened is destroyed, so RegistAlbumCheck's question is
        // the only one left.
        Object.Destroy(Find("MessageBox(Clone)"));
        Frames();
        back.RegistAlbumCheck();
        Assert.Equal("このコーデをアルバムに\nとうろくしますか？", BoxText());
        Answer("NoButton");
        Until(() => Scene == "03_menu");

        // After Restart, the rebuilt scene must show page 1 with its saved picture and an enabled
        // button.
        Restart();
        DressUpScene();
        Assert.NotEqual("emptyImage", Find("Canvas/MyAlbum/Content/AlbumPage1/CaptureImage").GetComponent<Image>().sprite.name);
        Assert.True(Find("Canvas/MyAlbum/Content/AlbumPage1/CaptureImage").GetComponent<Button>().enabled);
    }
}
