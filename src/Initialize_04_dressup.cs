/*
 * Enters the dress-up scene. Awake removes the dummy camera and hides the star charge button, and
 * Start puts the main character into the waiting animation, then stops it.
 */
using UnityEngine;

public class Initialize_04_dressup : MonoBehaviour
{
    void Awake()
    {
        // ダミーカメラを削除する
        GameInfo.DestroyDummyCamera(true);

        // スター数を待ち受けるボタンを隠す
        GameObject CanvasUi = GameObject.Find("PlayerCanvas");
        CanvasUi.transform.Find("STAR/ChargesButton").gameObject.SetActive(false);
    }

    void Start()
    {
        GameObject mycharacter = GameObject.Find(GameInfo.MainCharacterName);
        MyCharacterController controller = mycharacter.GetComponent<MyCharacterController>();
        controller.PlayMyCharAnimation(GameInfo.Animation_waiting0);
        controller.StopMyCharAnimation();
    }

    void Update()
    {

    }
}
