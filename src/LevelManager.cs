/*
 * Loads and unloads levels. The constructor pulls prefab lists, every level asset and the tip list
 * from Resources; Start hooks level selection and leaving to UI windows, so UIManager must have
 * created them first. A selection string names a level and theme: level 10 is a prebuilt end
 * prefab, other IDs are built from data into a new object with a theme-specific LevelState.
 * Passing a level reaches the save data through that level's PassEvt.
 */
using System;
using FairyGUI;
using UnityEngine;

public class LevelManager {
    private static LevelManager _instace;

    public CubePrefabList CubePrefabs;
    public BottomPrefabList BottomPrefabs;
    public LevelTipList LevelTipList;
    private GameObject _currentLevel;
    
    public float CubeIntervalVertical = 1.8f;
    public float CubeIntervalHorizontal = 1.8f;
    public float CubeHeightOffset = 4.7f;

    private LevelsAsset[] LevelDatas;

    public LevelState CurrentLevel { get; private set; }
    public LevelStyle _currentStyle;

    public LevelManager()
    {
        CubePrefabs = Resources.Load<CubePrefabList>("CubeTypeList");
        BottomPrefabs = Resources.Load<BottomPrefabList>("BottomTypeList");
        LevelDatas = Resources.LoadAll<LevelsAsset>("scriptable/Level");
        LevelTipList = Resources.Load<LevelTipList>("scriptable/LevelTip/LevelTipList");
    }

    public static LevelManager Instace
    {
        get
        {
            if (_instace == null)
            {
                _instace = new LevelManager();
            }

            return _instace;
        }
    }

    public void Start()
    {
        UIManager.Instace._levelPanel.OnEnterLevel.Add(LoadLevel);
        UIManager.Instace._gamePanel.OnLeave.Add(RemoveLevel);
    }

    public void LoadLevel(EventContext context)
    {
        // The event data is "id:Style"; e.g. "3:Water" gives id 3 and LevelStyle.Water. Enum.Parse
        // throws on an unknown theme name.
        var data = context.data.ToString().Split(':');
        var id = Convert.ToInt32(data[0]);
        var style = (LevelStyle) Enum.Parse(typeof(LevelStyle), data[1]);
        // Level 10 of either theme uses the prebuilt end-level prefab instead of level data.
        if (id == 10)
        {
            LoadEndLevel(10, style);
        }
        else
        {
            LoadLevel(id, style);
        }
    }

    /// <summary>
    /// 通过关卡Id加载关卡
    /// </summary>
    /// <param name="levelID"></param>
    public void LoadLevel(int levelID, LevelStyle style)
    {
        // If several assets match, the last one wins; if none match, the blank instance created
        // here is used.
        LevelsAsset leveldata = ScriptableObject.CreateInstance<LevelsAsset>();
        foreach (var data in LevelDatas)
        {
            if (data.LevelID == levelID && data.Style == style)
            {
                leveldata = data;
            }
        }

        // Styles other than Water and Desert fall through and load nothing.
        switch (style)
        {
            case LevelStyle.Water:
                LoadLevel<WaterLevel>(leveldata);
                GameRoot.instance.AuMng.PlayBgAudio("WaterBG");
                break;
            case LevelStyle.Desert:
                LoadLevel<DesertLevel>(leveldata);
                GameRoot.instance.AuMng.PlayBgAudio("DesertBG");
                break;
        }
    }

    /// <summary>
    /// 通过关卡数据加载关卡
    /// </summary>
    /// <param name="leveldata"></param>
    public void LoadLevel<T>(LevelsAsset leveldata) where T : LevelState
    {
        // Only the newest level object is kept in _currentLevel, which RemoveLevel later tears
        // down.
        _currentLevel = new GameObject("level" + leveldata.LevelID);
        _currentLevel.transform.position = Vector3.zero;
        T lvState = _currentLevel.AddComponent<T>();
        // Always uses the first bottom prefab; the tip comes from the level's own theme.
        lvState.Init(leveldata, leveldata.LevelID, BottomPrefabs.BottomList[0].prefab, GetMusicTip(leveldata.LevelID,leveldata.Style));
        // Subscribing SetPass here means a pass is written straight to the save file; Leave
        // removes every listener.
        lvState.PassEvt.AddListener(GameRoot.instance.SaveData.SetPass);
        lvState.Enter();
        CurrentLevel = lvState;
    }

    public void RemoveLevel()
    {
        _currentLevel.GetComponent<LevelState>().Leave();
    }

    [Obsolete]
    public string GetMusicTip(int id, LevelStyle style)
    {
        switch (style)
        {
            case LevelStyle.Water:
                // Tips are indexed by the level ID itself, not ID − 1; an unknown theme falls back
                // to desert tip 1.
                return LevelTipList.WaterLevelTips[id];
            case LevelStyle.Desert:
                return LevelTipList.DesertLevelTips[id];
            default:
                return LevelTipList.DesertLevelTips[1];
        }
    }

    private void LoadEndLevel(int levelID, LevelStyle style)
    {
        switch (style)
        {
            case LevelStyle.Water:
                // The prefab reference is replaced by its instance, which RemoveLevel later
                // reaches through _currentLevel.
                _currentLevel = Resources.Load<GameObject>("WaterLevelEnd");
                _currentLevel = GameObject.Instantiate(_currentLevel, new Vector3(-0.6f, 1, 0), Quaternion.identity);
                WaterEndLevel we = _currentLevel.GetComponent<WaterEndLevel>();
                we.Enter();
                CurrentLevel = we;
                break;
            case LevelStyle.Desert:
                _currentLevel = Resources.Load<GameObject>("DesertLevelEnd");
                // Sits near z -46.85, in line with the desert board offset used by LevelState.
                _currentLevel = GameObject.Instantiate(_currentLevel, new Vector3(-0.5f, 1, -46.85f), Quaternion.identity);
                DesertEndLevel de = _currentLevel.GetComponent<DesertEndLevel>();
                de.Enter();
                CurrentLevel = de;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(style), style, null);
        }
    }
}
