/*
 * Panel that either adds 200 saved coins and hides, or just hides, and in both paths has Payment
 * initialise its operator. Awake binds the two buttons, and while the panel is enabled a closing
 * action sits on UiMgr.Self.PanelAction. The reward path also switches Payment to the mobile
 * network, saves data and hands the InitOperator call to a delayed coroutine on UiMgr.Self.
 */
using System;
using UnityEngine;

namespace Start
{
    public class OnLineBag : MonoBehaviour
    {
        public GameObject getRewards, back;

        private static Action hv;
        void Awake()
        {
            EventTriggerListener.Get(getRewards).SetEventHandle(EnumTouchEventType.OnClick, GetRewards);
            EventTriggerListener.Get(back).SetEventHandle(EnumTouchEventType.OnClick, Back);
        }
        void OnEnable()
        {
            UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
        }
        void OnDisable()
        {
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
        void GetRewards(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.saveCoin += 200;
            Payment.self.SetMobileNet();
            // InitOperator runs 3 seconds after SetMobileNet here, while Back calls it at once.
            Tool.SetCoroutine(UiMgr.Self, () =>
            {
                Payment.self.InitOperator();
            }, 3f, false);
            Data.self.SetSaveData();
            gameObject.SetActive(false);
        }
        void Back(GameObject _listener, object _args, params object[] _params)
        {
            Payment.self.InitOperator();
            gameObject.SetActive(false);
        }
    }
}
