/*
 * Ties the chapter-select screen to UiMgr. While enabled, it pushes a page marker and a back
 * closure onto UiMgr's UiPos and PanelAction lists, refreshes the hero button and shows the gift
 * popup. On disable it pops one entry from each list. Back closes it and opens role select.
 */
using UnityEngine;

namespace CapterPanel
{
    /// <summary>
    /// 选关界面：页面记录、返回键、礼包弹出和返回按钮；关卡按钮与进关在 capterTF，
    /// 果宝战神的按钮在 gbzsBtn，下载数据更新包的 UpdateGame 在 updateGame。
    /// </summary>
    public class CapterPanel : MonoBehaviour
    {
        public CapterTF capterTF;
        public GbzsBtn gbzsBtn;
        public UpdateGame updateGame;
        public GameObject back;

        void Awake()
        {
            EventTriggerListener.Get(back).SetEventHandle(EnumTouchEventType.OnClick, Back);
        }

        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.selectCapter);
            // The closure runs Back, so UiMgr can close this screen the same way the back button
            // does.
            UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
            gbzsBtn.showGB();
            UiMgr.Self.ShowGift(true);
        }

        void OnDisable()
        {
            // Pops the last entry to match the push in OnEnable, which relies on panels closing in
            // reverse order of opening. The Count check keeps an empty list from throwing.
            if (UiMgr.Self.UiPos.Count >= 1)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }

        /// <summary>返回选人界面</summary>
        void Back(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        }
    }
}
