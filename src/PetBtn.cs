/*
 * Button that opens the pet selection panel after logging the page it came from, and hides itself
 * whenever the game, win or chapter panel is shown.
 */
using UnityEngine;
public class PetBtn : MonoBehaviour
{
	public GameObject ParentObj;
	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenPetPanel);
	}

	void Update()
	{
		// Checked every frame; once hidden the button stays off, because Update no longer runs on
		// an inactive object.
		if (UiMgr.Self.gamePanel.gameObject.activeSelf || UiMgr.Self.GameWinPanelTF.gameObject.activeSelf
			|| UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}

	}

	void OpenPetPanel(GameObject _listener, object _args, params object[] _params)
	{
		PageLog pageLog = new PageLog();

		pageLog.type = 2;
		// OriPage is set only for the role or weapon selection screens; on any other screen it
		// keeps the value PageLog was constructed with.
		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
		{
			pageLog.OriPage = "选人界面";
		}
		else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
		{
			pageLog.OriPage = "武器选择界面";
		}
		pageLog.GoalPage = "宠物选择";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		UiMgr.Self.petSelectPanel.OpenPetSelectPanel(ParentObj);

	}

}
