/*
 * Pet gift pack panel. Opening it logs a page visit and records whether it was opened as a pop-up.
 * Buying asks Payment for SdkId, and only inside the purchase callback does it unlock pets, save,
 * log the charge and hide the panel. While enabled it pushes a close action onto
 * UiMgr.Self.PanelAction and pops the last entry on disable, so enabling and disabling must stay
 * paired. A purchase made during a level with no current pet selects and spawns the bought pet at
 * once.
 */
using UnityEngine;
public class PetBagPanel : MonoBehaviour
{

	[SerializeField]
	int SdkId = 0;
	public GameObject close;
	public GameObject buy;

	bool isPopOther;

	/// <summary>
	/// Pet index held from before the purchase; a negative value means no pet was active, which is
	/// what lets a mid-game purchase equip the bought pet.
	/// </summary>
	int OldCurPetI;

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

		// OpenPanel sets isPopOther before SetActive(true), so the flag already reflects this
		// opening; only a direct open plays the bag voice clip.
		if (!isPopOther)
		{
			Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
		}
	}

	private void OnDisable()
	{
		// Pops the newest entry, which is the one OnEnable added as long as panels close in
		// reverse order of opening; the Count check avoids RemoveAt(-1) on an empty list.
		if (UiMgr.Self.PanelAction.Count >= 1)
		{
			UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
		}
	}

	void BuyBag(GameObject _listener, object _args, params object[] _params)
	{
		PageLog pageLog = new PageLog();

		pageLog.type = 2;
		pageLog.OriPage = "宠物礼包界面";
		pageLog.GoalPage = "购买按钮";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		Buy();

		Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
	}

	void Buy()
	{
		// Rewards are granted inside the callback that Payment invokes, not here, so a purchase
		// that never calls back changes no saved data; the click sound in BuyBag plays right away
		// either way.
		Payment.self.SetBuy(SdkId, () =>
		{
			DataProcess();

			ChargeLog date = new ChargeLog(SdkId, 0);
			Logment.self.setCharge(date);
		});
	}

	void DataProcess()
	{
		for (int i = 0; i < Data.self.savePetLevels.Length; i++)
		{
			// Each locked pet goes up by one; for example a level of 0 becomes 1, while owned pets
			// keep their level.
			if ((int)Data.self.savePetLevels[i] <= 0)
			{
				Data.self.savePetLevels[i] += 1;
			}
		}

		UiMgr.Self.setFightingPower();

		{
			// The bag flag is set before SetSaveData so it is persisted with the new levels;
			// SG_PET_Bags.showBtn reads it below to decide which button to show.
			Data.self.savePetBag = true;
			// 保存当前宠物
			OldCurPetI = Data.self.curPetI;
			Data.self.savePetI = 4;

			Data.self.SetSaveData();

			// 游戏过程购买宠物
			if (UiMgr.Self.gamePanel.gameObject.activeSelf && OldCurPetI < 0)
			{
				// Reached only when the game panel is showing and no pet was equipped (for example
				// OldCurPetI of -1); the pet at savePetI then becomes current and is spawned.
				Data.self.curPetI = Data.self.savePetI;

				GameObject pet = Instantiate(Data.self.pets[Data.self.curPetI].gameObject) as GameObject;
				pet.GetComponent<Pet>().SetShowBody(true);

				// A revive passive adds baseNum + addNumWithLevel × the pet's level to the revive
				// count, truncated to int; for example baseNum 1 and addNumWithLevel 0.5 at level
				// 2 gives 1 + 1 = 2.
				if (Data.self.curPetI >= 0 && Data.self.pets[Data.self.curPetI].passiveSkill.type == Pet.PassiveSkill.Type.Revive)
				{
					// 宠物复活
					Data.self.curVipReviveNum += (int)(Data.self.pets[Data.self.curPetI].passiveSkill.baseNum + Data.self.pets[Data.self.curPetI].passiveSkill.addNumWithLevel * Data.self.savePetLevels[Data.self.curPetI]);
				}
			}

			// Refreshes whichever result screen is open so its bundle buttons match the new saved
			// flags.
			if (UiMgr.Self.deadTop.gameObject.activeSelf)
			{
				UiMgr.Self.deadTop.deadPanel.sg_petbagTF.showBtn();
			}

			if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
			{
				UiMgr.Self.GameWinPanelTF.sg_petbagsTF.showBtn();
			}
			gameObject.SetActive(false);

			Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
		}
	}

	/// <summary>
	/// Returns to the gift flow through ShowGift(false) only when the panel was opened as a pop-up
	/// by the parameterless OpenPanel.
	/// </summary>
	void Back(GameObject _listener, object _args, params object[] _params)
	{
		gameObject.SetActive(false);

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
		pageLog.GoalPage = "宠物礼包";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		gameObject.SetActive(true);
	}
}
