/*
 * A click plays the button sound, logs a move from the start screen to the activity screen, and
 * asks AldeniaManager to open its activity UI.
 */
using UnityEngine;

/// <summary>
/// 开始界面的活动按钮：打开运营方的活动界面。
/// </summary>
public class Activity : MonoBehaviour
{
    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenActivity);
    }

    void OpenActivity(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = "开始界面";
        log.GoalPage = "活动界面";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);
        AldeniaManager.self.getAcyivityUI();
    }
}
