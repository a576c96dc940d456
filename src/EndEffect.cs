/*
 * On start, bounces the object to local y -10 and slides it to x -10.
 */
using DG.Tweening;
using UnityEngine;

public class EndEffect : MonoBehaviour
{
    void Start()
    {
        // y座標を1.5秒で-10にする。
        transform.DOLocalMoveY(-10 ,1.5f).SetEase(Ease.OutBounce);

        // x座標を1.7秒で-10にする。
        transform.DOLocalMoveX(-10, 1.7f);
    }

}
