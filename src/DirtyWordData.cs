/*
 * Serializable record that holds one keyword string.
 */
using UnityEngine;

[System.Serializable]
public class DirtyWordData
{
    public string Keyword;
}
