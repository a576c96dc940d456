/*
 * Changes scenes by raising FadeAlpha from its current value to 1 over interval seconds, loading
 * the scene, then lowering it back to 0 over the same interval. isFading blocks new requests only
 * during the fade-out and clears one frame after the load. A LoadLevel call during the fade-in
 * therefore stops that coroutine and starts a fresh fade-out from the current alpha.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移時のフェード管理
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    /// <summary>
    /// フェードの不透明度(0:透明、1:真っ暗)
    /// </summary>
    public float FadeAlpha = 0;

    // フェードアウト中かどうか
    private bool isFading = false;

    void Awake()
    {
        // シーンをまたいでフェードを続ける
        if (CheckInstance())
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// フェードアウトしてシーンを読み込み、フェードインする
    /// (フェードアウト中の呼び出しは無視する。フェードイン中なら、そこから次のフェードアウトを始める)
    /// </summary>
    public void LoadLevel(string sceneName, float interval)
    {
        if (isFading)
        {
            return;
        }
        isFading = true;
        StopAllCoroutines();
        StartCoroutine(TransScene(sceneName, interval));
    }

    /// <summary>
    /// シーン遷移処理
    /// </summary>
    private IEnumerator TransScene(string sceneName, float interval)
    {
        // だんだん暗く(今の明るさから)
        float time = FadeAlpha * interval;
        // Starting time at FadeAlpha times interval resumes partway: with alpha 0.4 and interval
        // 1, the fade-out begins at 0.4 and takes 0.6 seconds.
        while (time < interval)
        {
            FadeAlpha = time / interval;
            time += Time.deltaTime;
            yield return null;
        }
        FadeAlpha = 1;

        // シーン切替(読み込んだシーンからの次の遷移を受け付ける)
        SceneManager.LoadScene(sceneName);
        yield return null;
        isFading = false;

        // だんだん明るく
        time = 0;
        while (time < interval)
        {
            FadeAlpha = 1 - time / interval;
            time += Time.deltaTime;
            yield return null;
        }
        FadeAlpha = 0;
    }
}
