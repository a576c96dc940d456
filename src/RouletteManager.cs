/*
 * Runs the login-bonus roulette. Start builds five pie slices from one plate prefab, and Update
 * turns the wheel every frame. A tap sets stopFlg, and after that Update slows the wheel until its
 * speed reaches zero. RouletteResult then maps the final z angle to a slice, waits 1.5 seconds and
 * grants that slice's Juwel plus 10 stars. It also sets the login flag locally and through
 * DBAccessManager, and it shows a message box whose OK closes the bonus. The frame rate is held at
 * 20 during the spin and set to 60 after the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RouletteManager : MonoBehaviour
{
    public GameObject plate;
    private bool stopFlg;
    private bool rollEndFlg;
    /// <summary>
    /// Degrees turned about z each frame; once stopFlg is set, Update raises this value toward 0.
    /// </summary>
    private float rollSpeed = -30;
    private int[] indexList = new int[] { 0, 1, 2, 3, 4 };
    private int[] sizeList = new int[] { 5, 15, 20, 25, 35};
    private int[] scoreList = new int[] { 1000, 700, 500, 300, 100 };
    private GameObject TouchText;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 20;
        int size = 100;

        TouchText = GameObject.Find("LoginBonus(Clone)").transform.Find("Frame/TouchText").gameObject;
        for (int count = 0; count < indexList.Length; count++)
        {
            GameObject obj = Instantiate(plate);

            obj.transform.SetParent(this.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // Each slice starts where the earlier ones end, because size tracks the percent still
            // unused. With sizes 5, 15, 20, 25 and 35, the start angles are 0, -18, -72, -144 and
            // -234 degrees, and fillAmount sets each slice's arc.
            obj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, (100 - size) / 100f * -360f);

            obj.GetComponent<Image>().fillAmount = sizeList[indexList[count]] / 100f;
            size -= sizeList[indexList[count]];
        }
    }

    // Update is called once per frame
    void Update()
    {
        //回転させる
        transform.Rotate(new Vector3(0.0f, 0.0f, rollSpeed));

        //ロール終了準備
        if (stopFlg)
        {
            if (rollSpeed < 0)
            {
                // The steps add up while the wheel is fast. Below -25 a frame adds about 1.2,
                // below -12 it adds 0.7, below -7 it adds 0.3, and otherwise it adds 0.15, so the
                // wheel eases to a stop.
                if (rollSpeed < -25) { rollSpeed += 0.5f; }
                if (rollSpeed < -12) { rollSpeed += 0.4f; }
                if (rollSpeed < -7) { rollSpeed += 0.15f; }
                rollSpeed += 0.15f;
            }
            else
            {
                // Once the speed crosses zero it is clamped. RouletteResult sets rollEndFlg before
                // its wait, which keeps later frames from starting it again.
                rollSpeed = 0;
                if (!rollEndFlg) { StartCoroutine("RouletteResult"); }
            }
        }
    }

    public void Roulette_OnClick()
    {
        stopFlg = true;
        TouchText.SetActive(false);
        
    }

    private IEnumerator RouletteResult()
    {
        // Slices are tested in child order, which is their creation order, and param sums their
        // arcs in whole degrees. The first slice whose running end passes the angle wins. An angle
        // of 50 passes slice 0 (end 18) and stops at slice 1 (end 72), so pos = 1 and the reward
        // is 700.
        int rotate = Mathf.FloorToInt(this.transform.localEulerAngles.z);
        int param = 0;
        int pos = 0;

        int logRotate = Mathf.FloorToInt(this.transform.rotation.z * 360);
        Debug.Log("RouletteResult:"+ logRotate);

        foreach (Transform slice in this.transform)
        {
            param += Mathf.FloorToInt(slice.GetComponent<Image>().fillAmount * 360f);
            if (rotate < param) { break; }
            pos++;
        }

        rollEndFlg = true;
        yield return new WaitForSeconds(1.5f);
        Application.targetFrameRate = 60;

        // A pos of 5 means the angle lay past every slice end, so the first slice is used.
        if (pos >= 5)
        {
            Debug.LogError("RouletteResult pos="+ pos + "param=" + param + "rotate=" + rotate);
            pos = 0;
        }

        // indexList is in identity order here, so the 5% slice pays 1000 and the 35% slice pays
        // 100.
        GameInfo.UserData.Juwel += scoreList[indexList[pos]];
        GameInfo.UserData.StarCount += 10;
        StartCoroutine("UpdateLoginFlg");
        // LoginFlg is set locally right after the server update starts, without waiting for it to
        // finish.
        GameInfo.UserData.LoginFlg = true;

        GameObject msgBox = Instantiate((GameObject)Resources.Load("Prefabs/MessageBox"), transform.position, Quaternion.identity);
        msgBox.GetComponent<MessageBoxManager>().Initialize_OK(scoreList[indexList[pos]].ToString()+"ジュエルゲット！", ExitLoginBonus);
    }

    private IEnumerator UpdateLoginFlg()
    {
        yield return StartCoroutine(DBAccessManager.Instance.UpdateLoginFlg(GameInfo.UserData.UserId));
        if (DBAccessManager.Instance.ErrFlg) { yield break; }
    }

    private void ExitLoginBonus()
    {
        GameInfo.DestroyDummyCamera(true);
        // The parent is the whole login bonus object.
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Fisher–Yates shuffle: n walks down from the end, and each slot is swapped with a random slot
    /// at or before it.
    /// </summary>
    int[] Shuffle(int[] array)
    {
        int n = array.Length; int[] work = array;
        System.Array.Copy(array, work, n);
        System.Random rng = new System.Random();
        while (1 < n)
        {
            n--;
            int k = rng.Next(n + 1);
            var value = work[k];
            work[k] = work[n];
            work[n] = value;
        }
        return work;
    }

}
