/*
 * Gives each subclass T one shared instance: the first T to run Awake claims a static slot, and
 * any later T destroys its own GameObject. Reading Instance also fills the slot by searching the
 * scene, and it logs an error and returns null if no T is found.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T instance; // インスタンス

    /// <summary>
    /// インスタンス
    /// </summary>
    public static T Instance
    {
        get
        {
            // インスタンスが空の場合
            if (instance == null)
            {
                // シーン上のインスタンスを取得
                instance = (T)FindObjectOfType(typeof(T));

                // シーン上にもいない場合
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing"); // エラーを表示
                }
            }

            // インスタンスを返す
            return instance;
        }
    }

    /// <summary>
    /// 生成時
    /// </summary>
    protected void Awake()
    {
        CheckInstance(); // インスタンスのチェック
    }

    /// <summary>
    /// インスタンスのチェック
    /// </summary>
    protected bool CheckInstance()
    {
        // インスタンスが空の場合
        if (instance == null)
        {
            Debug.Log("Singleton: " + this.name); // 【デバッグ】呼び出し元を確認
            // The cast holds because the constraint makes T the subclass itself, as in GameInfo :
            // SingletonMonoBehaviour<GameInfo>.
            instance = (T)this;              // 自身をインスタンスにする
            return true;                     // インスタンスを返す
        }
        else if (Instance == this) // インスタンスが自身の場合
        {
            return true; // インスタンスを返す
        }

        // Destroying the whole GameObject also removes any other components on it.
        Destroy(this.gameObject); // 二つ以上存在しないように削除
        return false;             // falseを返す
    }
}
