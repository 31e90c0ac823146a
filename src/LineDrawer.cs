using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a light source's beam: AddLine collects its segments, DrawLine shows them in place of the
/// beam shown before.
/// </summary>
public class LineDrawer : MonoBehaviour
{
    public List<(Vector3 Start, Vector3 End, Color Col)> Shown = new List<(Vector3, Vector3, Color)>();
    private List<(Vector3 Start, Vector3 End, Color Col)> _collected = new List<(Vector3, Vector3, Color)>();

    public void AddLine(Vector3 start, Vector3 end, Color col)
    {
        _collected.Add((start, end, col));
    }

    public void DrawLine()
    {
        Shown = _collected;
        _collected = new List<(Vector3, Vector3, Color)>();
    }
}
