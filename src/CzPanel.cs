/*
 * A one-time pack screen. The buy button logs the click and starts payment for SdkId. Only the
 * payment callback grants coinNum and diamondNum, marks the pack bought and saves, then closes the
 * screen and refreshes the bag icons on role select if that screen is open. While enabled, it
 * pushes a back closure onto UiMgr.PanelAction and pops one on disable.
 */
using UnityEngine;

/// <summary>
/// 超值礼包：购买一次得到 coinNum 金币和 diamondNum 钻石，记为已购买（saveBuyCzLib）。
/// </summary>
public class CzPanel : MonoBehaviour
{
    [SerializeField] int SdkId = 0;
    public int coinNum;
    public int diamondNum;
    public GameObject close;
    public GameObject buy;

    void Awake()
    {
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
    }

    void OnEnable()
    {
        // Registers Back, so UiMgr can close this screen like the close button.
        UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
    }

    void OnDisable()
    {
        // Pops only the last entry, paired with the push in OnEnable; the Count check keeps an
        // empty list from throwing.
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }

    void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = "超值礼包界面";
        log.GoalPage = "购买按钮";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }

    void Buy()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(log);
        });
    }

    void DataProcess()
    {
        // The bought flag and both currencies are stored in one SetSaveData call.
        Data.self.saveBuyCzLib = true;
        Data.self.saveCoin += coinNum;
        Data.self.saveDiamond += diamondNum;
        Data.self.SetSaveData();
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        }
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        // Closing by button also passes false to UiMgr.ShowGift.
        UiMgr.Self.ShowGift(false);
    }

    /// <summary>礼包弹出（GiftController）或点角色界面的超值礼包图标打开，关闭后接着弹下一个</summary>
    public void openPanel()
    {
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = UiMgr.Self.GetCurPage();
        log.GoalPage = "超值礼包";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);
        gameObject.SetActive(true);
    }
}
