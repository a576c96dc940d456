/*
 * Keeps string values in an in-memory table keyed by name and writes it to SaveData.json under
 * Application.persistentDataPath. Every getter and setter goes through Table. Table loads the file
 * on first use and reloads whenever persistentDataPath differs from the folder last loaded,
 * dropping unsaved changes. Setters change only memory, while Remove and Save write the file, so a
 * setter must be followed by Save to persist.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// アプリ内保存データ(persistentDataPath のファイルに保存する)
/// </summary>
public static class SaveData
{
    // 保存ファイル名
    private const string FileName = "SaveData.json";

    // キーと値(JSON文字列)の表
    private static Dictionary<string, string> table;

    // 表を読み込んだフォルダ
    private static string loadedPath;

    #region 取得
    /// <summary>
    /// 整数を取得する
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        string value;
        // A stored value that is not an integer makes int.Parse throw rather than fall back to the
        // default.
        return Table().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
    }

    /// <summary>
    /// クラスを取得する
    /// </summary>
    public static T GetClass<T>(string key, T defaultValue)
    {
        string value;
        return Table().TryGetValue(key, out value) ? JsonUtility.FromJson<T>(value) : defaultValue;
    }

    /// <summary>
    /// リストを取得する
    /// </summary>
    public static List<T> GetList<T>(string key, List<T> defaultValue)
    {
        string value;
        // Lists are read back from the Utility.Wrapper form that SetList writes, and the default
        // is returned only when the key is absent.
        return Table().TryGetValue(key, out value) ? JsonUtility.FromJson<Utility.Wrapper<T>>(value).list : defaultValue;
    }

    /// <summary>
    /// 保存されているキーの一覧
    /// </summary>
    public static List<string> Keys()
    {
        return new List<string>(Table().Keys);
    }
    #endregion

    #region 設定
    public static void SetInt(string key, int value)
    {
        Table()[key] = value.ToString();
    }

    public static void SetClass<T>(string key, T value)
    {
        Table()[key] = JsonUtility.ToJson(value);
    }

    public static void SetList<T>(string key, List<T> value)
    {
        // JsonUtility は配列をそのまま扱えないので Utility.Wrapper に包んで保存する
        Utility.Wrapper<T> w = new Utility.Wrapper<T>();
        w.list = value;
        Table()[key] = JsonUtility.ToJson(w);
    }

    /// <summary>
    /// キーを削除する(ファイルにもすぐに反映する)
    /// </summary>
    public static void Remove(string key)
    {
        Table().Remove(key);
        Save();
    }
    #endregion

    #region 保存
    /// <summary>
    /// ファイルに書き込む
    /// </summary>
    public static void Save()
    {
        // The dictionary is flattened into two parallel lists, key and value at the same index,
        // because JsonUtility does not serialize dictionaries.
        SaveTable w = new SaveTable();
        foreach (KeyValuePair<string, string> pair in Table())
        {
            w.keys.Add(pair.Key);
            w.values.Add(pair.Value);
        }
        // The folder is created first so the write does not fail on a fresh data path.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath(), JsonUtility.ToJson(w));
    }

    /// <summary>
    /// 表を取得する(データフォルダが変わった時、または初回はファイルから読み込む)
    /// </summary>
    private static Dictionary<string, string> Table()
    {
        if (table == null || loadedPath != Application.persistentDataPath)
        {
            table = new Dictionary<string, string>();
            loadedPath = Application.persistentDataPath;
            if (File.Exists(FilePath()))
            {
                SaveTable w = JsonUtility.FromJson<SaveTable>(File.ReadAllText(FilePath()));
                // Entries are paired by index, and a repeated key keeps its last value.
                for (int i = 0; i < w.keys.Count; i++)
                {
                    table[w.keys[i]] = w.values[i];
                }
            }
        }
        return table;
    }

    private static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, FileName);
    }
    #endregion

    /// <summary>
    /// 保存ファイルの構成
    /// </summary>
    [System.Serializable]
    public class SaveTable
    {
        public List<string> keys = new List<string>();
        public List<string> values = new List<string>();
    }
}
