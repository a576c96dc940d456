/*
 * When anything enters this trigger, it destroys that object, shows the start button again and
 * reactivates the DummyPlayer found on start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Respawn : MonoBehaviour
{
    // Reset for players
    GameObject DummyPlayer;

    void Start()
    {
        // GameObject.Find only finds active objects, so DummyPlayer must be active when this Start
        // runs.
        DummyPlayer = GameObject.Find("DummyPlayer");
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // アイテムこぼれおちた
        Destroy(other.gameObject);

        GameObject.Find("Canvas").transform.Find("StartButton").gameObject.SetActive(true);
        // ダミープレイヤーを表示する
        DummyPlayer.SetActive(true);
    }

}
