/*
 * Opening the mall pushes a log position and a back action onto UiMgr's stacks and shows the gift.
 * Closing it pops both stacks. The close button and the pushed back action both go through Back.
 */
using UnityEngine;

namespace Mall
{
    /// <summary>
    /// 商城界面：页面记录、返回键和礼包弹出；金币、钻石充值包由 commonGoods 管理，
    /// 其他界面金币或钻石不足时也通过它选包、取价格、到账。
    /// </summary>
    public class MallCenter : MonoBehaviour
    {
        public CommonGoods commonGoods;
        public GameObject close;

        void Awake()
        {
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
        }

        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.shopPanel);
            // The pushed action calls Back, which deactivates the mall. OnDisable then pops this
            // same action, so back handling needs no separate cleanup.
            UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
            UiMgr.Self.ShowGift(true);
        }

        void OnDisable()
        {
            // Only the last entries are removed. If another panel pushed entries on top while the
            // mall was open, it must close first or the wrong entries are popped.
            if (UiMgr.Self.UiPos.Count >= 1)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }

        void Back(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
        }
    }
}
