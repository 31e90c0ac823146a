/*
 * Persists which of ten levels per theme have been passed, writing this object through IOHelper to
 * Save/GameData.sav under the persistent data path. LoadData falls back to a fresh all-false
 * record and writes it at once; SetPass marks a level, refreshes the level panel and saves again.
 */
using System;
using UnityEngine;
using System.IO;

public class GameSaveData
{
    public bool[] WaterlevelPassData = new bool[10];
    public bool[] DesertlevelPassData = new bool[10];

    public static void FixedData(GameSaveData data)
    {
        string floderPath = Application.persistentDataPath + "/Save";
        // The folder is created before writing so the first save has somewhere to go.
        if (!IOHelper.IsDirectoryExists(floderPath))
        {
            IOHelper.CreateDirectory(floderPath);
            Debug.Log("没找到文件夹");
        }

        string filepath = floderPath + "/GameData.sav";
        IOHelper.SetData(filepath, data);
    }

    public static GameSaveData LoadData()
    {
        // A null result leads to a new record that is saved immediately.
        GameSaveData _saveData = (GameSaveData) IOHelper.GetData(Application.persistentDataPath + "/Save/GameData.sav",
            typeof(GameSaveData));
        if (_saveData == null)
        {
            _saveData = new GameSaveData();
            FixedData(_saveData);
        }

        return _saveData;
    }

    public bool GetPass(int id, LevelStyle style)
    {
        switch (style)
        {
            case LevelStyle.Water:
                // Level IDs are 1-based: ID 1 reads index 0 and ID 10 index 9; any ID outside 1–10
                // throws IndexOutOfRangeException.
                return WaterlevelPassData[id - 1];
            case LevelStyle.Desert:
                return DesertlevelPassData[id - 1];
            default:
                throw new ArgumentOutOfRangeException(nameof(style), style, null);
        }
    }

    public void SetPass(int id, LevelStyle style)
    {
        switch (style)
        {
            case LevelStyle.Water:
                WaterlevelPassData[id - 1] = true;
                break;
            case LevelStyle.Desert:
                DesertlevelPassData[id - 1] = true;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(style), style, null);
        }
        
        // The panel is refreshed before the file is written; marking a level twice just rewrites
        // the same data.
        GameRoot.instance.UIMng._levelPanel.UpdateLevels(this);
        FixedData(this);
    }

    public int WaterPassNum()
    {
        var num = 0;
        // Counts the ten entries the array was created with.
        for (int i = 0; i < 10; i++)
        {
            if (WaterlevelPassData[i])
            {
                num++;
            }
        }

        return num;
    }

    public int DesertPassNum()
    {
        var num = 0;
        for (int i = 0; i < 10; i++)
        {
            if (DesertlevelPassData[i])
            {
                num++;
            }
        }

        return num;
    }
}
