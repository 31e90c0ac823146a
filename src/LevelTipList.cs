using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tip per level id of each theme, ids 0 to 9.
/// </summary>
public class LevelTipList : ScriptableObject
{
    public List<string> WaterLevelTips = new List<string>();
    public List<string> DesertLevelTips = new List<string>();
}
