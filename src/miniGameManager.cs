/*
 * Runs the prize mini-game scene. Start hides the banner ad and puts the backup costume back on
 * the main character. It then either shows a cached prize that is still unowned or starts
 * PrizeUpdate. PrizeUpdate fetches shuffled prize candidates through DBAccessManager. If every
 * candidate is owned, it falls back to item types drawn by weight from PrizeData. If no type is
 * left, it offers a 3000-jewel jackpot. Each ball costs a star, FlipForce is a static flag, and
 * GoalProcess pays out by goal name. The chosen item is shared as PrizeData and cached in
 * GameInfo.Prize_cache.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;
using TMPro;

public class miniGameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the flip button; FlipperScript clears it after one push.
    /// </summary>
    public static bool FlipForce = true;
    /// <summary>
    /// The current prize candidates; GetCorrectItem replaces them with workList when it tries a
    /// fallback type.
    /// </summary>
    private List<ItemData> PrizeItemList;
    private List<ItemData> workList;
    /// <summary>
    /// The weighted fallback types not yet tried in this PrizeUpdate run; GetCorrectItem removes
    /// each type it uses.
    /// </summary>
    private  PrizeData pData;
    /// <summary>
    /// The chosen prize item. It is taken from the cache or set by ObtainedItem to the first
    /// unowned candidate, and a jackpot grants it.
    /// </summary>
    private ItemData PrizeData;
    /// <summary>
    /// The icon of the current prize, which the jackpot popup in GoalProcess shows again.
    /// </summary>
    public static Texture PrizeTexture;
    // Use this for initialization
    void Start()
    {
        // The banner is hidden only when both the object and its component exist.
        GameObject adfurikun = GameObject.Find("AdfurikunUtility");
        if(adfurikun != null)
        {
            AdfurikunUtility manager= adfurikun.GetComponent<AdfurikunUtility>();
            if(manager != null)
            {
                manager.hideBannerAd(0);
            }
        }
        
        GameInfo.DestroyDummyCamera(true);

        if (GameObject.Find(GameInfo.MainCharacterName) != null)
        {
            MyCharacterController myChara = GameObject.Find(GameInfo.MainCharacterName).GetComponent<MyCharacterController>();
            // EquipData gets a clone of the backup, so later costume edits leave the backup
            // unchanged. The scale and position fit the character into this scene.
            myChara.SetSavedCostume(GameInfo.BackupEquipData);
            myChara.transform.parent.localScale = new Vector3(0.005f, 0.005f, 0f);
            myChara.transform.parent.localPosition = new Vector3(0.65f, -0.39f, 0f);
            GameInfo.EquipData = GameInfo.BackupEquipData.Clone();

            myChara.PlayMyCharAnimation(GameInfo.Animation_waiting0);
            myChara.StopMyCharAnimation();
        }
        PrizeItemList = new List<ItemData>();
        workList = new List<ItemData>();
        Debug.Log(GameInfo.Prize_cache);
        // Every prize display starts hidden, and one branch below turns on the display that is
        // needed.
        GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = false;
        GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = false;
        GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = false;
        //前回景品キャッシュがある場合

        if (GameInfo.Prize_cache != null)
        {
            this.PrizeData = GameInfo.Prize_cache;
            //保持アイテムチェック
            if (CheckCache(PrizeData))
            {
                // A cached prize that the player now owns is dropped and a new one is drawn. An
                // unowned one is shown again without a server call.
                StartCoroutine("PrizeUpdate");
            }
            else
            {
                // A cached entry named Jewel shows the jewel display with a jackpot label of 3000.
                // Any other entry shows the item icon with a label of 0.
                if (GameInfo.Prize_cache.ItemName == "Jewel")
                {
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = false;
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = true;
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = true;
                    GameObject.Find("FieldObjects").transform.Find("goals/Jackpot").GetComponent<Text>().text = "3000";
                }
                else
                {
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = true;
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = false;
                    GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = false;
                    GameObject.Find("FieldObjects").transform.Find("goals/Jackpot").GetComponent<Text>().text = "0";
                }

                GameObject.Find("Canvas").transform.Find("bgFilter").GetComponent<Image>().enabled = false;

                // The icon key is "icon_" plus the item type plus the id, the same key
                // SetPrizeSprite uses.
                PrizeTexture = AssetBundleManager.Instance.GetTextureFromAssetBundle("icon_" + PrizeData.ItemType + PrizeData.ItemId);
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().texture = PrizeTexture;
            }
        }
        else
        {
            StartCoroutine("PrizeUpdate");
        }
    }

    private IEnumerator PrizeUpdate()
    {
        // bgFilter stays on while a prize is chosen. Both result paths below turn it off, and a
        // communication error leaves it on.
        GameObject.Find("Canvas").transform.Find("bgFilter").GetComponent<Image>().enabled = true;

        // A new PrizeData gives this run the full set of four weighted fallback types.
        pData = new PrizeData();

        yield return StartCoroutine("GetPrizeItemList");
        // 通信エラーの時は景品を決めない
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
        // ObtainedItem returns true only when the last item checked is owned, which means every
        // prize candidate is owned. Then another item type, drawn by weight, is tried until an
        // unowned item is found; once no type is left, 3000 gems are offered in place of an item.
        while (ObtainedItem(PrizeItemList) && pData.PrizeList.Count > 0)
        {
            // Each pass swaps in the shuffled items of one type drawn by weight, and the loop
            // condition checks them again. When every candidate is owned, dress is tried first 3
            // times in 8.
            yield return StartCoroutine("GetCorrectItem", PrizeItemList);
            if (DBAccessManager.Instance.ErrFlg) { yield break; }
        }
        // When the loop ends while ObtainedItem is still true, PrizeList must be empty. When it is
        // false, ObtainedItem has already stored the unowned item in PrizeData.
        if (ObtainedItem(PrizeItemList)) {
            if (pData.PrizeList.Count <= 0)
            {
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = false;
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = true;
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = true;
                GameObject.Find("FieldObjects").transform.Find("goals/Jackpot").GetComponent<Text>().text = "3000";
                GameObject.Find("Canvas").transform.Find("bgFilter").GetComponent<Image>().enabled = false;
            }         
        }
        else
        {
            SetPrizeSprite(PrizeData);
        }
    }

    public IEnumerator GetPrizeItemList()
    {
        // The DB coroutine runs to its end, and its result is read from coroutine.Current as the
        // item list.
        var coroutine = DBAccessManager.Instance.GetPrizeItemList();
        yield return StartCoroutine(coroutine);
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
        PrizeItemList = (List<ItemData>)coroutine.Current;
        PrizeItemList = ListShuffle(PrizeItemList);
    }

    public IEnumerator GetExistingItemList(string ItemType)
    {
        var coroutine = DBAccessManager.Instance.GetShopLinenapList(ItemType);
        yield return StartCoroutine(coroutine);
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
        workList= (List<ItemData>)coroutine.Current;
        workList = ListShuffle(workList);
    }

    /// <summary>
    /// Random indices are drawn until every index has appeared once, and the items are then copied
    /// in that order. A new list is returned, the input is not changed, and an empty input gives an
    /// empty list.
    /// </summary>
    public List<ItemData> ListShuffle(List<ItemData> ItemList)
    {
        List<ItemData> rList = new List<ItemData>();
        List<int> indexList = new List<int>();
        int randomIndex = 0;
        while (indexList.Count < ItemList.Count)
        {
            randomIndex = UnityEngine.Random.Range(0, ItemList.Count);
            if (indexList.IndexOf(randomIndex) < 0) { indexList.Add(randomIndex); }
        }

        foreach (int i in indexList)
        {
            rList.Add(ItemList[i]);
        }

        return rList;
    }


    private IEnumerator GetCorrectItem(List<ItemData> oldList)
    {
        // The weights follow PrizeList order, so the picked index names the same entry. That entry
        // is removed after its items are fetched, so no type is tried twice in a run.
        int[] weight = new int[pData.PrizeList.Count];
        for (int i = 0; i < pData.PrizeList.Count; i++)
        {
            weight[i] = pData.PrizeList[i].ItemWeight;
        }
        int prizeIndex = WeightedPick(weight);
        string PickUpItemType = pData.PrizeList[prizeIndex].ItemType;
        // On an error, GetExistingItemList leaves workList as it was, and PrizeUpdate stops when
        // it checks ErrFlg.
        yield return StartCoroutine("GetExistingItemList",PickUpItemType);
        pData.PrizeList.RemoveAt(prizeIndex);
        PrizeItemList = workList;
    }

    private bool ObtainedItem(List<ItemData> List)
    {
        // Candidates are checked in order against GameInfo.PossessionDataList by type and id, and
        // flg is reset for each one. The first unowned item is stored in PrizeData and false is
        // returned. True is returned only when every item is owned. An empty list returns false
        // and leaves PrizeData unchanged.
        bool flg = false;
        for (int i = 0; i < List.Count; i++)
        {
            ItemData datum = List[i];
            flg = false;
            foreach (PossessionData possesion in GameInfo.PossessionDataList)
            {
                if (datum.ItemType.Equals(possesion.ItemType) && datum.ItemId.Equals(possesion.ItemId))
                {
                    flg = true;
                    break;
                }
            }
            //景品が見つかった場合
            if (!flg)
            {
                //覚えておく
                this.PrizeData = datum;
                break;
            }
        }
        return flg;
    }

    /// <summary>
    /// Returns an index with a chance proportional to its weight. A number in [0, total) is drawn,
    /// and weights are subtracted in order until it falls below one. With {3,2,2,1}, total 8, a
    /// draw of 4 passes index 0 (4-3=1) and lands on index 1.
    /// </summary>
    private int WeightedPick(int[] weights)
    {
        int total = 0;
        int pickedIndex = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
        }
        int rndPick = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (rndPick < weights[i])
            {
                pickedIndex = i;
                break;
            }
            else
            {
                rndPick -= weights[i];
            }
        }

        return pickedIndex;
    }

    private void SetPrizeSprite(ItemData PrizeData) {

            // The prize icon goes on the mount and into a PrizeSelectBox popup. The item display
            // is shown with a jackpot label of 0, and the prize is cached so the next Start can
            // reuse it while it stays unowned.
            PrizeTexture = AssetBundleManager.Instance.GetTextureFromAssetBundle("icon_" + PrizeData.ItemType + PrizeData.ItemId);
            GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().texture = PrizeTexture;

            //探す印
            GameObject PrizeViewBox = Instantiate((GameObject)Resources.Load("Prefabs/PrizeSelectBox"));
            PrizeViewBox.transform.Find("Message/PrizeView").GetComponent<RawImage>().texture = AssetBundleManager.Instance.GetTextureFromAssetBundle("icon_" + PrizeData.ItemType + PrizeData.ItemId);
            PrizeViewBox.GetComponent<MessageBoxManager>().Initialize_OK("It's a per-item！", null);

            GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = true;
            GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = false;
            GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = false;

            GameObject.Find("FieldObjects").transform.Find("goals/Jackpot").GetComponent<Text>().text = "0";

            GameObject.Find("Canvas").transform.Find("bgFilter").GetComponent<Image>().enabled = false;
            
            GameInfo.Prize_cache = PrizeData;
        
    }

    /// <summary>
    /// スタートボタンが押された時：スターを1つ使い、ダミープレイヤーの位置にボールを出す
    /// </summary>
    public void StartButton_OnClick()
    {
        // スターが無い時はラウンドを始めず、ミニゲームを終える
        if (GameInfo.UserData.StarCount <= 0)
        {
            GameObject msgBox = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"));

            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("★ has become 0.\nSee you!", GameObject.Find("PlayerCanvas").transform.Find("ReturnButton").GetComponent<BeforeButtonManager>().BeforeButton_OnClick);
            return;
        }
        // A star is spent only after the zero check, so StarCount does not go below zero here.
        GameInfo.UserData.StarCount--;
        GameObject.Find("Canvas").transform.Find("StartButton").gameObject.SetActive(false);
        GameObject dummyPlayer = GameObject.Find("DummyPlayer");
        // The ball appears where DummyPlayer stands. DummyPlayer is then hidden and the start
        // button turned off, and neither is turned back on in this class.
        Instantiate((GameObject)Resources.Load("Prefabs/Ball"), dummyPlayer.transform.position, Quaternion.identity);
        dummyPlayer.SetActive(false);
    }

    /// <summary>
    /// フリップボタンが押された時：次にフリッパーを離れるボールを1回押す
    /// </summary>
    public void FlipButton_OnClick()
    {
        FlipForce = true;
    }

    public IEnumerator GoalProcess(string goalName, int juwels)
    {
        // Settles a goal by name. Jewel adds the given jewels and ends the session when no stars
        // are left. Jackpot grants the prize item when juwels is 0 and adds the jewels otherwise,
        // and its popup's OK runs GetAfterProcess. Any other name only plays the waiting
        // animation.
        MyCharacterController myCharCtl= GameObject.Find(GameInfo.MainCharacterName).GetComponent<MyCharacterController>();
        myCharCtl.PlayMyCharAnimation(GameInfo.Animation_waiting0);

        switch (goalName)
        {
            //ジュエルプレゼント
            case "Jewel":
                GameInfo.UserData.Juwel += juwels;
                myCharCtl.PlayMyCharAnimation(GameInfo.Animation_unhappy);
                if (GameInfo.UserData.StarCount <= 0)
                {
                    GameObject msgBox = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"));

                    msgBox.GetComponent<MessageBoxManager>().Initialize_OK("★ has become 0.\nSee you!", GameObject.Find("PlayerCanvas").transform.Find("ReturnButton").GetComponent<BeforeButtonManager>().BeforeButton_OnClick);
                }
                break;
            //ジャックポット（商品ゲット処理）
            case "Jackpot":
                myCharCtl.PlayMyCharAnimation(GameInfo.Animation_happy);

                // Every prize display is hidden, because GetAfterProcess may draw and show a new
                // prize.
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/Prize").GetComponent<RawImage>().enabled = false;
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage").GetComponent<RawImage>().enabled = false;
                GameObject.Find("Canvas").transform.Find("Items/PrizeMount/JewelImage/JewelText").GetComponent<TextMeshProUGUI>().enabled = false;

                //商品の場合
                if (juwels == 0)
                {
                    //景品をゲット処理
                    yield return StartCoroutine("AccessPossessionItem", PrizeData);
                    // The item is inserted and the possession list reloaded before the popup
                    // appears.
                    Analytics.CustomEvent("MiniGame_GET");
                    GameObject PrizeViewBox = Instantiate((GameObject)Resources.Load("Prefabs/PrizeViewBox"));
                    PrizeViewBox.transform.Find("Message/PrizeView").GetComponent<RawImage>().texture = PrizeTexture;
                    PrizeViewBox.GetComponent<MessageBoxManager>().Initialize_OK("Congrats！", GetAfterProcess);
                }
                else
                {
                    GameInfo.UserData.Juwel += juwels;
                    Analytics.CustomEvent("MiniGame_MISS");
                    GameObject PrizeViewBox = Instantiate((GameObject)Resources.Load("Prefabs/PrizeJewelViewBox"));
                    PrizeViewBox.GetComponent<MessageBoxManager>().Initialize_OK("Congrats！", GetAfterProcess);
                }
                break;
        }
    }

    //景品キャッシュチェック
    private bool CheckCache(ItemData cache)
    {
        // Returns true when the cached item's type and id match any possession, so Start draws a
        // new prize.
        bool flg = false;
        foreach (PossessionData possesion in GameInfo.PossessionDataList)
        {
            if (cache.ItemType.Equals(possesion.ItemType) && cache.ItemId.Equals(possesion.ItemId))
            {
                flg = true;
                break;
            }
        }

        return flg;
    }

    private IEnumerator AccessPossessionItem(ItemData getItem)
    {
        // ItemId is parsed as an int for the insert, and an id that is not numeric throws
        // FormatException.
        yield return StartCoroutine(DBAccessManager.Instance.InsertPossesionItem(GameInfo.UserData.UserId,int.Parse(getItem.ItemId),getItem.ItemType));
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
        yield return StartCoroutine(DBAccessManager.Instance.GetPossesionItemList(GameInfo.UserData.UserId));
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
    }

    private void GetAfterProcess()
    {
        // Runs on the popup's OK. With no stars left, the session ends through the return button's
        // handler. Otherwise a new prize is drawn.
        if (GameInfo.UserData.StarCount <= 0)
        {
            GameObject msgBox = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"));

            msgBox.GetComponent<MessageBoxManager>().Initialize_OK("★ has become 0.\nSee you!", GameObject.Find("PlayerCanvas").transform.Find("ReturnButton").GetComponent<BeforeButtonManager>().BeforeButton_OnClick);
        }
        else
        {
            StartCoroutine("PrizeUpdate");
        }
    }

}

/// <summary>
/// An item type name paired with a draw weight, used for the entries of PrizeList.
/// </summary>
public class bPrizeData
{
    public string ItemType;
    public int ItemWeight;

    public bPrizeData()
    {

    }

    public bPrizeData(string itemType, int itemWeight)
    {
        this.ItemType = itemType;
        this.ItemWeight = itemWeight;
    }
}

public class PrizeData : bPrizeData
{
    public List<bPrizeData> PrizeList;
    private string[] items = new string[] { "dress", "socks", "shoes", "hair" };
    private int[] itemWeight = new int[] { 3, 2, 2, 1 };

    /// <summary>
    /// Each instance lists four fallback types, weighted dress 3, socks 2, shoes 2 and hair 1, for
    /// a total of 8. The ItemType and ItemWeight it inherits stay unset.
    /// </summary>
    public PrizeData()
    {
        PrizeList = new List<bPrizeData>();
        for (int i = 0; i < items.Length; i++)
        {
            bPrizeData bPD = new bPrizeData(items[i], itemWeight[i]);
            PrizeList.Add(bPD);
        }
    }
}
