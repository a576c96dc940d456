using UnityEngine;
using TMPro;

public class JuwelUpBonusManager : MonoBehaviour {
    // テキストの点滅速度
    const float AlphaSpeed = 1.0f;
    private float step;

    public TextMeshProUGUI BonusCount;

    // Use this for initialization
    void Start () {
        step = AlphaSpeed;
	}
	
	// Update is called once per frame
	void Update () {
        // Alpha ping-pongs at AlphaSpeed per second, and step flips sign whenever alpha reaches 0
        // or 1.
        Color color = BonusCount.outlineColor;
        float alpha = color.a;
        // アルファ値を0～1の範囲に保つ
        if (alpha <= 0 || 1 <= alpha) {
            // 点滅スピードの方向を反転
            step *= -1;
        }

        // アルファ値の点滅
        color.a = alpha + (step * Time.deltaTime);
        BonusCount.outlineColor = color;
	}
}
