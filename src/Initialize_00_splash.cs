/*
 * Shows the splash scene for 0.1 seconds, then loads the data check scene; the coroutine Start
 * runs once and does nothing else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initialize_00_splash : MonoBehaviour
{
    // 待機時間
    private const float WAIT_TIME = 0.1f;

    // Use this for initialization
    IEnumerator Start()
    {
        // 画像表示のための待ち時間
        yield return new WaitForSeconds(WAIT_TIME);
        
        // データ確認シーンへ
        SceneManager.LoadScene(GameInfo.Scene_DataCheck);
    }
}
