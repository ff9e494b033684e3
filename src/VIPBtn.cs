/*
 * A button that opens the VIP panel when clicked, hides itself once saveIsVip3 is set unless the
 * mall is open or beShow is true, and shows buyTextTF only while that flag is set.
 */
using UnityEngine;

public class VIPBtn : MonoBehaviour
{
    public Transform buyTextTF;
    public bool beShow;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, new OnTouchEventHandle(OpenVIPPanel));
    }

	void Update ()
    {
        if (Data.self.saveIsVip3 && !UiMgr.Self.mallCenter.gameObject.activeSelf && !beShow)
        {
            gameObject.SetActive(false);
        }
        if (buyTextTF)
        {
            if (Data.self.saveIsVip3)
            {
                buyTextTF.gameObject.SetActive(true);
            }
            else
            {
                buyTextTF.gameObject.SetActive(false);
            }
        }
	}

    void OpenVIPPanel(GameObject _listener, System.Object _args, params object[] _params)
    {
        UiMgr.Self.vipPanel.openPanel(false);
    }
}
