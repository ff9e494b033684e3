/*
 * Purchase panel for a bundle tied to player 1 and pet 1. OpenPanel logs the visit and activates
 * it. OnEnable pauses during gameplay, pushes a close callback onto PanelAction and plays a bag
 * voice unless opened as a pop-up; OnDisable undoes the pause and the push. On success DataProcess
 * unlocks player 1, adds coins and pet 1, sets flags, saves and refreshes the UI.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class XCPanel : MonoBehaviour {

    [SerializeField] private int SdkId;

    public GameObject close, buy;

	/// <summary>
	/// OpenPanel overwrites this before activation, and OnEnable reads it to decide whether to play
	/// the bag voice.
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
		if (UiMgr.Self.PanelAction.Count >= 1) {
			UiMgr.Self.PanelAction.RemoveAt (UiMgr.Self.PanelAction.Count - 1);
		}
    }
    void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = "香橙王者礼包界面";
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
            DataProcess();
            ChargeLog _log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(_log);
        });
    }
    void DataProcess()
    {
        // A level of 0 or below is raised to 1; a higher level is kept.
        if (Data.self._savePlayers[1].level <= 0)
        {
            Data.self._savePlayers[1].level = 1;
        }
        // Purchase sound and role preview happen only on the role screen outside gameplay.
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && !UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            UiMgr.Self.PlayBuyAudio(1);
            UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(1, false);
        }
        Data.self._savePlayers[1].isHaveWing = true;
        Data.self._savePlayers[1].saveWeapons[1].isHave = true;
        // Coins are added on every run of the success callback, while the flags and unlocks give
        // the same result when set twice.
        Data.self.saveCoin += 10000;
        if (Data.self.savePetLevels[1] < 1)
        {
            Data.self.savePetLevels[1] = 1;
        }
		// Captured before savePetI changes; curPetI itself is written only in the spawn branch
		// below.
		OldCurPetI = Data.self.curPetI;
        Data.self.savePetI = 1;
        Data.self.saveXiangchengBag = true;
		Data.self.addSP (Data.Temp_SP.XC);
		Data.self.addSP (Data.Temp_SP.CM);
        Data.self.SetSaveData();

		// The pet is spawned and made current only during gameplay with no current pet; otherwise
		// curPetI keeps its old value.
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
        gameObject.SetActive(false);
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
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
    /// {1,0,1} give 2; if all are below 1 it returns 0.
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


	public void OpenPanel(bool isPopOther)
	{
		this.isPopOther = isPopOther;
		PageLog _log = new PageLog ();
		_log.type = 2;
		_log.OriPage = UiMgr.Self.GetCurPage();
		_log.GoalPage = "香橙王者礼包";
		_log.remark = UiMgr.Self.uId;
		Logment.self.setPageGoto (_log);
        gameObject.SetActive(true);

    }

}
