using UnityEngine;

/// <summary>
/// ストアのアイテムアイコンのボタン
/// </summary>
public class StoreButtonManager : MonoBehaviour
{
    // 押された時に参照するアイテム
    public ItemData itemData;
}
