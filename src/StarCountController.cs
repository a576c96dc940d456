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

    // 現在の作業コイン量
    private int workMoney;

    // 所持金取得アニメーション
    Animation anim;

    //スター数アニメ用データ
    private bool updateFlg;

    // Use this for initialization
    void Start()
    {
        // 作業コイン量を取得する
        this.workMoney = GameInfo.UserData.StarCount;

        // テキストオブジェクトを取得する
        this.StarCountText =
            this.transform.Find("STARText").GetComponent<Text>();

        // テキストを調整する
        this.StarCountText.text = string.Format("{0:#,0}", this.workMoney);

        this.anim = gameObject.transform.Find("STARTImage").GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameInfo.UserData != null) {
            if (GameInfo.UserData.StarCount != this.workMoney)
            {
                // Only one refresh per change; updateFlg clears once the cached value matches
                // again.
                if(!updateFlg)
                {
                    updateFlg = true;
                    // 作業コイン量を更新する
                    this.workMoney = GameInfo.UserData.StarCount;

                    // テキストを調整する 
                    this.StarCountText.text = string.Format("{0:#,0}", this.workMoney);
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
