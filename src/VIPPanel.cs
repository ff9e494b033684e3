/*
 * A purchase panel for the VIP pack. openPanel logs the visit and shows the panel; OnEnable pauses
 * the game if the game panel is up, pushes a back action onto PanelAction and switches the view by
 * saveIsVip3, and OnDisable undoes both. A payment callback runs DataProcess, which saves the
 * flag, refreshes the open bag view and closes the panel; OnDisable then uses IsVIP either to
 * revive after a first death or to give the role-select award. isPopOther, set by openPanel,
 * decides whether the voice clip plays on open and whether closing triggers the follow-up reward
 * and gifts.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WinPanel;

public class VIPPanel : MonoBehaviour
{
    [SerializeField]
    int SdkId;
    bool IsVIP;
    public AudioClip VIPAudioClip;

    public Transform buyBtn;
    public Transform price;
    public Transform unVipTF;
    public Transform VipTF;
    public Transform vipword;

    public GameObject close;
    public GameObject buy;

    void Awake()
    {
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, new OnTouchEventHandle(Back));
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, new OnTouchEventHandle(BuyBag));
    }

    bool isPopOther;
    void OnEnable()
    {
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            TimeScale.SetPause(true);
        }

        if (!Data.self.saveIsVip3 && !isPopOther)
        {
            Data.self.SetPlaySpeakAC(VIPAudioClip);
        }
        // Paired with the RemoveAt in OnDisable; the delegate calls Back, which disables the panel
        // and so triggers that removal.
        UiMgr.Self.PanelAction.Add(delegate() { Back(gameObject, null); });

        if (!Data.self.saveIsVip3)
        {
            unVipTF.gameObject.SetActive(true);
            VipTF.gameObject.SetActive(false);

            buyBtn.gameObject.SetActive(true);
            vipword.gameObject.SetActive(true);
        }
        else
        {
            unVipTF.gameObject.SetActive(false);
            VipTF.gameObject.SetActive(true);

            buyBtn.gameObject.SetActive(false);
            price.gameObject.SetActive(false);
            vipword.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (IsVIP)
        {
            if (UiMgr.Self.deadTop.gameObject.activeSelf)
            {
                if (Data.self.saveIsFirstDead)
                {
                    IsVIP = false;
                    UiMgr.Self.roleSelectPanel.gameObject.SetActive(false);
                    UiMgr.Self.deadTop.gameObject.SetActive(false);
                    Player.self.SetRevive();
                }
            }

            if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
            {
                IsVIP = false;
                UiMgr.Self.roleSelectPanel.ShowVipAward();
            }
        }
        // Removes the newest entry, which is the one OnEnable pushed unless another panel has
        // pushed since.
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            TimeScale.SetPause(false);
        }
    }

    void BuyBag(GameObject _listener, System.Object _args, params object[] _params)
    {
        PageLog page = new PageLog();
        page.type = 2;
        page.OriPage = "至尊VIP特权礼包界面";
        page.GoalPage = "购买按钮";
        page.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(page);

        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }

    void Buy()
    {
        // DataProcess and the charge log run in the callback handed to Payment.self.SetBuy, not
        // right after this call.
        Payment.self.SetBuy(SdkId, delegate() { DataProcess(); ChargeLog charge = new ChargeLog(SdkId, 0); Logment.self.setCharge(charge); });
    }

    void DataProcess()
    {
        Data.self.saveIsVip3 = true;
        Data.self.saveGotVipAwardDay = DateTime.Now.DayOfYear - 1;
        Data.self.SetSaveData();
        IsVIP = true;
        TopComponent.self.updateStrengthTotal();

        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        }
        else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.weaponSelectPanel.bagsCtl.SetBagShow();
        }
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            Data.self.curVipReviveNum++;
        }

        gameObject.SetActive(false);
    }

    void Back(GameObject _listener, System.Object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        // Deactivation comes first, so OnDisable's removal and unpause have already run before the
        // reward and gift follow-ups.
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && isPopOther)
        {

            Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
            UiMgr.Self.roleSelectPanel.showLoadReward();
        }
        if (isPopOther)
        {
            UiMgr.Self.ShowGift(false);
        }
    }

    /// <summary>
    /// Parameterless overload; opens with isPopOther set to true.
    /// </summary>
    public void openPanel()
    {
        openPanel(true);
    }

    public void openPanel(bool isPopOther)
    {
        this.isPopOther = isPopOther;
        PageLog page = new PageLog();
        page.type = 2;
        page.OriPage = UiMgr.Self.GetCurPage();
        page.GoalPage = "至尊VIP";
        page.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(page);

        gameObject.SetActive(true);
    }
}
