/*
 * Water-themed level: it tags itself as Water before the shared setup and, on entry, raises its
 * floor columns one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterLevel : LevelState
{
    public override void Init(LevelsAsset data, int ID, GameObject bottomprefab, string tip)
    {
        style = LevelStyle.Water;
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
            // With twelve columns and 0.3 s after each, IsEnter is set again about 3.6 s after
            // entry.
            yield return new WaitForSeconds(0.3f);
        }

        IsEnter = true;
    }
}
