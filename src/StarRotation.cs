/*
 * Spins the object about z at 120 degrees per second. In the shopping scene it always turns
 * clockwise; elsewhere right_star turns clockwise and left_star counterclockwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarRotation : MonoBehaviour
{
    //ゲームオブジェクトの取得
    GameObject Star;

    void Start()
    {
        // 自分を取得
        Star = this.gameObject;
    }

    void Update()
    {
        // 選択肢にまつわる星を回転させる
        if (SceneManager.GetActiveScene().name == GameInfo.Scene_Shopping)
        {
            Star.transform.Rotate(new Vector3(0, 0, 1), -120 * Time.deltaTime);
        }
        else
        {
            // Outside shopping, objects with any other name do not turn.
            if(this.gameObject.name == "right_star")
            {
                Star.transform.Rotate(new Vector3(0, 0, 1), -120 * Time.deltaTime);
            }
            else if(this.gameObject.name == "left_star")
            {
                Star.transform.Rotate(new Vector3(0, 0, 1), 120 * Time.deltaTime);
            }
        }
    }

}
