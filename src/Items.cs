/*
 * Stores item rows in named sheets; PrizeController uses sheet 0, indexing its list by a drop
 * row's ItemNo and reading Rank (N, R or SR) to choose the prize prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class Items : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();
    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }


    [System.Serializable]
    public class Param
    {

        public int No;

        public string Rank;

        public int StageNo;

        public string MineImg;

        public string Type;

        public int Point;

        public string Name;

        public string Icon;

        public string Comment;
    }
}
