/*
 * Mall button that opens its bundle panel with isPopOther false on every click. Once the saved
 * bundle flag is set, it shows its bought marker inside the mall and deactivates itself elsewhere.
 */
using UnityEngine;

public class XCBtn : MonoBehaviour {

	public GameObject Buied;

	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenXCPanel);
	}

	void Update()
	{
		// Checked every frame, so the button follows the flag without any event.
		if (Data.self.saveXiangchengBag) {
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


	void OpenXCPanel(GameObject _listener, object _args, params object[] _params)
    {
		UiMgr.Self.xcPanel.OpenPanel (false);
    }

   
}
