/*
 * Parses a JSON array into a List<T> by wrapping it in an object with a list field, a shape
 * JsonUtility can read.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Jsonをリストに変換する
    /// </summary>
    public static List<T> ListFromJson<T>(string json)
    {
        Wrapper<T> w = new Wrapper<T>();

        try
        {
            // For example, [1,2] becomes { "list": [1,2]}.
            string jsonString = "{ \"list\": " + json + "}";
            w = JsonUtility.FromJson<Wrapper<T>>(jsonString);
        }
        catch (Exception e)
        {
            throw e;
        }

        return w.list;
    }

    /// <summary>
    /// 行列管理クラス
    /// </summary>
    [Serializable]
    public class Wrapper<T>
    {
        public List<T> list;
    }
}
