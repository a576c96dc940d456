using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors GameInfo.UserData.StarCount into a text label, plays a pickup animation and saves the
/// user data whenever the count changes.
/// </summary>
public class StarCountController : MonoBehaviour
{
    // 表示更新するテキストオブジェクト
    private Text StarCountText;

    // 現在の作業スター数
    private int workStarCount;

    // 所持金取得アニメーション
    Animation anim;

    //スター数アニメ用データ
    private bool updateFlg;

    // Use this for initialization
    void Start()
    {
        // 作業スター数を取得する
        this.workStarCount = GameInfo.UserData.StarCount;

        // テキストオブジェクトを取得する
        this.StarCountText =
            this.transform.Find("STARText").GetComponent<Text>();

        // テキストを調整する
        this.StarCountText.text = string.Format("{0:#,0}", this.workStarCount);

        this.anim = gameObject.transform.Find("STARTImage").GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameInfo.UserData != null) {
            if (GameInfo.UserData.StarCount != this.workStarCount)
            {
                // Only one refresh per change; updateFlg clears once the cached value matches
                // again.
                if(!updateFlg)
                {
                    updateFlg = true;
                    // 作業スター数を更新する
                    this.workStarCount = GameInfo.UserData.StarCount;

                    // テキストを調整する 
                    this.StarCountText.text = string.Format("{0:#,0}", this.workStarCount);
                    // The animation plays after the text changes, so the new count shows while it
                    // runs.
                    anim.Play();
                    StartCoroutine("UpdateStar");
                }
            }
            else
            {
                updateFlg = false;
            }
        }
    }

    // ユーザーデータ更新
    IEnumerator UpdateStar()
    {
        // Waits for the user data write to finish before the coroutine ends.
        yield return StartCoroutine(SingletonMonoBehaviour<DBAccessManager>.Instance.UpdateUserData());
    }
}
