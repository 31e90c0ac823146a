/*
 * Desert-themed level: it tags itself as Desert before the shared setup and, on entry, raises each
 * floor column in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DesertLevel : LevelState
{
    public override void Init(LevelsAsset data, int ID, GameObject bottomprefab, string tip)
    {
        // Set before base.Init, which reads style to shift the whole board to z -46.9.
        style = LevelStyle.Desert;
        base.Init(data,ID,bottomprefab,tip);
    }

    public override void Enter()
    {
        StartCoroutine(UpAll());
        base.Enter();
    }

    IEnumerator UpAll()
    {
        foreach (var bottom in Bottoms)
        {
            bottom.GetComponent<Cubecolumn>().EnterAni();
            yield return new WaitForSeconds(0.3f);
        }
        IsEnter = true;

    }
}
