/*
 * Stores one row per stage in named sheets; WallController reads sheet 0 at the row given by
 * PlayerData's GoingStageNo and uses its Hardness as the wall's starting and maximum hardness.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageData : ScriptableObject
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

        public string Name;

        public int TableNo;

        public int Hardness;

        public string Backgound;

        public int ReleaseLevel;

        public int FirstClearExp;

        public int ClearExp;

        public float PopSpeed;
    }
}
