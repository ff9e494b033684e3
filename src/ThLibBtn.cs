/*
 * Button that opens the discount bundle panel as a direct open while saveBuyThLib is unset, and
 * hides itself for good once the flag is set.
 */
using UnityEngine;

public class ThLibBtn : MonoBehaviour
{
	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, showThLibPanel);
	}

	void Update()
	{
		if (Data.self.saveBuyThLib)
		{
			gameObject.SetActive(false);
		}
	}

	void showThLibPanel(GameObject _listener, object _args, params object[] _params)
	{
		if (!Data.self.saveBuyThLib)
		{
			UiMgr.Self.thPanel.openPanel(false);
		}
	}
}
