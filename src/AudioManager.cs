/*
 * Plays background music on a looping source and one-shot sound effects on a second source. Awake
 * adds both sources to this object, and clips load from Resources under Sounds/BGM and Sounds/SE.
 * BgmSetting gates only PlayBGM: any value other than 0 skips playback, while StopBGM and PlaySE
 * ignore it.
 */
using UnityEngine;

/// <summary>
/// サウンド管理(BGM・効果音)
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// BGM設定(0:再生する、1:消音)
    /// </summary>
    public int BgmSetting = 0;

    // BGM用オーディオソース
    private AudioSource bgmSource;

    // 効果音用オーディオソース
    private AudioSource seSource;

    #region 初期化
    void Awake()
    {
        // 二つ目以降は削除される
        if (!CheckInstance())
        {
            return;
        }
        // ゲーム中ずっと使う
        DontDestroyOnLoad(gameObject);

        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = gameObject.AddComponent<AudioSource>();
    }
    #endregion

    #region BGM
    /// <summary>
    /// BGMを再生する(消音設定の場合は再生しない)
    /// </summary>
    public void PlayBGM(string bgmName)
    {
        // A non-zero setting returns before the clip is loaded, so a clip that is already playing
        // keeps playing.
        if (BgmSetting != 0)
        {
            return;
        }
        bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/" + bgmName);
        bgmSource.Play();
    }

    /// <summary>
    /// BGMを停止する
    /// </summary>
    public void StopBGM()
    {
        bgmSource.Stop();
    }
    #endregion

    #region 効果音
    /// <summary>
    /// 効果音を一度だけ再生する
    /// </summary>
    public void PlaySE(string seName)
    {
        seSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/SE/" + seName));
    }
    #endregion
}
