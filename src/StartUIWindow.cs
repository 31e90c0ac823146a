/*
 * Title screen window: touching its area hides it, shows the level panel and then fires OnTouch
 * for outside listeners.
 */
using UnityEngine;
using FairyGUI;
public class StartUIWindow : Window {
    
    /// <summary>
    /// 点击屏幕区域
    /// </summary>
    private GGraph _touchArea;
    /// <summary>
    /// UI管理器引用
    /// </summary>
    private UIManager _uiManager;

    public EventListener OnTouch;
    
    public StartUIWindow(UIManager uiManager)
    {
        _uiManager = uiManager;
        OnTouch = new EventListener(this,"OnTouch");
    }
   
    protected override void OnInit()
    {
        // Built when the window is first shown, so Package1 must already be added.
        contentPane = UIPackage.CreateObject("Package1","StartPanel").asCom;
        _touchArea = contentPane.GetChild("TouchArea").asGraph;
        _touchArea.onTouchBegin.Add(OnTouchCallBack);
    }

    private void OnTouchCallBack()
    {
        Hide();
        _uiManager._levelPanel.Show();
        OnTouch.Call();
    }
}
