/*
 * On click, grants 100 coins and 2 diamonds, saves, and hides this bag. It then opens the next
 * panel named by the matching config entry's `one` field.
 */
using UnityEngine;


namespace DoubleGift
{
    public class FreeBag0 : MonoBehaviour
    {
        public GameObject get;

        void Awake()
        {
            EventTriggerListener.Get(get).SetEventHandle(EnumTouchEventType.OnClick, Get);
        }

        void Get(GameObject _listener, object _args, params object[] _params)
        {
            for (int i = 0; i < AldeniaManager.self.doubleGift.Count; ++i)
            {
                // Only the first entry whose `two` matches the topmost UI position pays out; if
                // none matches, nothing is granted and the bag stays open.
                if (UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1] == (LogUiPos)AldeniaManager.self.doubleGift[i].two)
                {
                    Data.self.saveCoin += 100;
                    Data.self.saveDiamond += 2;
                    Data.self.SetSaveData();
                    UiMgr.Self.PlayAfterBuy();
                    gameObject.SetActive(false);
                    // 1 leads to the second free bag and 2 to the paid bundle; any other value
                    // only hides this bag and leaves the container open.
                    if (AldeniaManager.self.doubleGift[i].one == 1)
                    {
                        UiMgr.Self.doubleGift.ShowFreeBag1();
                    }
                    else if (AldeniaManager.self.doubleGift[i].one == 2)
                    {
                        UiMgr.Self.doubleGift.ShowSmall();
                    }
                    break;
                }
            }

        }
    }
}
