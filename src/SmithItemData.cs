/*
 * Stores item rows in named sheets as a ScriptableObject asset; each row holds a No, Rank, Special
 * flag, two Matel strings, Point and Exp values, an image name, a display name and a comment.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmithItemData : ScriptableObject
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

        public bool Special;

        public string Matel1;

        public string Matel2;

        public int Point;

        public int Exp;

        public string Image;

        public string Name;

        public string Comment;
    }
}
