/*
 * Mall button for a bundle panel, opened with isPopOther false and only while the saved flag is
 * unset. Once set, Update shows the bought marker inside the mall and hides the button elsewhere.
 */
using UnityEngine;

public class XGBtn : MonoBehaviour {

	public GameObject Buied;

	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenXGPanel);
	}

	// Update is called once per frame
	void Update () {
		if (Data.self.saveXiaoguoBag) {
			if (UiMgr.Self.mallCenter.gameObject.activeSelf) {
				if (Buied && !Buied.activeSelf) {
					Buied.SetActive (true);
				}
			} else {
				gameObject.SetActive (false);
			}
		} else {
			if (Buied && Buied.activeSelf) {
				Buied.SetActive (false);
			}
		}
	}

    void OpenXGPanel(GameObject _listener, object _args, params object[] _params)
    {
		// With the flag set, clicks do nothing, even if Update has not hidden the button yet.
		if(!Data.self.saveXiaoguoBag)
			UiMgr.Self.xgPanel.OpenPanel (false);
    }

   
}
