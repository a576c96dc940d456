/*
 * Builds and clears a list of owned items of one category. CreateItemList copies the matching
 * entries from GameInfo.PossessionDataList into possessionList. Update then takes the head of that
 * queue and instantiates at most one icon per frame, so the icons appear one after another.
 * DeleteItemList empties the queue, plays each node's animation in reverse, destroys the node, and
 * replays the PartsButtons animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ItemListManager : MonoBehaviour {
    // リストに表示させるアイテムの種類
    public int selectedItem;
    // アイテムリスト
    List<PossessionData> possessionList;
    // Listに表示させるアイテムのプレハブ
    GameObject itemNode;

    // Use this for initialization
    void Start () {
        // アイテムアイコンのプレハブを取得
        itemNode = Resources.Load<GameObject>("Prefabs/DressItemIcon");
        // The queue has to exist before CreateItemList adds to it.
        possessionList = new List<PossessionData>();
    }
	
	// Update is called once per frame
	void Update () {
		// The queue drains one item per frame: five hair items take five frames to show.
		if(possessionList != null && possessionList.Count > 0) {
            GameObject node = Instantiate(itemNode);
            // The sprite name joins the item type and id with no separator after the "icon_"
            // prefix.
            node.transform.Find("NodeImage").GetComponent<Image>().sprite = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle("icon_" + possessionList[0].ItemType + possessionList[0].ItemId);

            // DressUpButtonManager receives the type and id joined by a pipe.
            node.transform.Find("NodeImage").GetComponent<DressUpButtonManager>().buttonName = possessionList[0].ItemType + "|" + possessionList[0].ItemId;
            // Passing false places the node in the content's local layout rather than keeping its
            // world position.
            node.transform.SetParent(transform.Find("Viewport/Content"), false);

            possessionList.RemoveAt(0);
        }
	}

    /// <summary>
    /// リストに表示するアイテムを作成する。
    /// </summary>
    /// <param name="select"> 表示するアイテム </param>
    public void CreateItemList(int select) {
        // Values outside 1 to 8 add nothing. AddRange appends, so a second call made without
        // DeleteItemList queues both sets.
        selectedItem = select;
        // アイテムの種類ごとに適切なアイテムをリストに加える
        switch (selectedItem) {
            // 髪型
            case 1:
                // Equals is an exact, case-sensitive match on the item type.
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("hair")).ToList());
                break;
            // ワンピース
            case 2:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("onepiece")).ToList());
                break;
            // トップス
            case 3:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("tops")).ToList());
                break;
            // ボトムス
            case 4:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("bottoms")).ToList());
                break;
            // ソックス
            case 5:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("socks")).ToList());
                break;
            // シューズ
            case 6:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("shoes")).ToList());
                break;
            // 瞳
            case 7:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("eye")).ToList());
                break;
            // アクセサリー
            case 8:
                possessionList.AddRange(GameInfo.PossessionDataList.Where(a => a.ItemType.Equals("accesary")).ToList());
                break;
        }
    }

    /// <summary>
    /// リストを初期化するメソッド
    /// </summary>
    public void DeleteItemList() {
        // A new empty list stops Update from adding any icons that were still waiting.
        possessionList = new List<PossessionData>();
        StartCoroutine("Clear");
    }

    /// <summary>
    /// 順番に初期化するメソッド
    /// </summary>
    IEnumerator Clear() {
        // リスト内のアイテムを削除する。
        yield return StartCoroutine("DeleteItem");

        // DeleteItem yields only one frame, so this replay starts while the nodes' reverse
        // animations may still be running.
        Animator animator = GameObject.Find("Canvas/PartsButtons").GetComponent<Animator>();
        animator.SetFloat("Speed", 1);
        animator.Play(Animator.StringToHash("PartsButtons"), 0, 0);
    }

    /// <summary>
    /// アイテムを削除するメソッド
    /// </summary>
    IEnumerator DeleteItem() {
        Transform itemList = transform.Find("Viewport/Content");
        foreach (Transform tran in itemList) {
            // Each child gets its own coroutine, so all the nodes animate at the same time.
            StartCoroutine("DeleteNode", tran);
        }
        yield return null;
    }

    /// <summary>
    /// アイテムを削除するメソッド（アニメーション付）
    /// </summary>
    /// <param name="tran"></param>
    public IEnumerator DeleteNode(Transform tran) {
        Animator animator = tran.GetComponent<Animator>();
        yield return Animation(animator);
        // The node is destroyed only after its reverse animation has finished.
        Destroy(tran.gameObject);
    }

    /// <summary>
    /// ボタンが押された時のアニメーション
    /// </summary>
    public IEnumerator Animation(Animator animator) {
        // 再生スピードを-1にして逆再生
        animator.SetFloat("Speed", -1);
        // A speed of -1 with a start time of 1 plays the "itemNode" state from its end back to its
        // beginning.
        animator.Play(Animator.StringToHash("itemNode"), 0, 1);

        // アニメーション再生完了まで待機
        while (true) {
            yield return new WaitForSeconds(0.02f);
            // 再生が終了したか確認（終了していればループを抜ける）
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            // When played in reverse, normalizedTime drops below zero once playback passes the
            // start of the state. The check runs every 0.02 seconds.
            if (info.normalizedTime < 0.0f)
                break;
        }

        // 終了まで待機
        yield return new WaitForSeconds(0.02f);
    }

}
