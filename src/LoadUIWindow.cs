using FairyGUI;

/// <summary>
/// Loading screen, shown while a level is built.
/// </summary>
public class LoadUIWindow : Window
{
    public LoadUIWindow(UIManager uiManager)
    {
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("Package1", "LoadPanel").asCom;
    }
}
