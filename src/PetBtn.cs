using UnityEngine;
public class PetBtn : MonoBehaviour
{
	public GameObject ParentObj;
	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenPetPanel);
	}

	/// <summary>
	/// Hides itself once the game, win or chapter panel shows, and nothing here shows it again.
	/// </summary>
	void Update()
	{
		if (UiMgr.Self.gamePanel.gameObject.activeSelf || UiMgr.Self.GameWinPanelTF.gameObject.activeSelf
			|| UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}

	}

	void OpenPetPanel(GameObject _listener, object _args, params object[] _params)
	{
		PageLog date = new PageLog();

		date.type = 2;
		// OriPage stays unset when neither selection panel is active.
		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
		{
			date.OriPage = "选人界面";
		}
		else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
		{
			date.OriPage = "武器选择界面";
		}
		date.GoalPage = "宠物选择";
		date.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(date);

		UiMgr.Self.petSelectPanel.OpenPetSelectPanel(ParentObj);

	}

}
