using UnityEngine;

/// <summary>
/// IAP画面：購入ボタン
/// </summary>
public class ChargesButtonManager : MonoBehaviour
{
    /// <summary>
    /// 商品IDリスト(GameInfo.ItemIdList の順番)
    /// </summary>
    public int[] ItemIdList = GameInfo.ItemIdList;

    /// <summary>
    /// このボタンの商品ID
    /// </summary>
    public int BtnName;
}
