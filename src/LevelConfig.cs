/*
 * Stores one level's layout as serialized data: a BaseInfo block plus arrays of item, gold, glass
 * and score-ring entries, each a plain struct of ints and floats. The type holds no logic, so it
 * accepts any values.
 */
using UnityEngine;

[System.Serializable]
public class LevelConfig: ScriptableObject
{
    [System.Serializable]
    public struct BaseInfo
    {
        public int LevelType;
        public int LevelShowType;
        public int BonusType;
        public int BonusGoldNum;
        public int ShowLegType;
        public int VariaIndex;
        public int BranchType;
    }
    [System.Serializable]
    public struct ItemInfo
    {
        public int PrefabIndex;
        public float Size;
        /// <summary>
        /// These three are ints rather than bools, so nothing here limits them to 0 or 1.
        /// </summary>
        public int IsBrokeable;
        public int IsMoveable;
        public int IsStatic;
        public float Delay;
    }
    [System.Serializable]
    public struct GoldInfo
    {
        public int Ypos;
        public int IsMoveable;
        public int Column;
        public int Row;
    }

    [System.Serializable]
    public struct ScoreRingInfo
    {
        public int Ypos;
        public int IsMoveable;
        public int Interval;
        public int Row;
    }
    
    [System.Serializable]
    public struct GlassInfo
    {
        public int Ypos;
        public int Interval;
        public int Row;
    }
    
    
    public ItemInfo[] ItemList;
    public GoldInfo[] GoldList;
    public BaseInfo baseInfo;
    public GlassInfo[] GlassList;
    public ScoreRingInfo[] ScoreRingList;

}
