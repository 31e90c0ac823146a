using FairyGUI;

/// <summary>
/// In-game panel: Back leaves the level; Volume and Mute set the sound.
/// </summary>
public class GameUIWindow : Window
{
    private UIManager _uiManager;
    private GSlider _volume;
    private GButton _mute;

    public EventListener OnLeave;

    public GameUIWindow(UIManager uiManager)
    {
        _uiManager = uiManager;
        OnLeave = new EventListener(this, "OnLeave");
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("Package1", "GamePanel").asCom;
        contentPane.GetChild("Back").onClick.Add(OnBack);
        _volume = contentPane.GetChild("Volume").asSlider;
        _volume.value = GameRoot.instance.AuMng.GetVolume();
        _volume.onChanged.Add(() => GameRoot.instance.AuMng.ChangeVlome((float) _volume.value));
        _mute = contentPane.GetChild("Mute").asButton;
        _mute.onClick.Add(OnMute);
    }

    /// <summary>
    /// The board is removed before the camera turns to the overview and level select shows.
    /// </summary>
    private void OnBack()
    {
        Hide();
        OnLeave.Call();
        _uiManager.StateStart2Game(true);
        _uiManager._levelPanel.Show();
    }

    private void OnMute()
    {
        if (_mute.selected)
        {
            GameRoot.instance.AuMng.QuiteMusic();
        }
        else
        {
            GameRoot.instance.AuMng.RecoverMusic();
        }
    }
}
