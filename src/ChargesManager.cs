/*
 * Rebuilds the IAP product list. It clears the Content children, then adds one ProductInfo row for
 * each GameInfo.ItemIdList entry. Each row's button, jewels, stars and price come from the same
 * index of several arrays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// IAP画面：管理
/// </summary>
public class ChargesManager : MonoBehaviour {
    /// <summary>
    /// The row prefab is loaded from Resources when Start runs.
    /// </summary>
    GameObject ProductInfo;
	// Use this for initialization
	void Start () {
        // マスターObj(Content/Prefab)でも取得する事も出来る
        ProductInfo = (GameObject)Resources.Load("Prefabs/ProductInfo");

        // 子を削除（プレハブが作られない為）
        foreach (Transform n in transform.Find("Scroll View/Viewport/Content"))
        {
            // Destroy takes effect at the end of the frame, so these rows are still children while
            // this loop runs.
            GameObject.Destroy(n.gameObject);
        }

        // プレハブを生成
        for (int i = 0; i < GameInfo.ItemIdList.Length; i++)
        {
            GameObject newObj = GameObject.Instantiate(ProductInfo);
            // Passing false keeps the prefab's local layout inside the scroll content.
            newObj.transform.SetParent(transform.Find("Scroll View/Viewport/Content"), false);

			int jewelPoints = GameInfo.ItemIdList[i];
			int starPoints = GameInfo.IAPStarInfo[i];
			
            // The button's own ItemIdList is indexed with i, so it needs at least as many entries
            // as GameInfo.ItemIdList.
            newObj.transform.Find("ConfirmButton").GetComponent<ChargesButtonManager>().BtnName = newObj.transform.Find("ConfirmButton").GetComponent<ChargesButtonManager>().ItemIdList[i];
			newObj.transform.Find("ItemName").GetComponent<Text>().text = "+ Jewel："+ string.Format("{0:#,0} ", jewelPoints) + string.Empty;
			
			//星マーク追加
			newObj.transform.Find("starInfo").GetComponent<Text>().text = "★ "+ string.Format("{0:#,0}", starPoints) + "STARS";
			// The same format adds thousands separators, so 1200 becomes "￥1,200 ".
			newObj.transform.Find("ItemPrice").GetComponent<Text>().text = "￥"+ string.Format("{0:#,0} ", GameInfo.PriceList[i]);
		}
    }
}
