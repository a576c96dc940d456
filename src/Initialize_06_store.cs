/*
 * Builds the item list for the store chosen by GameInfo.ActiveStore. Awake hides the star UI and
 * removes the dummy camera. Start resets the button flag, shows and places the character, aims the
 * camera and maps the store number to a master data name. It then clears old list entries and
 * starts the fetch. The fetch coroutine fills shopLinenapList from DBAccessManager, and Update
 * turns one entry per frame into a ShopItemIcon under the scroll view content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Initialize_06_store : MonoBehaviour
{
    // ストア選択用アイコン
    public Sprite[] stores;

    // アクティブなストアのマスタデータ名
    private string activeStoreName;

    // いろいろ購入リスト
    List<ItemData> shopLinenapList = new List<ItemData>();

    // ボタン押下フラグ
    static public bool ButtonPressFlg;

    void Awake()
    {
        // スター数、顔アイコンを隱す
        GameObject CanvasUi = GameObject.Find("PlayerCanvas");
        CanvasUi.transform.Find("STAR").gameObject.SetActive(false);

        // ダミーカメラを削除する
        GameInfo.DestroyDummyCamera(false);
    }

    // Use this for initialization
    void Start()
    {
        // ButtonPressFlg is static, so it keeps its value across scene loads; resetting it here
        // starts each store visit with no press recorded.
        ButtonPressFlg = false;

        // キャラを再表示（Awakeで隠したので、カメラから探す）
        GameObject.Find(GameInfo.MainCameraName).transform.Find("View/mycharacter_Control/mycharacter").gameObject.SetActive(true);

        // 選択したストア
        GameObject.Find(GameInfo.MainCameraName).transform.localPosition = new Vector3((GameInfo.ActiveStore - 1) * 10, 0, -10);

        // マイキャラの大きさと位置を設定する
        GameObject.Find(GameInfo.MainCharacterName).transform.parent.localScale = new Vector3(0.0025f, 0.0025f, 0.0f);
        GameObject.Find(GameInfo.MainCharacterName).transform.parent.localPosition = new Vector3(-1.1f, 2.3f, 0.0f);

        // アニメーションを変更する
        MyCharacterController controller = GameObject.Find(GameInfo.MainCharacterName).GetComponent<MyCharacterController>();
        controller.PlayMyCharAnimation(GameInfo.Animation_waiting0);

        // Store 8 (eye) overrides the values just set, doubling the scale to 0.005 and lowering
        // the character to y -0.5.
        if(GameInfo.ActiveStore == 8) {
            GameObject.Find(GameInfo.MainCharacterName).transform.parent.localScale = new Vector3(0.005f, 0.005f, 0.0f);
            GameObject.Find(GameInfo.MainCharacterName).transform.parent.localPosition = new Vector3(-1.1f, -0.5f, 0.0f);
        }

        // マイキャラの見え方を変える
        GameObject.Find(GameInfo.MainCameraName).GetComponent<Camera>().orthographicSize = 5.0f;

        // Any ActiveStore outside 1 to 9 leaves the name empty, and it is passed to the fetch as
        // is.
        activeStoreName = string.Empty;
        // ストアに応じてストアのマスターデータを変更する
        switch (GameInfo.ActiveStore)
        {
            case 1:
                activeStoreName = "hair";
                break;
            case 2:
                activeStoreName = "dress";
                break;
            case 3:
                activeStoreName = "socks";
                break;
            case 4:
                activeStoreName = "shoes";
                break;
            case 5:
                activeStoreName = "socks2";
                break;
            case 6:
                activeStoreName = "shoes2";
                break;
            case 7:
                activeStoreName = "hair2";
                break;
            case 8:
                activeStoreName = "eye";
                break;
            case 9:
                activeStoreName = "dress2";
                break;
        }

        // リスト項目を削除しておく
        foreach (Transform child in GameObject.Find("Canvas").transform.Find("Scroll View/Viewport/Content"))
        {
            // Destroy takes effect at the end of the frame, so the old icons stay children until
            // then.
            Destroy(child.gameObject);
        }

        // ターゲットアイテムのリストを取得する
        StartCoroutine("GetTargetItemList");
    }

    // Update is called once per frame
    void Update()
    {
        // ---------リスト表示処理---------
        if (shopLinenapList.Count > 0)
        {
            // Update builds one icon per frame, taking entries from the front of the list until it
            // is empty.
            ItemData itemData = shopLinenapList[0];
            GameObject prefab = (GameObject)Resources.Load("Prefabs/ShopItemIcon");
            GameObject parent = GameObject.Find("Canvas").transform.Find("Scroll View/Viewport/Content").gameObject;
            GameObject linenap = Instantiate(prefab);

            // アイテムのアイコン画像を変更する
            Sprite linenapIcon = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle("icon_" + itemData.ItemType + itemData.ItemId);
            linenap.transform.Find("IconImage").GetComponent<Image>().sprite = linenapIcon;

            // すでに所持しているならSoldOutFilterを非表示にする
            foreach (PossessionData p in GameInfo.PossessionDataList)
            {
                // Only a possession record whose ItemType and ItemId both match counts as owned.
                if (itemData.ItemType.Equals(p.ItemType) && itemData.ItemId.Equals(p.ItemId))
                {
                    linenap.transform.Find("SoldOutFilter").gameObject.SetActive(false);
                }
            }

            // 値段を設定する
            linenap.transform.Find("PricePlate/PriceText").GetComponent<Text>().text = string.Format("{0:#,0}", itemData.Price);

            // 押された時に参照するデータ情報を設定する
            linenap.transform.Find("IconImage").GetComponent<StoreButtonManager>().itemData = itemData.Clone();
            // The icon and the filter each get their own clone, so a press on either sees the item
            // without sharing the list entry.
            linenap.transform.Find("SoldOutFilter").GetComponent<StoreButtonManager>().itemData = itemData.Clone();

            // Contentに追加する
            linenap.transform.SetParent(parent.transform, false);

            // リストを消す
            shopLinenapList.RemoveAt(0);

            // 最初のアイテムを表示しておく
            if (parent.transform.childCount == 1)
            {
                // A childCount of 1 means the icon just added is the first, so the preview shows
                // the first item of the list.
                GameObject.Find("Canvas").transform.Find("PreviewImage").GetComponent<ItemController>().SetItemData(itemData);
            }

        }
    }

    // ターゲットアイテムのリストを取得する
    IEnumerator GetTargetItemList()
    {
        // いろいろ購入リストを取得する
        yield return StartCoroutine("GetShopLinenapList");
    }

    // いろいろ購入リストを取得する
    IEnumerator GetShopLinenapList()
    {
        // The DBAccessManager coroutine leaves its result in Current, which is read after the run
        // finishes.
        IEnumerator coroutine = SingletonMonoBehaviour<DBAccessManager>.Instance.GetShopLinenapList(activeStoreName);
        yield return StartCoroutine(coroutine);
        // On a database error the list stays empty, so Update builds no icons.
        if (SingletonMonoBehaviour<DBAccessManager>.Instance.ErrFlg)
        {
            yield break;
        }
        // Assigning a non-empty list starts the per-frame icon building in Update.
        shopLinenapList = (List<ItemData>)coroutine.Current;
    }
}
