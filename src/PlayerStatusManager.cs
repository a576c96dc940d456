/*
 * Shows the player's name, level and experience bar from GameInfo.UserData when the object starts.
 * SetStatus is public, so it can be called again to refresh the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        SetStatus();
	}
	
	public void SetStatus() {
        transform.Find("PlayerName").GetComponent<Text>().text = GameInfo.UserData.UserName;
        transform.Find("LevelFrame/Level").GetComponent<Text>().text = GameInfo.UserData.StudyLevel.ToString();
        if(GameInfo.UserData.StudyLevel < 99) {
            // The fill is the share of the current level's span already earned. If ExpList[L-1] is
            // 100, ExpList[L] is 200 and the points are 150, the fill is 1 - 50/100 = 0.5. Level
            // must be at least 1.
            transform.Find("ExpBar").GetComponent<Image>().fillAmount = 1.0f - (float)(GameInfo.ExpList[GameInfo.UserData.StudyLevel] - GameInfo.UserData.StudyPoint) / (float)(GameInfo.ExpList[GameInfo.UserData.StudyLevel] - GameInfo.ExpList[GameInfo.UserData.StudyLevel - 1]);
        } else {
            // From level 99 on, the threshold is 50000 plus the level times 10. At level 100 the
            // threshold is 51000 and the span is 1000, so 50500 points give a fill of 0.5.
            int levelUpPoint = 50000 + GameInfo.UserData.StudyLevel * 10;
            transform.Find("ExpBar").GetComponent<Image>().fillAmount = 1.0f - (float)(levelUpPoint - GameInfo.UserData.StudyPoint) / (float)(GameInfo.UserData.StudyLevel * 10);
        }
    }
}
