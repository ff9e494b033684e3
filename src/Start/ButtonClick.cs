/*
 * The settings button toggles a menu. Each menu entry passes an index that picks one start-panel
 * subpanel into openedPanel. The same field is used to close it, whether by a click on the panel
 * or by the pushed back action.
 */
using UnityEngine;

/// <summary>
/// 开始界面的设置按钮：点设置按钮打开/收起菜单，菜单里的关于、帮助、兑换码按钮打开开始界面上
/// 对应的面板（AboutPanel、HelpPanel、CdKeyPanel），点面板或返回键关闭。
/// </summary>
public class ButtonClick : MonoBehaviour
{
    public GameObject setBtn;
    public GameObject menu;
    public GameObject about, help, cdKey;

    private GameObject openedPanel;

    void Awake()
    {
        EventTriggerListener.Get(setBtn).SetEventHandle(EnumTouchEventType.OnClick, ShowMenu);
        EventTriggerListener.Get(about).SetEventHandle(EnumTouchEventType.OnClick, OpenPanel, 0);
        EventTriggerListener.Get(help).SetEventHandle(EnumTouchEventType.OnClick, OpenPanel, 1);
        EventTriggerListener.Get(cdKey).SetEventHandle(EnumTouchEventType.OnClick, OpenPanel, 2);
    }

    void ShowMenu(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        menu.SetActive(!menu.activeSelf);
    }

    void OpenPanel(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        // Indexes 0 and 1 pick About and Help, and any other value falls back to the CdKey panel.
        switch ((int)_params[0])
        {
            case 0:
                openedPanel = UiMgr.Self.startPanel.AboutPanel.gameObject;
                break;
            case 1:
                openedPanel = UiMgr.Self.startPanel.HelpPanel.gameObject;
                break;
            default:
                openedPanel = UiMgr.Self.startPanel.CdKeyPanel.gameObject;
                break;
        }
        menu.SetActive(false);
        EventTriggerListener.Get(openedPanel).SetEventHandle(EnumTouchEventType.OnClick, ClosePanel);
        openedPanel.SetActive(true);
        // The closure reads the openedPanel field when it runs, not when it is added, so it closes
        // whichever panel is stored at that moment.
        UiMgr.Self.PanelAction.Add(() => { ClosePanel(openedPanel, null); });
    }

    void ClosePanel(GameObject _listener, object _args, params object[] _params)
    {
        // The last PanelAction is popped whether the close came from a click or from the back
        // action, which keeps the stack balanced with the push in OpenPanel.
        openedPanel.SetActive(false);
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
}
