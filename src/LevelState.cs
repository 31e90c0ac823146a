/*
 * Base level behaviour: Init lays out a 3×4 grid of floor columns, puts each data cube on its
 * column, spawns the beam sources, shifts the board for the desert theme and pairs teleport cubes
 * by ID. EndCubes report into EndList as they gain or lose their target, and once every entry is
 * true PassEvt fires with the level ID and theme. Subclasses set style before calling Init, and
 * Leave destroys the board and drops PassEvt listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class PassEvent : UnityEvent<int,LevelStyle>
{
}
public class LevelState : MonoBehaviour
{
    public static bool IsEnter = true;
    protected int LevelID;
    protected LevelStyle style;
    protected GameObject bottomPrefab;
    public PassEvent PassEvt = new PassEvent();
    /// <summary>
    /// One slot per grid cell, indexed by cell ID − 1.
    /// </summary>
    protected Transform[] Bottoms = new Transform[12];
    protected string LevelTip;
    protected Dictionary<EndCube, bool> EndList = new Dictionary<EndCube, bool>();
    protected KeyValuePair<CubeType, BaseCube>[] Cubes = new KeyValuePair<CubeType, BaseCube>[12];
    public virtual void Init(LevelsAsset data, int ID, GameObject bottomprefab,string levelTip)
    {
        var Startpos = Vector3.zero;
        if (style == LevelStyle.Desert)
        {
            Startpos = new Vector3(0, 0, -46.9f);
        }
        LevelID = ID;
        LevelTip = levelTip;
        bottomPrefab = bottomprefab;
        for (int i = 1; i < 13; i++)
        {
            // Cell i goes to column (i−1)%3 and row (i−1)/3, rows running toward −z; e.g. i = 5
            // gives x 1.8, z −1.8 with the default spacing.
            Vector3 pos = new Vector3((i - 1) % 3 * LevelManager.Instace.CubeIntervalHorizontal, 0,
                -((i - 1) / 3) * LevelManager.Instace.CubeIntervalVertical);
            GameObject bottom = GameObject.Instantiate(bottomPrefab, pos, Quaternion.identity, transform);
            Bottoms[i - 1] = bottom.transform;
        }

        foreach (var info in data.Cubeinfos)
        {
            // Cubes use the same grid formula by cell ID (1–12) but sit CubeHeightOffset + 0.5 up,
            // 5.2 by default, parented to that cell's column.
            Vector3 pos = new Vector3((info.ID - 1) % 3 * LevelManager.Instace.CubeIntervalHorizontal,
                LevelManager.Instace.CubeHeightOffset + 0.5f, -((info.ID - 1) / 3) * LevelManager.Instace.CubeIntervalVertical);
            GameObject prefab = null;
            switch (info.Cubetype)
            {
                case CubeType.None:
                    break;
                case CubeType.EndCube:
                    // Prefab list order is fixed: reflect 0, ray 1, end 2, transfer 3, lihuo 4,
                    // kanshui 5.
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[2].prefab;
                    break;
                case CubeType.ReflectCube:
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[0].prefab;
                    break;
                case CubeType.TransferCube:
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[3].prefab;
                    break;
                case CubeType.RayCube:
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[1].prefab;
                    break;
                case CubeType.LihuoCube:
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[4].prefab;
                    break;
                case CubeType.KanshuiCube:
                    prefab = LevelManager.Instace.CubePrefabs.CubeList[5].prefab;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            GameObject go = GameObject.Instantiate(prefab, pos, Quaternion.identity, Bottoms[info.ID - 1]);
            BaseCube cube = go.GetComponent<BaseCube>();
            if (cube.Cubetype == CubeType.EndCube)
            {
                // Each end cube starts as unmet.
                EndList.Add((EndCube) cube, false);
            }

            cube.InitCubeData(info, this);

            Cubes[info.ID - 1] = new KeyValuePair<CubeType, BaseCube>(info.Cubetype, cube);
        }

        foreach (var rayInfo in data.rayinfos)
        {
            // Beam sources reuse the ray prefab at their stored position rather than on the grid,
            // taking direction and kind from the data.
            GameObject go = GameObject.Instantiate(LevelManager.Instace.CubePrefabs.CubeList[1].prefab, rayInfo.Pos, Quaternion.identity, transform);
            RayCube rayCube = go.GetComponent<RayCube>();
            rayCube.Forward = rayInfo.Forward;
            rayCube.raymask = rayInfo.Mask;
        }

        // Moved only after all children exist, so the desert offset carries every column, cube and
        // beam source along.
        transform.position = Startpos;
        FindTranferPartner();
    }

    public virtual void Enter()
    {
        IsEnter = true;
    }

    public virtual void Leave()
    {
        foreach (var pos in Bottoms)
        {
            Destroy(transform.gameObject);
        }

        foreach (var cube in Cubes)
        {
            if (cube.Value == null)
            {
                continue;
            }

            Destroy(cube.Value.gameObject);
        }

        IsEnter = false;
        PassEvt.RemoveAllListeners();
    }

    public virtual void AddEndTag(EndCube endcube)
    {
        if (EndList.ContainsKey(endcube))
        {
            EndList[endcube] = true;
        }

        // Any unmet cube stops the check.
        foreach (var b in EndList)
        {
            if (!b.Value)
                return;
        }

        // EndCube calls this again after each further second it stays satisfied, so PassEvt can
        // fire repeatedly.
        PassEvt.Invoke(LevelID, style);
    }

    public virtual void RemoveEndTag(EndCube endcube)
    {
        if (EndList.ContainsKey(endcube))
        {
            EndList[endcube] = false;
        }
    }


    /// <summary>
    /// 赋值传送方块的传送对象
    /// </summary>
    public void FindTranferPartner()
    {
        List<TransferCube> transferCubes = new List<TransferCube>();
        for (int i = 0; i < Cubes.Length; i++)
        {
            var cube = Cubes[i];
            if (cube.Value == null)
            {
                continue;
            }
            if (cube.Value.Cubetype == CubeType.TransferCube)
            {
                transferCubes.Add((TransferCube) cube.Value);
            }
        }

        for (int i = 0; i < transferCubes.Count; i++)
        {
            for (int j = i+1; j < transferCubes.Count; j++)
            {
                // Only the first later match pairs; with three sharing an ID, the first pairs with
                // the second, which is then re-paired with the third.
                if (transferCubes[i].TransferID == transferCubes[j].TransferID)
                {
                    transferCubes[i].Partner = transferCubes[j];
                    transferCubes[j].Partner = transferCubes[i];
                    break;
                }
            }
        }
    }
}
