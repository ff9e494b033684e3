/*
 * Purchase panel for a bundle tied to player 2 and pet 2, following the same open, pause, stack
 * and payment flow as the other bundle panels. On success DataProcess unlocks player 2 with wing
 * and two weapons, adds coins and diamonds, unlocks pet 2, sets the bundle flag and extra entries,
 * saves, and refreshes the UI. Back closes the panel and, when it was opened as a pop-up, restores
 * the best role view.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class XGPanel : MonoBehaviour {

    [SerializeField] private int SdkId;

    public GameObject close, buy;

	/// <summary>
	/// OpenPanel overwrites this before activation; OnEnable plays the bag voice only when it is
	/// false.
	/// </summary>
	private bool isPopOther = false;
	/// <summary>
	/// Pet index current before the purchase; a negative value makes DataProcess spawn the new pet
	/// during gameplay.
	/// </summary>
	private int OldCurPetI;

    void Awake()
    {
		EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
    }

    void OnEnable()
    {
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            TimeScale.SetPause(true);
        }
		UiMgr.Self.PanelAction.Add (()=>{  Back(gameObject, null); });

		if (!isPopOther) {
			Data.self.SetPlaySpeakAC (UiMgr.Self.BagAudioClip);
		}
    }
    void OnDisable()
    {
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            TimeScale.SetPause(false);
        }
		// The count check keeps RemoveAt from throwing on an empty list; whichever entry is last
		// is removed.
		if (UiMgr.Self.PanelAction.Count >= 1) {
			UiMgr.Self.PanelAction.RemoveAt (UiMgr.Self.PanelAction.Count - 1);
		}

    }
    void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = "小果土豪礼包界面";
		_log.GoalPage = "购买按钮";
		_log.remark = UiMgr.Self.uId;
		Logment.self.setPageGoto (_log);
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }
    void Buy()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            // The grant and the charge log run only inside this success callback.
            DataProcess();
            ChargeLog _log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(_log);
        });
    }
    void DataProcess()
    {
        // A level of 0 or below is raised to 1; a higher level is kept.
        if (Data.self._savePlayers[2].level <= 0)
        {
            Data.self._savePlayers[2].level = 1;
        }
        // Purchase sound and role preview happen only on the role screen outside gameplay.
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && !UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            UiMgr.Self.PlayBuyAudio(2);
            UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(2, false);
        }
        Data.self._savePlayers[2].isHaveWing = true;
        Data.self._savePlayers[2].saveWeapons[1].isHave = true;
        Data.self._savePlayers[2].saveWeapons[2].isHave = true;
        // Coins and diamonds are added on every run of the callback, unlike the flags, which give
        // the same result when set twice.
        Data.self.saveCoin += 15000;
        Data.self.saveDiamond += 50;

        if (Data.self.savePetLevels[2] < 1)
        {
            Data.self.savePetLevels[2] = 1;
        }
		// Captured before savePetI changes so the check below sees the pet that was current before
		// the purchase.
		OldCurPetI = Data.self.curPetI;
        Data.self.savePetI = 2;
        Data.self.saveXiaoguoBag = true;
		Data.self.addSP (Data.Temp_SP.XG);
		Data.self.addSP (Data.Temp_SP.PT);
        Data.self.SetSaveData();

		// Spawns pet 2 at once only during gameplay with no current pet; otherwise curPetI is left
		// unchanged.
		if (UiMgr.Self.gamePanel.gameObject.activeSelf && OldCurPetI < 0) {
			Data.self.curPetI = Data.self.savePetI;
			GameObject _tempPet = (GameObject)Instantiate (Data.self.pets [Data.self.curPetI].gameObject);
			_tempPet.GetComponent<Pet> ().SetShowBody (true);
		}
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        }
        else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.weaponSelectPanel.bagsCtl.SetBagShow();
        }
        // Deactivating runs OnDisable, which lifts the pause and pops the close callback.
        gameObject.SetActive(false);
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        // Deactivating first runs OnDisable before the pop-up follow-ups below.
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
			if (isPopOther) {
				Data.self.SetPlaySpeakAC (UiMgr.Self.SelectAudioClip);
				UiMgr.Self.roleSelectPanel.movePlayer.ShowRole (GetBestPlayer ());
			}
        }
		if (isPopOther) {
			UiMgr.Self.ShowGift (false);
		}
    }

    /// <summary>
    /// Scans from index 2 down and returns the highest player with level at least 1, e.g. levels
    /// {1,1,0} give 1; all below 1 give 0.
    /// </summary>
    int GetBestPlayer()
    {
        for (int i = 2; i >= 0; i--)
        {
            if (Data.self._savePlayers[i].level >= 1)
                return i;
        }
        return 0;
    }

    public void OpenPanel()
    {
		OpenPanel (true);
    }
    

	/// <summary>
	/// XGBtn passes false; the parameterless overload passes true.
	/// </summary>
	public void OpenPanel(bool isPopOther)
	{
		this.isPopOther = isPopOther;
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = UiMgr.Self.GetCurPage();
		_log.GoalPage = "小果土豪礼包";
		_log.remark = UiMgr.Self.uId;
		Logment.self.setPageGoto (_log);
        gameObject.SetActive(true);

    }

}
