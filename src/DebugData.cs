/*
 * Debug actions that change the saved and in-memory player state directly. Wiping the save clears
 * PlayerPrefs and then every SaveData key except the user id, while DeletePlayer removes only that
 * id. The money, login and level helpers write GameInfo.UserData fields, and the level helpers
 * also redraw the Level text and ExpBar under Canvas/PlayerStatus. AddExp100 calls LevelUpCheck to
 * raise StudyLevel against GameInfo.ExpList before it redraws the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using System.Collections.Generic;

public class DebugData : MonoBehaviour
{
    public void DeleteSaveData()
    {
        PlayerPrefs.DeleteAll();
        // The keys are read after PlayerPrefs.DeleteAll, and the SaveKey.UserId entry is skipped,
        // so the player's id survives a save wipe.
        List<string> keys = SaveData.Keys();

        foreach (string key in keys)
        {
            if (!SaveKey.UserId.Equals(key)) { SaveData.Remove(key); }
        }
    }

    public void DeletePlayer()
    {
        SaveData.Remove(SaveKey.UserId);
    }

    public void GetHairItem()
    {

    }

    public void GetDressItem()
    {

    }

    public void GetTopsItem()
    {

    }

    public void GetBottomsItem()
    {

    }

    public void GetShoesItem()
    {

    }

    public void GetMoney()
    {
        GameInfo.UserData.Juwel += 100000;
    }

    public void ResetLoginBonus()
    {
        GameInfo.UserData.LoginFlg = false;
    }

    public void ResetStudyLevel()
    {
        GameInfo.UserData.StudyLevel = 1;
        GameInfo.UserData.StudyPoint = 0;

        // The bar is emptied because StudyPoint is back to 0.
        GameObject.Find("Canvas").transform.Find("PlayerStatus/Level").GetComponent<Text>().text = GameInfo.UserData.StudyLevel.ToString();
        GameObject.Find("Canvas").transform.Find("PlayerStatus/ExpBar").GetComponent<Image>().fillAmount = 0;
    }

    public void ResetMoney()
    {
        GameInfo.UserData.Juwel = 0;
    }

    public void AddExp100()
    {
        GameInfo.UserData.StudyPoint += 100;

        LevelUpCheck();

        GameObject.Find("Canvas").transform.Find("PlayerStatus/Level").GetComponent<Text>().text = GameInfo.UserData.StudyLevel.ToString();
        // The fill is the progress within the current level: 1 - (ExpList[level] - points) /
        // (ExpList[level] - ExpList[level-1]). With ExpList[1]=100, ExpList[2]=300, level 2 and
        // 200 points, the fill is 1 - 100/200 = 0.5.
        GameObject.Find("Canvas").transform.Find("PlayerStatus/ExpBar").GetComponent<Image>().fillAmount = 1 - ((float)(GameInfo.ExpList[GameInfo.UserData.StudyLevel] - GameInfo.UserData.StudyPoint) / (float)(GameInfo.ExpList[GameInfo.UserData.StudyLevel] - GameInfo.ExpList[GameInfo.UserData.StudyLevel - 1]));
    }

    private void LevelUpCheck()
    {
        int nowLevel = GameInfo.UserData.StudyLevel;
        bool flg = true;
        // The loop raises nowLevel while that level's threshold is at or below StudyPoint, so one
        // call can pass several levels. With ExpList {0,100,300,600}, level 1 and 350 points, the
        // thresholds 100 and 300 pass, 600 stops the loop, and the level becomes 3.
        while (flg)
        {
            if (GameInfo.ExpList[nowLevel] <= GameInfo.UserData.StudyPoint)
            {
                nowLevel++;
            }
            else
            {
                flg = false;
            }

        }

        // Any gain shows a single message with the final level and adds 1000 Juwel once, however
        // many levels were passed.
        if (nowLevel != GameInfo.UserData.StudyLevel)
        {
            GameObject LevelupMessage = (GameObject)Resources.Load("Prefabs/MessageBox");
            GameObject obj = Instantiate(LevelupMessage);
            obj.GetComponent<MessageBoxManager>().Initialize_OK("やったね!\n\n レベルが " + nowLevel + " にあがったよ\n", null);
            GameInfo.UserData.StudyLevel = nowLevel;
            GameInfo.UserData.Juwel+=1000;
        }
    }

    public void AssetBundleCacheClear()
    {
        UnityEngine.Caching.CleanCache();
    }
}
