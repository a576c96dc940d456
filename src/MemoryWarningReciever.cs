/*
 * Survives scene loads and, on each memory warning message, logs it, forces a garbage collection,
 * then unloads unused assets.
 */
using UnityEngine;

public class MemoryWarningReciever : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }


    // メモリエラー通知
    public void DidReceiveMemoryWarning(string message)
    {
        Debug.Log("メモリやばいってよ:" + message);

        Debug.Log("GCするよ");
        System.GC.Collect();

        Debug.Log("使ってなさそうなアセットを開放するよ");
        Resources.UnloadUnusedAssets();

    }
}
