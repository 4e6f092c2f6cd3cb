/*
 * Stores a record table as a ScriptableObject asset: named sheets, each a list of serializable
 * Param rows holding a name, icon, NowLv, two Matel/Number pairs, an EffectValue and Content text.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcceData : ScriptableObject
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

        public string Icon;

        public int NowLv;

        public int Matel1;

        public int Number1;

        public int Matel2;

        public int Number2;

        public float EffectValue;

        public string Content;
    }
}
