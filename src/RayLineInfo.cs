using UnityEngine;

/// <summary>
/// A beam's kind; the order matches RayCube's colour table: white, red, blue.
/// </summary>
public enum RayMask
{
    Common,
    Fire,
    Water,
    None
}

/// <summary>
/// A beam segment's start, direction, colour and kind.
/// </summary>
public struct RayLineInfo
{
    public Vector3 Point;
    public Vector3 Dir;
    public Color Col;
    public RayMask Mask;

    public RayLineInfo(Vector3 point, Vector3 dir, Color col, RayMask mask)
    {
        Point = point;
        Dir = dir;
        Col = col;
        Mask = mask;
    }
}
