/*
 * When clicked, plays the button sound and shows the inspector-set mailText in the shared tip
 * panel.
 */
using UnityEngine;

/// <summary>
/// 开始界面的邮件按钮：用提示框显示邮件内容 mailText。
/// </summary>
public class Mail : MonoBehaviour
{
    public string mailText;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, ShowMail);
    }

    void ShowMail(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        UiMgr.Self.tipPanel.SetTip(mailText);
    }
}
