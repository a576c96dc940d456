/*
 * Holds one user's ranked entry for a period: the outfit part names, vote and entry counts, and a
 * reward flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The attribute lets Unity serialize these public fields, such as in inspector fields or
/// JsonUtility.
/// </summary>
[System.Serializable]
public class EntryData
{
    public int Period;

    public int Rank;

    public int UserId;

    public string UserName;

    public string Hair;

    public string Eye;

    public string Skin;

    public string Tops;

    public string Bottoms;

    public string Socks;

    public string Shoes;

    public string Accesary1;

    public string Accesary2;

    public string Accesary3;

    public int VoteCount;

    public int EntryCount;

    public bool RewardFlg;
}
