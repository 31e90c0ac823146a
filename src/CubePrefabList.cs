using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cube prefabs in the order LevelState.Init indexes them: reflect, light source, goal, transfer,
/// fire, water.
/// </summary>
public class CubePrefabList : ScriptableObject
{
    public List<PrefabInfo> CubeList = new List<PrefabInfo>();
}

[Serializable]
public class PrefabInfo
{
    public GameObject prefab;
}
