/*
 * Character bundle panel. Opening it logs the visit, pauses the game if a level is running and
 * pushes a close action onto PanelAction. Buying requests SdkId from Payment, and the callback
 * unlocks players 1 to 3, grants a weapon and four shard types, saves, and refreshes whichever
 * selection or result screen is open. Disabling pops the close action and unpauses, so pause and
 * unpause pair up only if the game panel's state does not change in between.
 */
using UnityEngine;
public class SGPanel : MonoBehaviour
{
	[SerializeField]
	int SdkId = 0;
	public GameObject close;
	public GameObject buy;

	bool isPopOther;
	[System.NonSerialized]
	public bool beShowSg = false;

	void Awake()
	{
		EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
		EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
	}


	void OnEnable()
	{
		// Pauses only during play; OnDisable resumes play under the same check.
		if (UiMgr.Self.gamePanel.gameObject.activeSelf)
		{
			TimeScale.SetPause(true);
		}

		UiMgr.Self.PanelAction.Add(delegate
		{
			Back(gameObject, null);
		});
	}

	private void OnDisable()
	{

		if (UiMgr.Self.PanelAction.Count >= 1)
		{
			UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
		}

		if (UiMgr.Self.gamePanel.gameObject.activeSelf)
		{
			TimeScale.SetPause(false);
		}
	}

	void BuyBag(GameObject _listener, object _args, params object[] _params)
	{
		PageLog pageLog = new PageLog();
		pageLog.type = 2;
		pageLog.OriPage = "人物大礼包界面";
		pageLog.GoalPage = "购买按钮";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		Buy();

		Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
	}
	void Buy()
	{
		Payment.self.SetBuy(SdkId, () =>
		{
			DataProcess();
			ChargeLog date = new ChargeLog(SdkId, 0);
			Logment.self.setCharge(date);
		});
	}

	void DataProcess()
	{
		// Each of players 1 to 3 is raised to level 1 only if it is locked; player 0 and players
		// already owned keep their level.
		if ((int)Data.self._savePlayers[1].level <= 0)
		{
			Data.self._savePlayers[1].level = 1;
		}
		if ((int)Data.self._savePlayers[2].level <= 0)
		{
			Data.self._savePlayers[2].level = 1;
		}
		if ((int)Data.self._savePlayers[3].level <= 0)
		{
			Data.self._savePlayers[3].level = 1;
		}

		// On role selection outside a level, plays the purchase voice and redraws the current role
		// so it appears bought at once.
		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && !UiMgr.Self.gamePanel.gameObject.activeSelf)
		{
			UiMgr.Self.PlayBuyAudio(Data.self.curPlayerI);

			// 新购的人物立即显示
			UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(Data.self.curPlayerI, false);

		}

		// Weapon 1 of player 3 is marked owned as part of the bundle.
		Data.self._savePlayers[3].saveWeapons[1].isHave = true;

		// The flag is set before SetSaveData so it persists; SGBtn and SG_PET_Bags read it to hide
		// their buttons.
		Data.self.saveSuperbigBag = true;

		// Four shard types are added once each, before the save so they are persisted.
		Data.self.addSP(Data.Temp_SP.XC);
		Data.self.addSP(Data.Temp_SP.CM);
		Data.self.addSP(Data.Temp_SP.XG);
		Data.self.addSP(Data.Temp_SP.PT);

		Data.self.SetSaveData();

		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
		{
			UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
		}
		else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
		{
			UiMgr.Self.weaponSelectPanel.bagsCtl.SetBagShow();
		}

		if (UiMgr.Self.deadTop.gameObject.activeSelf)
		{
			UiMgr.Self.deadTop.deadPanel.sg_petbagTF.showBtn();
		}

		if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
		{
			UiMgr.Self.GameWinPanelTF.sg_petbagsTF.showBtn();
		}

		gameObject.SetActive(false);
	}

	void Back(GameObject _listener, object _args, params object[] _params)
	{
		gameObject.SetActive(false);

		// The select voice plays only when closing a pop-up on the role selection screen.
		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && isPopOther)
		{
			Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
		}

		if (isPopOther)
		{
			UiMgr.Self.ShowGift(false);
		}
	}

	public void OpenPanel()
	{
		OpenPanel(true);
	}

	public void OpenPanel(bool isPopOther)
	{
		this.isPopOther = isPopOther;

		PageLog pageLog = new PageLog();

		pageLog.type = 2;
		pageLog.OriPage = UiMgr.Self.GetCurPage();
		pageLog.GoalPage = "人物大礼包";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		gameObject.SetActive(true);
	}
}
