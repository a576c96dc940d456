/*
 * Exit button handler that resets GameInfo.ActiveStore to 0, puts the Canvas back in screen-space
 * overlay, shows PlayerCanvas, plays the return sound and fades to the menu.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    public string _buttonName;

    public void ExitButton_OnClick()
    {
        GameInfo.ActiveStore = 0;

        GameObject.Find("Canvas").GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        GameObject.Find("PlayerCanvas").GetComponent<Canvas>().enabled = true;

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("return");
        FadeManager.Instance.LoadLevel(GameInfo.Scene_Menu, GameInfo.FadeSpeed);
    }
}
