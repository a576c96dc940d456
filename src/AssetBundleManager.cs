/*
 * Downloads one asset bundle from AssetBundleUrl plus AssetBundleName when the component starts,
 * then serves sprites and textures from it by asset name. Start runs as a coroutine. It waits for
 * the WWW request and logs and stops on an error. Otherwise it stores the bundle and sets
 * DownloadCompleteFlg, so other code can poll that flag before loading assets; assetBundle stays
 * null until then.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アセットバンドルのダウンロードと読み込みを管理する
/// </summary>
public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
    /// <summary>
    /// アセットサーバのURL(この端末のサーバを指す)
    /// </summary>
    public string AssetBundleUrl = "http://localhost:8080/";

    /// <summary>
    /// アセットバンドル名
    /// </summary>
    public string AssetBundleName = "assetbundle";

    /// <summary>
    /// ダウンロード完了フラグ
    /// </summary>
    public bool DownloadCompleteFlg = false;

    // ダウンロードしたアセットバンドル
    private AssetBundle assetBundle;

    void Awake()
    {
        // ゲーム中ずっと使う
        if (CheckInstance())
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // アセットバンドルをダウンロードする
        WWW www = new WWW(AssetBundleUrl + AssetBundleName);
        // Yielding the WWW object suspends the coroutine until the request finishes, so error and
        // assetBundle are read only afterwards.
        yield return www;

        // 失敗した場合はログを出してフラグを立てない
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("AssetBundle download error: " + www.error);
            yield break;
        }
        assetBundle = www.assetBundle;
        DownloadCompleteFlg = true;
    }

    /// <summary>
    /// アセットバンドルからスプライトを取得する
    /// </summary>
    public Sprite GetSpriteFromAssetBundle(string assetName)
    {
        return assetBundle.LoadAsset<Sprite>(assetName);
    }

    /// <summary>
    /// アセットバンドルからテクスチャを取得する
    /// </summary>
    public Texture GetTextureFromAssetBundle(string assetName)
    {
        return assetBundle.LoadAsset<Texture2D>(assetName);
    }
}
