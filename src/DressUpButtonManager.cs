/*
 * Handles the clicks on the dress-up screen: the part-category buttons, the item nodes, the
 * decide/return button, the back button and the album pages. Item clicks write the chosen ids into
 * GameInfo.EquipData and apply them to the character. Decide and back compare those ids with
 * GameInfo.BackupEquipData, and on confirmation they save and reload the menu scene. Album pages
 * either load a saved favorite costume or, in album mode, capture a screenshot into a numbered
 * slot along with a copy of the current equipment. Instances share state through DressUpManager's
 * static flags and through the text of the DecideReturnButton's "ButtonMode" label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;
using System.IO;
using System.Linq;
using System.Collections.Generic;

public class DressUpButtonManager : MonoBehaviour
{
	/// <summary>
	/// A category such as "Hair" on part buttons, or "type|id" (for example "tops|0003") on item
	/// nodes, which ItemNodeButton_OnClick splits on '|'.
	/// </summary>
	public string buttonName;
	/// <summary>
	/// Two-digit album slot. It builds the file name (favoriteNN.png), is parsed into FavoriteIndex
	/// ("03" becomes 3), and chooses AlbumPage1 to AlbumPage4 in Capture. The AlbumPage0N handlers
	/// set it.
	/// </summary>
	public string saveNumber = "01";
	/// <summary>
	/// Set by BeforeButton_OnClick when the costume has changed. RegistAlbumCheck reads it and
	/// clears it to decide whether its "no" answer returns to the menu.
	/// </summary>
	bool returnFlg;

    #region ボタンのアニメーション

    /// <summary>
	/// アイテムを選択する項目（髪、トップス・・・）の選択時の処理
	/// </summary>
	public void ItemPartsButton_OnClick()
	{
		// ゲームのドレスアップ選択中はスルーする
		if(DressUpManager.ButtonPressFlg)
			return;
		// Blocks further category taps until the return branch of DecideReturnButton_OnClick
		// clears the flag.
		DressUpManager.ButtonPressFlg = true;

        //　アイテムリストを表示する
        var decideButton = DressUpManager.Canvas.Find("DecideReturnButton").gameObject;
        // The hidden label acts as the button's mode. "return" sends the next tap to the default
        // branch of DecideReturnButton_OnClick.
        decideButton.transform.Find("ButtonMode").GetComponent<Text>().text = "return";
        DressUpManager.Canvas.Find("DecideReturnButton").gameObject.SetActive(true);

        //　ワンピース状態だったらフラグを立てる
        var tops = int.Parse(GameInfo.EquipData.EquipTops);
        // Tops ids above 1000 encode a onepiece, because ItemNodeButton_OnClick stores onepiece id
        // 5 as tops "1005".
        if (tops > 1000)
        {
            GameInfo.EquipData.OnepieceFlg = true;
        }

        //　アイテムリスト表示
        switch (buttonName) {
		// Starts the coroutine by name so it can run ItemSelect with the category number 1 to 8. A
		// name not listed starts nothing, but the flag and return mode set above stay in place.
		case "Hair":
			StartCoroutine ("ItemSelect", 1);
			break;
		case "Onepiece":
			StartCoroutine ("ItemSelect", 2);
			break;
		case "Tops":
			StartCoroutine ("ItemSelect", 3);
			break;
		case "Bottoms":
			StartCoroutine ("ItemSelect", 4);
			break;
		case "Socks":
			StartCoroutine ("ItemSelect", 5);
			break;
		case "Shoes":
			StartCoroutine ("ItemSelect", 6);
			break;
		case "Eye":
			StartCoroutine ("ItemSelect", 7);
			break;
		case "Glasses":
			StartCoroutine ("ItemSelect", 8);
			break;
		}
	}

	/// <summary>
	/// Waits for the parts buttons to finish reversing before it builds the item list for the given
	/// category.
	/// </summary>
	IEnumerator ItemSelect(int type)
	{
        //　アイテムリストを作成
        yield return ItemButtonReverseAnimation ();
		DressUpManager.Canvas.Find ("ItemList").GetComponent<ItemListManager> ().CreateItemList (type);
	}

	/// <summary>
	/// アイテムパーツセレクト画面からドレスアップ画面に移行するときのリバースアニメーション
	/// </summary>
	IEnumerator ItemButtonReverseAnimation()
	{
		// Keeps the Animator that PlaybackAnimation returns so the loop below can poll its layer-0
		// state.
		var animator = DressUpManager.PlaybackAnimation(DressUpManager.Canvas.Find("PartsButtons").gameObject, "PartsButtons", -1, 1f);

		// Polls every 0.02 seconds and exits once normalizedTime drops below 0.5. If it never
		// does, the coroutine keeps polling.
		while (true)
		{
			yield return new WaitForSeconds(0.02f);
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
			// ボタン遷移が終了したらブレイク
			if (info.normalizedTime < 0.5f)
			{
				break;
			}
		}
        yield return new WaitForSeconds(0.02f);
	}

    /// <summary>
    /// 　決定　ボタンタップ時の処理         
    ///   決定モード・戻るモードによって分岐させる。
    ///   着せ替えが変わっていなかったら何もしない。
    /// </summary>
    public void DecideReturnButton_OnClick()
	{
		// The label text is the mode. "decide" confirms; any other value is treated as return.
		var mode = DressUpManager.Canvas.Find ("DecideReturnButton").transform.Find ("ButtonMode").GetComponent<Text> ();
		
		switch (mode.text)
		{
			// 決める時
			case "decide":
				// Compares seven equipment slots with the backup; EquipOnepiece and EquipBgImage
				// are not compared. If nothing changed, no dialog opens.
				if(GameInfo.EquipData.EquipHair.Equals(GameInfo.BackupEquipData.EquipHair) &&
                    GameInfo.EquipData.EquipTops.Equals(GameInfo.BackupEquipData.EquipTops) && 
                    GameInfo.EquipData.EquipBottoms.Equals(GameInfo.BackupEquipData.EquipBottoms) && 
                    GameInfo.EquipData.EquipEye.Equals(GameInfo.BackupEquipData.EquipEye) && 
                    GameInfo.EquipData.EquipSocks.Equals(GameInfo.BackupEquipData.EquipSocks) && 
                    GameInfo.EquipData.EquipAccesary1.Equals(GameInfo.BackupEquipData.EquipAccesary1) && 
                    GameInfo.EquipData.EquipShoes.Equals(GameInfo.BackupEquipData.EquipShoes))
				{
					return;
				}
				var msg = Instantiate(DressUpManager.MessageBoxPrefab);
				// "Yes" saves through ConfirmCostume; the second choice gets no callback.
				msg.GetComponent<MessageBoxManager>().Initialize_YesNo("このコーデで\nいいですか？", ConfirmCostume, null);
				break;

			// 戻る時
			default:
                // Return mode: resets the label to decide, removes the item list and clears
                // ButtonPressFlg so category buttons respond again.
                mode.text = "decide";
                DressUpManager.Canvas.Find ("ItemList").GetComponent<ItemListManager> ().DeleteItemList ();
                DressUpManager.ButtonPressFlg = false;
			break;
		}
	}

    /// <summary>
	/// 選択したアイテムをキャラクターに着せます。
	/// </summary>
	public void ItemNodeButton_OnClick()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        var chara = GameObject.Find(GameInfo.MainCharacterName)
			.GetComponent<MyCharacterController>();

        // A name without '|' leaves parts with one element, so every case below would index past
        // it.
        var parts = buttonName.Split('|');

		switch (parts[0])
		{
			case "hair":
				chara.SetHair(parts[1]);
				GameInfo.EquipData.EquipHair = parts[1];
			break;

			case "onepiece":

                // Onepieces are offset by 1000 and stored in both tops and bottoms. For example,
                // "0005" gives 1005 and then "1005", since int.ToString drops the leading zeros.
                // That offset is what the >1000 check in ItemPartsButton_OnClick detects.
                int id = int.Parse(parts[1]) + 1000;
                var id2 = id.ToString();
                chara.SetOnePiece(id2);
                GameInfo.EquipData.EquipOnepiece = parts[1];
                GameInfo.EquipData.EquipTops = id2;
                GameInfo.EquipData.EquipBottoms = id2;
                GameInfo.EquipData.OnepieceFlg = true;
                break;

			case "tops":
				chara.SetTops(parts[1]);
                // The bottoms still hold the onepiece id, so they reset to "0001" before the
                // onepiece state is cleared.
                if (GameInfo.EquipData.OnepieceFlg)
				{
                    chara.SetBottoms("0001");
                    GameInfo.EquipData.EquipBottoms = "0001";
                }
                GameInfo.EquipData.EquipTops = parts[1];
                GameInfo.EquipData.EquipOnepiece = string.Empty;
				GameInfo.EquipData.OnepieceFlg = false;
                break;

			case "bottoms":
				chara.SetBottoms(parts[1]);
				// Mirrors the tops case: the tops still hold the onepiece id and reset to "0001".
				if (GameInfo.EquipData.OnepieceFlg)
				{
					chara.SetTops("0001");
					GameInfo.EquipData.EquipTops = "0001";
				}
                GameInfo.EquipData.EquipBottoms = parts[1];
                GameInfo.EquipData.EquipOnepiece = string.Empty;
				GameInfo.EquipData.OnepieceFlg = false;
			break;

           	case "socks":
				chara.SetSocks(parts[1]);
                GameInfo.EquipData.EquipSocks = parts[1];
			break;

            case "shoes":
				chara.SetShoes(parts[1]);
                GameInfo.EquipData.EquipShoes = parts[1];
            break;

			case "eye":
				// Eye ids are applied through SetBody.
				chara.SetBody(parts[1]);
                GameInfo.EquipData.EquipEye = parts[1];
            break;

			case "accesary":
				chara.Setaccesary(parts[1]);
                GameInfo.EquipData.EquipAccesary1 = parts[1];
            break;
		}
	}

    /// <summary>
    /// 　戻るボタンタップ時の処理
    /// 　選択中のキャラクターに変更があった時だけダイアログを表示する。
    /// </summary>
    public void BeforeButton_OnClick()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("press");

        // Same seven-slot comparison as decide. If nothing changed, it goes straight to the menu.
        // Otherwise it asks: "Yes" saves, and the other answer reloads the menu without saving.
        if (GameInfo.EquipData.EquipHair.Equals(GameInfo.BackupEquipData.EquipHair) && 
            GameInfo.EquipData.EquipTops.Equals(GameInfo.BackupEquipData.EquipTops) && 
            GameInfo.EquipData.EquipBottoms.Equals(GameInfo.BackupEquipData.EquipBottoms) && 
            GameInfo.EquipData.EquipEye.Equals(GameInfo.BackupEquipData.EquipEye) && 
            GameInfo.EquipData.EquipAccesary1.Equals(GameInfo.BackupEquipData.EquipAccesary1) && 
            GameInfo.EquipData.EquipSocks.Equals(GameInfo.BackupEquipData.EquipSocks) && 
            GameInfo.EquipData.EquipShoes.Equals(GameInfo.BackupEquipData.EquipShoes))
        {
            GotoMenu();
        }
        else
        {
            returnFlg = true;
            var msg = Instantiate(DressUpManager.MessageBoxPrefab);
            msg.GetComponent<MessageBoxManager>().Initialize_YesNo("このコーデで\nいいですか？", 
                ConfirmCostume, GotoMenu);
        }
    }

    #endregion

    #region マイアルバム

    /// <summary>
    /// マイアルバムを表示する
    /// </summary>
    public void MyAlbumButton_OnClick()
    {
        // With album mode off, tapping a page loads that favorite through ChangeFavorite instead
        // of registering.
        DressUpManager.AlbumModeFlg = false;

        // 編集モードにして、写真の書き換えができないようにする
        var content = GameObject.Find("Canvas/MyAlbum/Content").transform;
        // Disables pages whose capture sprite is named "emptyImage", so a slot with no saved
        // favorite cannot be tapped to load.
        foreach (Transform page in content)
        {
            var img = page.Find("CaptureImage").GetComponent<Image>().sprite;
            if ("emptyImage".Equals(img.name))
            {
                page.Find("CaptureImage").GetComponent<Button>().enabled = false;
            }
        }

        // Toggles the album open or closed depending on AlbumPreviewFlg.
        PreviewMyAlbum();
    }

    #endregion

    #region 戻る

    /// <summary>
    /// 着せ替え情報を保存してメニューに戻る
    /// </summary>
    public void ConfirmCostume()
    {
        // The order matters. It persists first, then refreshes the backup so later comparisons see
        // no change, then reloads the menu.
        SaveData.SetClass<EquipData>(SaveKey.EquipData, GameInfo.EquipData);
        SaveData.Save();
        GameInfo.BackupEquipData = GameInfo.EquipData.Clone();
        GotoMenu();
    }

    /// <summary>
    /// 　アルバムに登録するか確認する。　「戻る」ボタンから呼ばれた場合はメニューに戻る処理を行う
    /// </summary>
    public void RegistAlbumCheck()
    {
        // 表示モードへ変更
        DressUpManager.AlbumModeFlg = true;
        // Re-enables every page button, empty ones included, so any slot can be chosen for
        // registration.
        var content = GameObject.Find("Canvas/MyAlbum/Content").transform;
        foreach (Transform page in content)
        {
            page.Find("CaptureImage").GetComponent<Button>().enabled = true;
        }
        // メッセージボックス生成
        var msg = Instantiate(DressUpManager.MessageBoxPrefab);
        // 今編集したコスチュームをアルバムに登録するかの確認
        if(returnFlg)
        {
            // Cleared so a later call asks without the return-to-menu path.
            returnFlg = false;
            msg.GetComponent<MessageBoxManager>().Initialize_YesNo("このコーデをアルバムに\nとうろくしますか？", PreviewMyAlbum, GotoMenu);
        }
        else
        { 
            msg.GetComponent<MessageBoxManager>().Initialize_YesNo("このコーデをアルバムに\nとうろくしますか？", PreviewMyAlbum, null);
        }
    }

    /// <summary>
    /// Opens or closes the album, shows or hides the filter, and swaps the album button icon
    /// between the album and close sprites to match.
    /// </summary>
    void PreviewMyAlbum()
    {
        var obj = DressUpManager.Canvas.Find("MyAlbum").gameObject;
        var btn = string.Empty;
        if (DressUpManager.AlbumPreviewFlg)
        {
            DressUpManager.Canvas.Find("AlbumFilter").gameObject.SetActive(false);
            DressUpManager.AlbumPreviewFlg = false;
            DressUpManager.PlaybackAnimation(obj, "myalbum", -1, 1f);
            btn = "btn_dress_album";
        }
        else
        {
            DressUpManager.Canvas.Find("AlbumFilter").gameObject.SetActive(true);
            DressUpManager.AlbumPreviewFlg = true;
            DressUpManager.PlaybackAnimation(obj, "myalbum", 1, 0);
            btn = "btn_dress_close";
        }
        DressUpManager.Canvas.Find("MyAlbumButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Dress/" + btn);
    }

    #endregion

    #region アルバムに登録

    /// <summary>
    /// どの写真のボタンを押したのかを受け取って登録の確認をする
    /// </summary>
    public void AlbumPage_OnClick()
	{
        // In album mode it asks to register, or to overwrite when the slot already has a capture.
        // ExecuteRegist uses whatever saveNumber holds on this instance.
        if (DressUpManager.AlbumModeFlg)
        {
            var msg = Instantiate(DressUpManager.MessageBoxPrefab);
            var message = "emptyImage".Equals(GetComponent<Image>().sprite.name) ? "ここにとうろくします。\nいいですか？" : "うわがきします。\nいいですか？";
            msg.GetComponent<MessageBoxManager>().Initialize_YesNo(message, ExecuteRegist, null);
        }
        else
        {
            ChangeFavorite();
        }
    }

    public void AlbumPage_OnClick2()
    {
        ChangeFavorite();
    }

    /// <summary>
    /// The four numbered handlers are identical except for the slot they assign before asking.
    /// </summary>
    public void AlbumPage01_OnClick()
    {
        var msg = Instantiate(DressUpManager.MessageBoxPrefab);
        saveNumber = "01";
        var message = "emptyImage".Equals(GetComponent<Image>().sprite.name) ? "ここにとうろくします。\nいいですか？" : "うわがきします。\nいいですか？";
        msg.GetComponent<MessageBoxManager>().Initialize_YesNo(message, ExecuteRegist, null);
    }

    public void AlbumPage02_OnClick()
    {
        var msg = Instantiate(DressUpManager.MessageBoxPrefab);
        saveNumber = "02";
        var message = "emptyImage".Equals(GetComponent<Image>().sprite.name) ? "ここにとうろくします。\nいいですか？" : "うわがきします。\nいいですか？";
        msg.GetComponent<MessageBoxManager>().Initialize_YesNo(message, ExecuteRegist, null);
    }

    public void AlbumPage03_OnClick()
    {
        var msg = Instantiate(DressUpManager.MessageBoxPrefab);
        saveNumber = "03";
        var message = "emptyImage".Equals(GetComponent<Image>().sprite.name) ? "ここにとうろくします。\nいいですか？" : "うわがきします。\nいいですか？";
        msg.GetComponent<MessageBoxManager>().Initialize_YesNo(message, ExecuteRegist, null);
    }

    public void AlbumPage04_OnClick()
    {
        var msg = Instantiate(DressUpManager.MessageBoxPrefab);
        saveNumber = "04";
        var message = "emptyImage".Equals(GetComponent<Image>().sprite.name) ? "ここにとうろくします。\nいいですか？" : "うわがきします。\nいいですか？";
        msg.GetComponent<MessageBoxManager>().Initialize_YesNo(message, ExecuteRegist, null);
    }

    void ChangeFavorite()
    {
        // Uses the last character of the parent's name as the slot. For example, "AlbumPage3"
        // gives "3", which matches FavoriteIndex 3 saved from "03". Only single digits work.
        var no = transform.parent.name.Substring(transform.parent.name.Length - 1, 1);
        var favoriteList = SaveData.GetList(SaveKey.FavoriteList, new List<EquipData>());
        // ToList()[0] requires an entry with that index to exist in the saved list.
        var fInfo = favoriteList.Where(a => a.FavoriteIndex.Equals(int.Parse(no))).ToList()[0];
        var cChara = GameObject.Find(GameInfo.MainCharacterName)
                .GetComponent<MyCharacterController>();
        cChara.SetSavedCostume(fInfo);
        // The current equipment becomes a Clone of the favorite, so decide and back then compare
        // it with the unchanged backup.
        GameInfo.EquipData = fInfo.Clone();
    }

    #endregion

    #region 着せ替えを写真として登録

    /// <summary>
    /// 着せ替えを写真として登録する処理を呼び出す
    /// </summary>
    public void ExecuteRegist()
    {
        // Started by name so the registration flow runs across frames.
        StartCoroutine("SaveAlbum");
    }

    /// <summary>
    /// アルバムへの着せ替え登録の流れ
    /// </summary>
    public IEnumerator SaveAlbum()
    {
        // ボタン制御
        yield return StartCoroutine("AllButtonOnOff", false);

        // ポップアップが表示されていたら、制御を戻る
        while (GameObject.Find("MessageBox(Clone)") != null)
        {
            yield return null;
        }

        // アルバムに登録
        yield return StartCoroutine("Capture");

        // ボタン制御
        yield return StartCoroutine("AllButtonOnOff", true);
        var msgBox = Instantiate(DressUpManager.MessageBoxPrefab);
        msgBox.GetComponent<MessageBoxManager>().Initialize_OK("とうろくしました！", null);
    }

    /// <summary>
    /// パーツのアクティブ化と非アクティブ化を行う
    /// </summary>
    /// <param name="activeFlg"> アクティブ・非アクティブ </param>
    public IEnumerator AllButtonOnOff(bool activeFlg)
    {
        // Images are disabled rather than objects deactivated here, so the buttons keep their
        // place in the hierarchy. Other elements below are deactivated outright.
        foreach(Transform button in DressUpManager.Canvas.Find("PartsButtons"))
        {
            button.GetComponent<Image>().enabled = activeFlg;
        }

        foreach (Transform button in DressUpManager.Canvas.Find("MyAlbum/Content"))
        {
            button.GetComponent<Image>().enabled = activeFlg;
            button.Find("CaptureImage").GetComponent<Image>().enabled = activeFlg;
            button.Find("Button").GetComponent<Image>().enabled = activeFlg;
        }

        DressUpManager.Canvas.Find("ItemList/Viewport/Content").gameObject.SetActive(activeFlg);
        DressUpManager.Canvas.Find("MenuBack").GetComponent<Image>().enabled = activeFlg;
        DressUpManager.Canvas.Find("DecideReturnButton").GetComponent<Image>().enabled = activeFlg;
        DressUpManager.Canvas.Find("MyAlbumButton").gameObject.SetActive(activeFlg);
        DressUpManager.Canvas.Find("ReturnButton").gameObject.SetActive(activeFlg);
        GameObject.Find("PlayerCanvas").transform.Find("Status").gameObject.SetActive(activeFlg);
        GameObject.Find("PlayerCanvas").transform.Find("GameMoney").gameObject.SetActive(activeFlg);

        yield return null;
    }

    /// <summary>
    /// Capture
    /// </summary>
    public IEnumerator Capture()
    {
        // Relative path used both for the capture call and under persistentDataPath, for example
        // "Images/favorite02.png".
        var fileName = "Images/favorite" + saveNumber + ".png";
        // 同名のファイルが存在する場合は削除
        if (File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            // Deleting the old file means the wait loop below ends only when the new capture
            // appears.
            File.Delete(Application.persistentDataPath + "/" + fileName);
        }

        // Captureの保存先
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Images"));

        // キャプチャを保存
        Application.CaptureScreenshot(fileName);

        // フルパスを作る
        var fullPath = Path.Combine(Application.persistentDataPath, fileName);

        // ファイルが作成されるのを待つ
        while (!File.Exists(fullPath))
        {
            // Waits frame by frame. If the screenshot is never written at fullPath, this loop does
            // not end.
            yield return null;
        }

        // 保存データ作成
        var favoriteData = new EquipData();
        // "03" parses to 3; ChangeFavorite looks entries up by this index.
        favoriteData.FavoriteIndex = int.Parse(saveNumber);
        favoriteData.EquipHair = GameInfo.EquipData.EquipHair;
        favoriteData.EquipTops = GameInfo.EquipData.EquipTops;
        favoriteData.EquipBottoms = GameInfo.EquipData.EquipBottoms;
        favoriteData.EquipSocks = GameInfo.EquipData.EquipSocks;
        favoriteData.EquipShoes = GameInfo.EquipData.EquipShoes;
        favoriteData.EquipEye = GameInfo.EquipData.EquipEye;
        favoriteData.EquipAccesary1 = GameInfo.EquipData.EquipAccesary1;
        favoriteData.EquipBgImage = GameInfo.EquipData.EquipBgImage;

        var favoriteList = SaveData.GetList(SaveKey.FavoriteList, new List<EquipData>());
        // An entry with the same index is replaced at the same position to keep the list order;
        // otherwise the new entry is appended.
        if (favoriteList.Count > 0)
        {
            var favo = favoriteList.Where(a => a.FavoriteIndex.Equals(favoriteData.FavoriteIndex)).ToList();
            if (favo.Count > 0)
            {
                var index = favoriteList.IndexOf(favo[0]);
                favoriteList.RemoveAt(index);
                favoriteList.Insert(index, favoriteData);
            }
            else
            {
                favoriteList.Add(favoriteData);
            }
        }
        else
        {
            favoriteList.Add(favoriteData);
        }
        SaveData.SetList(SaveKey.FavoriteList, favoriteList);
        SaveData.Save();

        yield return null;

        // UI設定
        var spr = DressUpManager.TextureToSprite(Application.persistentDataPath + "/" + fileName);
        transform.GetComponent<Image>().enabled = true;

        // Only "01" to "04" update a page image; any other slot still saves but shows nothing.
        if (saveNumber.Equals("01"))
        {
            DressUpManager.Canvas.Find("MyAlbum/Content/AlbumPage1/CaptureImage").GetComponent<Image>().sprite = spr;
        }
        else if (saveNumber.Equals("02"))
        {
            DressUpManager.Canvas.Find("MyAlbum/Content/AlbumPage2/CaptureImage").GetComponent<Image>().sprite = spr;
        }
        else if (saveNumber.Equals("03"))
        {
            DressUpManager.Canvas.Find("MyAlbum/Content/AlbumPage3/CaptureImage").GetComponent<Image>().sprite = spr;
        }
        else if (saveNumber.Equals("04"))
        {
            DressUpManager.Canvas.Find("MyAlbum/Content/AlbumPage4/CaptureImage").GetComponent<Image>().sprite = spr;
        }

        transform.GetComponent<Button>().enabled = true;

    }

    #endregion

    /// <summary>
    /// ページを読み込み直して、メニューに戻る
    /// </summary>
    void GotoMenu()
    {
        // Reloads the menu scene with a fade, which is how each exit path leaves this screen.
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameInfo.Scene_Menu, GameInfo.FadeSpeed);
    }
}
