/*
 * On a 2D trigger entry, starts GoalProcess as a coroutine on the scene's miniGameManager, passing
 * this goal's name and its Text parsed as an integer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゴール(FieldObjects/goals の Jewel、Jackpot)：ボールが入ったら、ゴール名と表示中の数でゴール処理を開始する
/// </summary>
public class GoalScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        miniGameManager manager = (miniGameManager)FindObjectOfType(typeof(miniGameManager));
        manager.StartCoroutine(manager.GoalProcess(this.gameObject.name, int.Parse(GetComponent<Text>().text)));
    }
}
