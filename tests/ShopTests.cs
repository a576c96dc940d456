/*
 * Drives the shopping street, the store and the jewel-pack list through scene loads and simulated
 * frames, building each scene's objects by hand before its initializer component is added. The
 * street test hooks sceneLoaded so that every load of "05_shopping" rebuilds the street. It then
 * presses each store button in turn, checks the store index, the equipment backup and the camera
 * zoom, and reloads the street. The store theory gives the player one item before the store
 * builds, so the sold-out filters can be checked against it. The jewel test builds the row prefab
 * and checks the five rows that ChargesManager fills in.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shopping street, store, jewel packs.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Builds the street's character, player canvas, return button and shop buttons, and adds the
    /// initializer last; it is run from the sceneLoaded hook, not called directly.
    /// </summary>
    static void Street()
    {
        Scenes.Character();
        Scenes.PlayerCanvas();
        Add<BeforeButtonManager>("Canvas/ReturnButton").defaultSceneName = string.Empty;
        Add<ShoppingButtonManager>("Canvas/Shops");
        Add<Initialize_05_shopping>("Initialize");
    }

    [Fact]
    public void StreetShowsTheStoreAndItsButtonsLeadOn()
    {
        Managers();
        Player();
        GameInfo.ActiveStore = 3;
        GameInfo.BackupEquipData.EquipHair = "0002";
        // The handler is never removed, so every later LoadScene("05_shopping") in this test
        // rebuilds the street as well.
        SceneManager.sceneLoaded += (s, m) => { if (s.name == "05_shopping") Street(); };
        SceneManager.LoadScene("05_shopping");
        Frames(2);
        Assert.True(Find("PlayerCanvas/STAR").activeSelf);
        Assert.Equal("hair0002", FindAny(GameInfo.MainCharacterName + "/hair").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(FindAny(GameInfo.MainCharacterName).activeSelf);
        Assert.Equal(20f, Find(GameInfo.MainCameraName).transform.localPosition.x);
        Assert.Equal("town", AudioManager.Instance.GetComponent<AudioSource>().clip.name);

        // The order of these nine handlers is the store order: the handler at index i must set
        // ActiveStore to i + 1.
        var stores = new Action<ShoppingButtonManager>[] { b => b.GoHair1_Button_OnClick(), b => b.GoDress1_Button_OnClick(),
            b => b.GoSox1_Button_OnClick(), b => b.GoSoes1_Button_OnClick(), b => b.GoSox2_Button_OnClick(), b => b.GoSoes2_Button_OnClick(),
            b => b.GoHair2_Button_OnClick(), b => b.GoGlasses1_Button_OnClick(), b => b.GoDress2_Button_OnClick() };
        for (int i = 0; i < stores.Length; i++)
        {
            // Each store gets its own shoe id ("0001" for the first), so the check below shows the
            // button copied EquipData into BackupEquipData at the moment it was pressed.
            GameInfo.EquipData.EquipShoes = "000" + (i + 1);
            stores[i](Find("Canvas/Shops").GetComponent<ShoppingButtonManager>());
            Assert.Equal(i + 1, GameInfo.ActiveStore);
            Assert.Equal("000" + (i + 1), GameInfo.BackupEquipData.EquipShoes);
            Frames(5);
            // The expected orthographic size is 5 - 6 × 0.15 = 4.1, compared to three decimal
            // places.
            Assert.Equal(5f - 6 * 0.15f, Find(GameInfo.MainCameraName).GetComponent<Camera>().orthographicSize, 3);
            Until(() => Scene == "06_store");
            SceneManager.LoadScene("05_shopping");
            // Twenty frames let the rebuilt street settle before the next button is pressed.
            Frames(20);
        }

        Find("Canvas/ReturnButton").GetComponent<BeforeButtonManager>().BeforeButton_OnClick();
        Until(() => Scene == "03_menu");
        SceneManager.LoadScene("05_shopping");
        Frames(2);
        // With zero stars, the mini-game button shows a message box and stays on the street, and
        // OKButton closes it; with two stars it disables the main camera and loads "13_miniGame".
        GameInfo.UserData.StarCount = 0;
        Find("Canvas/Shops").GetComponent<ShoppingButtonManager>().GoMiniGame_Button_OnClick();
        Assert.Equal("★が０こだよ！", BoxText());
        Answer("OKButton");
        GameInfo.UserData.StarCount = 2;
        Find("Canvas/Shops").GetComponent<ShoppingButtonManager>().GoMiniGame_Button_OnClick();
        Assert.False(Find(GameInfo.MainCameraName).GetComponent<Camera>().enabled);
        Until(() => Scene == "13_miniGame");
    }

    /// <summary>
    /// Stores 1 and 8 sell different item types, and the store scales the character's parent
    /// differently for each.
    /// </summary>
    [Theory]
    [InlineData(1, "hair", 0.0025f)]
    [InlineData(8, "eye", 0.005f)]
    public void StoreListsTheLineupAndMarksOwnedItems(int store, string type, float scale)
    {
        Managers();
        Player();
        // Gives the player item 2 of this type, then reloads the possession list so GameInfo holds
        // it before the store builds its rows.
        Run(DBAccessManager.Instance.InsertPossesionItem(GameInfo.UserData.UserId, 2, type));
        Run(DBAccessManager.Instance.GetPossesionItemList(GameInfo.UserData.UserId));
        GameInfo.ActiveStore = store;
        // The character starts hidden and STAR starts shown, so the asserts below can see the
        // store reverse both.
        Scenes.Character().gameObject.SetActive(false);
        Scenes.PlayerCanvas();
        Find("PlayerCanvas").transform.Find("STAR").gameObject.SetActive(true);
        Add<Canvas>("Canvas").renderMode = RenderMode.ScreenSpaceCamera;
        Obj("Canvas/Scroll View/Viewport/Content/Old");
        Add<Image>("Canvas/PreviewImage").gameObject.AddComponent<ItemController>();
        // The icon prefab is what the store clones once per lineup entry; both the icon image and
        // the sold-out filter carry a StoreButtonManager.
        var icon = Resources.AddPrefab("Prefabs/ShopItemIcon");
        Add<Image>("IconImage", icon).gameObject.AddComponent<StoreButtonManager>();
        Add<StoreButtonManager>("SoldOutFilter", icon);
        Add<Text>("PricePlate/PriceText", icon);
        Add<Initialize_06_store>("Initialize");
        var content = Find("Canvas/Scroll View/Viewport/Content").transform;
        Frames(5);
        Assert.False(Find("PlayerCanvas").transform.Find("STAR").gameObject.activeSelf);
        Assert.True(Find(GameInfo.MainCharacterName).activeSelf);
        Assert.Equal(scale, Find(GameInfo.MainCharacterName).transform.parent.localScale.x);
        Assert.Equal(Server.Lineups[type].Count, content.childCount);

        var first = content.Cast<Transform>().ElementAt(0);
        var expected = Server.Lineups[type][0];
        Assert.Equal("icon_" + expected.ItemType + expected.ItemId, first.Find("IconImage").GetComponent<Image>().sprite.name);
        Assert.Equal(expected.Price.ToString("#,0"), first.Find("PricePlate/PriceText").GetComponent<Text>().text);
        // Ties the filters of the first two rows to item "0002": the first row's filter is hidden
        // only when that row holds the item, and the second row's filter is hidden only when the
        // first row does not.
        Assert.Equal(expected.ItemId == "0002", !first.Find("SoldOutFilter").gameObject.activeSelf);
        Assert.Equal(expected.ItemId != "0002", !content.Cast<Transform>().ElementAt(1).Find("SoldOutFilter").gameObject.activeSelf);
        // Collects itemData from both buttons of every row; the count check requires every one of
        // them to be distinct, so no row or button reuses another's.
        var copies = content.Cast<Transform>().SelectMany(t => new[] { t.Find("IconImage"), t.Find("SoldOutFilter") })
            .Select(t => t.GetComponent<StoreButtonManager>().itemData).ToList();
        Assert.Equal(copies.Count, copies.Distinct().Count());
        Assert.Equal(expected.ItemId, copies[0].ItemId);
        Assert.Equal(expected.ItemId, Find("Canvas/PreviewImage").GetComponent<ItemController>().itemData.ItemId);

        // Puts both canvases in the opposite state first, so the checks can see the exit button
        // restore overlay mode and the player canvas before the menu loads.
        Find("Canvas").GetComponent<Canvas>().enabled = true;
        Find("PlayerCanvas").GetComponent<Canvas>().enabled = false;
        Add<ButtonManager>("Canvas/Exit").ExitButton_OnClick();
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Find("Canvas").GetComponent<Canvas>().renderMode);
        Assert.True(Find("PlayerCanvas").GetComponent<Canvas>().enabled);
        Until(() => Scene == "03_menu");
    }

    [Fact]
    public void JewelPackRows()
    {
        // Each row comes from this prefab, which has a confirm button and three text fields.
        var row = Resources.AddPrefab("Prefabs/ProductInfo");
        Add<ChargesButtonManager>("ConfirmButton", row);
        foreach (string text in new[] { "ItemName", "starInfo", "ItemPrice" }) Add<Text>(text, row);
        Obj("Charges/Scroll View/Viewport/Content");
        Add<ChargesManager>("Charges");
        Frames(2);
        var rows = Find("Charges/Scroll View/Viewport/Content").transform.Cast<Transform>().ToList();
        Assert.Equal(5, rows.Count);
        string Text(int i, string name) => rows[i].Find(name).GetComponent<Text>().text;
        // Amounts are shown with thousands separators, and the item name and price texts end in a
        // trailing space.
        Assert.Equal(("+ Jewel：4,200 ", "★ 30STARS", "￥120 "), (Text(0, "ItemName"), Text(0, "starInfo"), Text(0, "ItemPrice")));
        Assert.Equal(("+ Jewel：300,000 ", "★ 2,500STARS", "￥5,000 "), (Text(4, "ItemName"), Text(4, "starInfo"), Text(4, "ItemPrice")));
        // The rows' BtnName values must follow GameInfo.ItemIdList in row order.
        Assert.Equal(GameInfo.ItemIdList, rows.Select(r => r.Find("ConfirmButton").GetComponent<ChargesButtonManager>().BtnName));
    }
}
