using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Column prefabs; levels use the first.
/// </summary>
public class BottomPrefabList : ScriptableObject
{
    public List<PrefabInfo> BottomList = new List<PrefabInfo>();
}
