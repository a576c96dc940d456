/*
 * Hides the jewel when it enters a trigger tagged JewelDestroyer; the object is deactivated, not
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JewelDestroy : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "JewelDestroyer")
        {
            gameObject.SetActive(false);
        }
    }
}
