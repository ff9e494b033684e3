/*
 * Purchase panel for a bundle that grants five weapon slots across three players. OpenPanel logs a
 * page visit and activates it. OnEnable pauses time during gameplay and pushes a close callback
 * onto UiMgr's PanelAction list, which OnDisable pops. The buy button logs and asks Payment to buy
 * SdkId. On success DataProcess grants and saves the weapons, refreshes any open bag view and
 * closes the panel.
 */
using UnityEngine;

public class WGPanel : MonoBehaviour {

    /// <summary>
    /// Product id passed to Payment.SetBuy and to the charge log; set in the Inspector.
    /// </summary>
    [SerializeField] private int SdkId;

    public GameObject close, buy;
	/// <summary>
	/// Set by OpenPanel; Back reads it to decide whether to play the select voice and call
	/// ShowGift(false).
	/// </summary>
	private bool isPopOther = true;
    // Use this for initialization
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
		// OnDisable removes the last entry whatever it is, so this entry is the one removed only
		// if no panel opened later is still open.
		UiMgr.Self.PanelAction.Add (()=> {
			Back(gameObject, null);
		});
    }
    void OnDisable()
    {
		// The count check keeps RemoveAt from throwing when the list is already empty.
		if (UiMgr.Self.PanelAction.Count >= 1) {
			UiMgr.Self.PanelAction.RemoveAt (UiMgr.Self.PanelAction.Count - 1);
		}
        // Unpausing mirrors OnEnable only if gamePanel's active state is the same at open and
        // close.
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            TimeScale.SetPause(false);
        }
    }
    void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = "神器套装礼包界面";
		_log.GoalPage = "购买按钮";
		_log.remark = UiMgr.Self.uId;
		Logment.self.setPageGoto (_log);
        // The grant runs only through the callback passed to SetBuy, not directly from the click.
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }
    void Buy()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog _log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(_log);
        });
    }
    void DataProcess()
    {
		// Each of the five slots is marked owned and its temp-use cleared. A level below 3 is
		// raised to 3 with stage reset to 1, e.g. level 1 becomes 3 stage 1, while level 5 is left
		// as is.
		Data.self._savePlayers [0].saveWeapons [2].isHave = true;
		if (Data.self._savePlayers [0].saveWeapons [2].isTempUse) {
			Data.self._savePlayers [0].saveWeapons [2].isTempUse = false;
		}
		if (Data.self._savePlayers [0].saveWeapons [2].weaponLevel < 3) {
			Data.self._savePlayers [0].saveWeapons [2].weaponLevel = 3;
			Data.self._savePlayers [0].saveWeapons [2].weaponStageI = 1;
		}

		Data.self._savePlayers [1].saveWeapons [1].isHave = true;
		if (Data.self._savePlayers [1].saveWeapons [1].isTempUse) {
			Data.self._savePlayers [1].saveWeapons [1].isTempUse = false;
		}
		if (Data.self._savePlayers [1].saveWeapons [1].weaponLevel < 3) {
			Data.self._savePlayers [1].saveWeapons [1].weaponLevel = 3;
			Data.self._savePlayers [1].saveWeapons [1].weaponStageI = 1;
		}
		Data.self._savePlayers[1].saveWeapons[2].isHave = true;
		if (Data.self._savePlayers [1].saveWeapons [2].isTempUse) {
			Data.self._savePlayers [1].saveWeapons [2].isTempUse = false;
		}
		if (Data.self._savePlayers [1].saveWeapons [2].weaponLevel < 3) {
			Data.self._savePlayers [1].saveWeapons [2].weaponLevel = 3;
			Data.self._savePlayers [1].saveWeapons [2].weaponStageI = 1;
		}
		Data.self._savePlayers [2].saveWeapons [1].isHave = true;
		if (Data.self._savePlayers [2].saveWeapons [1].isTempUse) {
			Data.self._savePlayers [2].saveWeapons [1].isTempUse = false;
		}
		if (Data.self._savePlayers [2].saveWeapons [1].weaponLevel < 3) {
			Data.self._savePlayers [2].saveWeapons [1].weaponLevel = 3;
			Data.self._savePlayers [2].saveWeapons [1].weaponStageI = 1;
		}
		Data.self._savePlayers[2].saveWeapons[2].isHave = true;
		if (Data.self._savePlayers [2].saveWeapons [2].isTempUse) {
			Data.self._savePlayers [2].saveWeapons [2].isTempUse = false;
		}
		if (Data.self._savePlayers [2].saveWeapons [2].weaponLevel < 3) {
			Data.self._savePlayers [2].saveWeapons [2].weaponLevel = 3;
			Data.self._savePlayers [2].saveWeapons [2].weaponStageI = 1;
		}
       
        // WGBtn reads this saved flag to stop opening the panel and to show its bought marker.
        Data.self.saveWeaponBag = true;

        // Saves the grants, then refreshes the strength total and the open bag view;
        // roleSelectPanel is refreshed in preference to weaponSelectPanel.
        Data.self.SetSaveData();
        TopComponent.self.updateStrengthTotal();
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        }
        else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.weaponSelectPanel.bagsCtl.SetBagShow();
        }
        // Deactivating runs OnDisable, which pops the close callback and lifts the gameplay pause.
        gameObject.SetActive(false);
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        // Deactivating first runs OnDisable before the voice and gift calls below.
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
			if(isPopOther)
            	Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
        }
		if (isPopOther) {
			UiMgr.Self.ShowGift (false);
		}
    }


   
    /// <summary>
    /// Parameterless entry sets isPopOther to true, so closing later plays the voice and calls
    /// ShowGift(false).
    /// </summary>
    public void OpenPanel()
    {
		OpenPanel (true);
    }
		

	/// <summary>
	/// WGBtn passes false, so closing a panel opened from the mall skips the voice and ShowGift.
	/// </summary>
	public void OpenPanel(bool isPopOther)
	{
		this.isPopOther = isPopOther;
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = UiMgr.Self.GetCurPage();
		_log.GoalPage = "神器套装";
		_log.remark = UiMgr.Self.uId;
		Logment.self.setPageGoto (_log);
        gameObject.SetActive(true);
    }

}
