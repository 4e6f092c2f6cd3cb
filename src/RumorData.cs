/*
 * Stores rows in named sheets as a ScriptableObject asset; each row has a No, a SwitchType with
 * its SwitchValue, and Title, Name and Main text.
 */
using System.Collections.Generic;
using UnityEngine;

public class RumorData : ScriptableObject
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

        public string SwitchType;

        public int SwitchValue;

        public string Title;

        public string Name;

        public string Main;
    }
}
