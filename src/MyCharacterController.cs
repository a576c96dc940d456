/*
 * Dresses the character by swapping sprites on named child parts and plays its animations by
 * index. Each setter passes a part name from GameInfo to SetParts. SetParts finds the child of
 * that name, looks up the bundle sprite named part name plus id, and assigns it to the child's
 * SpriteRenderer, so the AssetBundleManager download must have finished. SetSavedCostume applies
 * each of the eight saved parts, plus the saved background where the scene has a background
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マイキャラクタ：着せ替えとアニメーション
/// </summary>
public class MyCharacterController : MonoBehaviour
{
    // アニメーション名(GameInfo.Animation_happy ～ Animation_waiting0 の順)
    private static readonly string[] AnimationNames = new string[] { "happy", "joy", "unhappy", "waiting0" };

    #region パーツ設定
    public void SetHair(string id)
    {
        SetParts(GameInfo.Parts_Hair, id);
    }

    public void SetTops(string id)
    {
        SetParts(GameInfo.Parts_Tops, id);
    }

    public void SetBottoms(string id)
    {
        SetParts(GameInfo.Parts_Bottoms, id);
    }

    public void SetSocks(string id)
    {
        SetParts(GameInfo.Parts_Socks, id);
    }

    public void SetShoes(string id)
    {
        SetParts(GameInfo.Parts_Shoes, id);
    }

    /// <summary>
    /// 瞳を設定する
    /// </summary>
    public void SetBody(string id)
    {
        SetParts(GameInfo.Parts_Eye, id);
    }

    public void Setaccesary(string id)
    {
        SetParts(GameInfo.Parts_Accesary1, id);
    }

    /// <summary>
    /// ワンピースを設定する(id は +1000 された値。トップス・ボトムスの両方に表示する)
    /// </summary>
    public void SetOnePiece(string id)
    {
        // The same id goes to both children, so the sprites looked up are Parts_Tops plus id and
        // Parts_Bottoms plus id.
        SetParts(GameInfo.Parts_Tops, id);
        SetParts(GameInfo.Parts_Bottoms, id);
    }

    /// <summary>
    /// 保存された衣装と背景をすべて設定する
    /// </summary>
    public void SetSavedCostume(EquipData equipData)
    {
        SetHair(equipData.EquipHair);
        SetBody(equipData.EquipEye);
        SetParts(GameInfo.Parts_Skin, equipData.EquipSkin);
        SetTops(equipData.EquipTops);
        SetBottoms(equipData.EquipBottoms);
        SetSocks(equipData.EquipSocks);
        SetShoes(equipData.EquipShoes);
        Setaccesary(equipData.EquipAccesary1);

        // 背景がある画面では保存した背景を表示する
        GameObject bgImage = GameObject.Find(GameInfo.Parts_BgImage);
        // GameObject.Find returns null when no active object of that name exists, so scenes
        // without a background skip it.
        if (bgImage != null)
        {
            bgImage.GetComponent<Image>().sprite =
                SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle("bg_" + equipData.EquipBgImage);
        }
    }

    /// <summary>
    /// パーツ(子オブジェクト)のスプライトをアセットバンドルから設定する
    /// </summary>
    private void SetParts(string partsName, string id)
    {
        transform.Find(partsName).GetComponent<SpriteRenderer>().sprite =
            SingletonMonoBehaviour<AssetBundleManager>.Instance.GetSpriteFromAssetBundle(partsName + id);
    }
    #endregion

    #region アニメーション
    /// <summary>
    /// アニメーションを再生する
    /// </summary>
    public void PlayMyCharAnimation(int animationNo)
    {
        Animator animator = GetComponent<Animator>();
        animator.speed = 1;
        // animationNo indexes AnimationNames, so 0 plays happy and 3 plays waiting0; any other
        // value is out of range.
        animator.Play(AnimationNames[animationNo]);
    }

    /// <summary>
    /// アニメーションを止める
    /// </summary>
    public void StopMyCharAnimation()
    {
        // Speed 0 freezes the current pose, and PlayMyCharAnimation sets it back to 1.
        GetComponent<Animator>().speed = 0;
    }
    #endregion
}
