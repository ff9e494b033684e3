/*
 * When clicked, plays the button sound and activates the mall panel held by UiMgr.
 */
using UnityEngine;

namespace Mall
{
    /// <summary>
    /// 商城入口按钮（选人、武器界面的礼包栏上）：点击打开商城。
    /// </summary>
    public class MallBtn : MonoBehaviour
    {
        void Awake()
        {
            EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenMall);
        }

        void OpenMall(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
            UiMgr.Self.mallCenter.gameObject.SetActive(true);
        }
    }
}
