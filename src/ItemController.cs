/*
 * Remembers the previewed item and shows its sprite from the asset bundle, named icon_ plus
 * ItemType plus ItemId, so type T and id 12 give icon_T12.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ストアのプレビュー画像
/// </summary>
public class ItemController : MonoBehaviour
{
    // 表示中のアイテム
    public ItemData itemData;

    /// <summary>
    /// アイテムを設定し、アイコンを表示する
    /// </summary>
    public void SetItemData(ItemData item)
    {
        itemData = item;
        GetComponent<Image>().sprite = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle("icon_" + item.ItemType + item.ItemId);
    }
}
