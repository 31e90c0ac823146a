using System;
using System.Collections.Generic;
using UnityEngine;

public enum LevelStyle
{
    Water,
    Desert
}

/// <summary>
/// One level's data: the cubes on its columns and its light sources.
/// </summary>
public class LevelsAsset : ScriptableObject
{
    public int LevelID;
    public LevelStyle Style;
    public List<BaseCubeInfo> Cubeinfos = new List<BaseCubeInfo>();
    public List<RayInfo> rayinfos = new List<RayInfo>();
}

/// <summary>
/// A cube on column ID (1 to 12).
/// </summary>
[Serializable]
public class BaseCubeInfo
{
    public int ID;
    public CubeType Cubetype;
}

[Serializable]
public class EndCubeInfo : BaseCubeInfo
{
    public int TartgetCount;
    public RayMask Lmask;
    public RayMask Rmask;
    public RayMask TMask;
    public RayMask BMask;
    public bool CanRoa;
}

[Serializable]
public class TransferCubeInfo : BaseCubeInfo
{
    public int TransferID;
}

/// <summary>
/// A light source off the columns; Forward is its beam's angle in degrees from +x toward +z.
/// </summary>
[Serializable]
public class RayInfo
{
    public Vector3 Pos;
    public float Forward;
    public RayMask Mask;
}
