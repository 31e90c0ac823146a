/*
 * Owns the four FairyGUI windows and moves the main camera between the angled start view and the
 * top-down game view for the current theme. Awake builds the windows, which LevelManager.Start
 * then hooks into; Start adds the UI package and shows the title window.
 */
using UnityEngine;
using DG.Tweening;

public class UIManager {
    private static UIManager _instace;

    public StartUIWindow _startPanel;
    public LevelUIWindow _levelPanel;
    public LoadUIWindow _loadPanel;
    public GameUIWindow _gamePanel;

    private Transform _cameraTra;
    public static UIManager Instace
    {
        get
        {
            if (_instace==null)
            {
                _instace = new UIManager();
            }
            return _instace;
        }
    }
    public LevelStyle CurrentStyle;

    public void Awake()
    {
        _startPanel = new StartUIWindow(this);
        _levelPanel = new LevelUIWindow(this);
        _loadPanel = new LoadUIWindow(this);
        _gamePanel = new GameUIWindow(this);
    }

    public void Start()
    {
        _cameraTra = GameObject.FindGameObjectWithTag("MainCamera").transform;
        FairyGUI.UIPackage.AddPackage("UIPackage/Package1");
        // A new start window replaces the one from Awake, once the package it builds from is
        // added.
        _startPanel = new StartUIWindow(this);
        _startPanel.Show();
    }

    /// <summary>
    /// 切换摄像机视角
    /// </summary>
    /// <param name="isReverse"></param>
    public void StateStart2Game(bool isReverse)
    {
        // True gives the tilted view, false looks straight down; any theme other than Water uses
        // the desert positions near z −50, where the desert board sits.
        if (isReverse)
        {
            if (CurrentStyle == LevelStyle.Water)
            {
                _cameraTra.eulerAngles = new Vector3(53.356f, 0f, 0f);
                _cameraTra.position = new Vector3(59.667f, 11.618f, -13.471f);
            }
            else
            {
                _cameraTra.eulerAngles = new Vector3(53.35f, 0f, 0f);
                _cameraTra.position = new Vector3(58.5f, 18.2f, -62f);
            }
        }
        else
        {
            if (CurrentStyle == LevelStyle.Water)
            {
                _cameraTra.eulerAngles = new Vector3(90f, 0f, 0f);
                _cameraTra.position = new Vector3(1.6f, 21.49f, -4f);
            }
            else
            {
                _cameraTra.eulerAngles = new Vector3(90f, 0f, 0f);
                _cameraTra.position = new Vector3(1.79f, 21.29f, -50.7f);
            }
        }
    }
}
