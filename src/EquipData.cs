/*
 * Serializable record of the equipped item code for each slot, with a favorite index, a background
 * code and a one-piece flag. Clone produces an independent copy.
 */
using UnityEngine;

[System.Serializable]
public class EquipData
{
    public int FavoriteIndex = 0;

    public string EquipHair = "0001";
    public string EquipEye = "0000";
    public string EquipSkin = "0000";

    public string EquipOnepiece = "0000";
    public string EquipTops = "0001";
    public string EquipBottoms = "0001";

    public string EquipSocks = "0001";
    public string EquipShoes = "0001";

    public string EquipAccesary1 = "0000";
    public string EquipAccesary2 = "0000";
    public string EquipAccesary3 = "0000";

    public string EquipBgImage = "00";

    public bool OnepieceFlg = false;

    /// <summary>
    /// Every field is copied into a new instance, and strings are immutable, so later edits to the
    /// clone never reach the source. miniGameManager relies on this when it sets GameInfo.EquipData
    /// from BackupEquipData.
    /// </summary>
    public EquipData Clone()
    {
        return new EquipData()
        {
            FavoriteIndex = this.FavoriteIndex,
            EquipHair = this.EquipHair,
            EquipEye = this.EquipEye,
            EquipSkin = this.EquipSkin,
            EquipOnepiece = this.EquipOnepiece,
            EquipTops = this.EquipTops,
            EquipBottoms = this.EquipBottoms,
            EquipSocks = this.EquipSocks,
            EquipShoes = this.EquipShoes,
            EquipAccesary1 = this.EquipAccesary1,
            EquipAccesary2 = this.EquipAccesary2,
            EquipAccesary3 = this.EquipAccesary3,
            EquipBgImage = this.EquipBgImage,
            OnepieceFlg= this.OnepieceFlg
        };
    }
}
