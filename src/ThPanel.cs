/*
 * Discount bundle panel. Opening it logs the page visit and notes whether it was a pop-up. Buying
 * requests SdkId from Payment, and the callback sets the bought flag, adds diamonds and coins,
 * saves, closes the panel and refreshes the role-selection bag display. While enabled it keeps a
 * close action on top of PanelAction and pops it again on disable.
 */
using UnityEngine;
public class ThPanel : MonoBehaviour
{
	[SerializeField]
	int SdkId = 0;
	public GameObject close;
	public GameObject buy;

	bool isPopOther;

	void Awake()
	{
		EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
		EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
	}

	void OnEnable()
	{
		UiMgr.Self.PanelAction.Add(delegate
		{
			Back(gameObject, null);
		});

		// A direct open through openPanel(false) plays the bag voice; pop-ups stay silent.
		if (!isPopOther)
		{
			Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
		}
	}

	private void OnDisable()
	{
		if (UiMgr.Self.PanelAction.Count >= 1)
		{
			UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
		}
	}

	void BuyBag(GameObject _listener, object _args, params object[] _params)
	{
		PageLog pageLog = new PageLog();

		pageLog.type = 2;
		pageLog.OriPage = "特惠礼包界面";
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
		// The flag is saved together with the rewards, and ThLibBtn hides itself once it sees the
		// flag.
		Data.self.saveBuyThLib = true;

		// Currency is added to the current totals rather than set; for example 100 coins become
		// 2988.
		Data.self.saveDiamond += 20; //钻石奖励
		Data.self.saveCoin += 2888; //金币奖励	

		Data.self.SetSaveData();

		// Deactivating runs OnDisable, which pops this panel's PanelAction entry before the bag
		// display refresh.
		gameObject.SetActive(false);

		if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        }
     }

  void Back(GameObject _listener, object _args, params object[] _params)
	{
		gameObject.SetActive(false);

		// Returns to the gift flow only when the panel was opened as a pop-up by the parameterless
		// openPanel.
		if (isPopOther)
		{
			UiMgr.Self.ShowGift(false);
		}
	}

	public void openPanel()
	{
		openPanel(true);
	}

	public void openPanel(bool isPopOther)
	{
		this.isPopOther = isPopOther;

		PageLog pageLog = new PageLog();
		pageLog.type = 2;
		pageLog.OriPage = UiMgr.Self.GetCurPage();
		pageLog.GoalPage = "特惠礼包";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		gameObject.SetActive(true);
	}
}
