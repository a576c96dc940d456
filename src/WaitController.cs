using UnityEngine;

/// <summary>
/// Spins the object like a loading indicator.
/// </summary>
public class WaitController : MonoBehaviour
{
    // 回転角度
    float rotateAngle;
    
    // 回転スピード
    int rotateSpeed;

    private void Start()
    {
        rotateAngle = 0;

        // 400 degrees per second, about 1.1 turns per second, clockwise because the angle
        // decreases.
        rotateSpeed = 400;
    }

    // Update is called once per frame
    private void Update()
    {

        // 回転角度を計算する
        rotateAngle -= Time.deltaTime * rotateSpeed;

        this.transform.rotation =

          Quaternion.Euler(0f, 0f, rotateAngle);
    }
}
