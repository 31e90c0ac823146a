using FairyGUI;

/// <summary>
/// Level select: Water and Desert choose the theme, Level1 to Level10 enter that level of it.
/// </summary>
public class LevelUIWindow : Window
{
    private UIManager _uiManager;
    private GButton[] _levelButtons = new GButton[10];
    private GTextField _passNum;

    public EventListener OnEnterLevel;

    public LevelUIWindow(UIManager uiManager)
    {
        _uiManager = uiManager;
        OnEnterLevel = new EventListener(this, "OnEnterLevel");
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("Package1", "LevelPanel").asCom;
        contentPane.GetChild("Water").onClick.Add(() => ChangeStyle(LevelStyle.Water));
        contentPane.GetChild("Desert").onClick.Add(() => ChangeStyle(LevelStyle.Desert));
        _passNum = contentPane.GetChild("PassNum").asTextField;
        for (int i = 0; i < _levelButtons.Length; i++)
        {
            var id = i + 1;
            _levelButtons[i] = contentPane.GetChild("Level" + id).asButton;
            _levelButtons[i].onClick.Add(() => EnterLevel(id));
        }
    }

    protected override void OnShown()
    {
        UpdateLevels(GameRoot.instance.SaveData);
    }

    private void ChangeStyle(LevelStyle style)
    {
        _uiManager.CurrentStyle = style;
        UpdateLevels(GameRoot.instance.SaveData);
    }

    /// <summary>
    /// The loading screen shows while the level is built; the event data is "id:Style".
    /// </summary>
    private void EnterLevel(int id)
    {
        Hide();
        _uiManager._loadPanel.Show();
        _uiManager.StateStart2Game(false);
        OnEnterLevel.Call(id + ":" + _uiManager.CurrentStyle);
        _uiManager._loadPanel.Hide();
        _uiManager._gamePanel.Show();
    }

    /// <summary>
    /// Marks each passed level of the current theme and shows the theme's pass count.
    /// </summary>
    public void UpdateLevels(GameSaveData data)
    {
        for (int i = 0; i < _levelButtons.Length; i++)
        {
            _levelButtons[i].selected = data.GetPass(i + 1, _uiManager.CurrentStyle);
        }

        var num = _uiManager.CurrentStyle == LevelStyle.Water ? data.WaterPassNum() : data.DesertPassNum();
        _passNum.text = num.ToString();
    }
}
