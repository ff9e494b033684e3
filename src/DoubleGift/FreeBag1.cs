/*
 * On click, grants 200 coins and 5 diamonds, saves, and closes the gift container.
 */
using UnityEngine;

namespace DoubleGift
{
    public class FreeBag1 : MonoBehaviour
    {
        public GameObject get;

        void Awake()
        {
            EventTriggerListener.Get(get).SetEventHandle(EnumTouchEventType.OnClick, Get);
        }

        void Get(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.saveCoin += 200;
            Data.self.saveDiamond += 5;
            Data.self.SetSaveData();
            UiMgr.Self.PlayAfterBuy();
            // Closing the container hides every bag through its OnDisable and restores back
            // navigation.
            UiMgr.Self.doubleGift.gameObject.SetActive(false);
        }
    }
}
