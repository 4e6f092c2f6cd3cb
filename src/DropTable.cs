/*
 * Lists drop rows per sheet; PrizeController picks the sheet by stage number and keeps the rows
 * whose DropRank matches the band it rolled.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropTable : ScriptableObject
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

        public string DropRank;

        public int ItemNo;
    }
}
