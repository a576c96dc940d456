/*
 * Sends the player to another scene through FadeManager when the back button is clicked. Start
 * picks the target scene, falling back to the menu scene when defaultSceneName is empty, and
 * SetGotoSceneName can replace it later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BeforeButtonManager : MonoBehaviour
{
    public string defaultSceneName;
    string gotoSceneName;

    // Use this for initialization
    void Start()
    {
        gotoSceneName = string.Empty.Equals(defaultSceneName) ? GameInfo.Scene_Menu : defaultSceneName;
    }
    public void BeforeButton_OnClick()
    {
        if (GameInfo.Scene_MiniGame.Equals(SceneManager.GetActiveScene().name))
        {
            GameObject.Find(GameInfo.MainCameraName).GetComponent<Camera>().enabled = true;
            // Only in the mini-game scene: re-enables the main camera and starts saving user data
            // through DBAccessManager before the fade begins.
            StartCoroutine("UpdateStar");
        }
        FadeManager.Instance.LoadLevel(gotoSceneName, GameInfo.FadeSpeed);
    }
    public void SetGotoSceneName(string value)
    {
        this.gotoSceneName = value;
    }

    /**
     *
     * private method
     * 
     */
    /*===========================================================================*/
    /// <summary>
    /// ミニゲーム終了時にスターを更新する
    /// </summary>
    IEnumerator UpdateStar()
    {
        yield return StartCoroutine(DBAccessManager.Instance.UpdateUserData());
    }
}
