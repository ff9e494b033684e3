/*
 * Offers a paid bundle. Get starts a purchase for sdkId 27, and its callback grants 2888 coins and
 * 20 diamonds. The callback also sets saveBuyThLib, which makes DoubleGift.ShowFreeBag0 refuse
 * later offers. OnEnable pushes a close action onto UiMgr.Self.PanelAction, and OnDisable pops the
 * last entry.
 */
using UnityEngine;

namespace DoubleGift
{
    public class SmallBag : MonoBehaviour
    {
        public GameObject close;
        public GameObject get;
        int sdkId = 27;

        void Awake()
        {
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Close);
            EventTriggerListener.Get(get).SetEventHandle(EnumTouchEventType.OnClick, Get);
        }

        void OnEnable()
        {
            // Turns back on the back navigation that the container's OnEnable turned off.
            UiMgr.Self.isCanBack = true;
            UiMgr.Self.PanelAction.Add(() =>
            {
                Close(gameObject, null);
            });
        }

        void OnDisable()
        {
            if (UiMgr.Self.PanelAction.Count > 0)
            {
                // Removes whatever entry is last, which is this panel's action only if nothing was
                // pushed after it.
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
        }

        void Get(GameObject _listener, object _args, params object[] _params)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                Data.self.saveCoin += 2888;
                Data.self.saveDiamond += 20;
                Data.self.saveBuyThLib = true;
                Data.self.SetSaveData();
                UiMgr.Self.PlayAfterBuy();
                UiMgr.Self.doubleGift.gameObject.SetActive(false);
                // Refreshes the role-select bag display only while that panel is open.
                if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                {
                    UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
                }
                ChargeLog log = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(log);
            });
        }

        void Close(GameObject _listener, object _args, params object[] _params)
        {
            UiMgr.Self.doubleGift.gameObject.SetActive(false);
        }
    }
}
