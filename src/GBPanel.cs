/*
 * Purchase panel for the Mars bundle. Buying sends SdkId to Payment, and only the success callback
 * grants the role and its weapon 1, saves, closes the panel and refreshes whichever chapter or
 * role panel is open. Close and the back key both just hide it. The PanelAction entry pushed on
 * enable is popped on disable.
 */
using UnityEngine;

/// <summary>
/// 果宝战神合成界面：3 号人物（果宝战神）的礼包，界面里还有碎片图鉴。
/// 购买后得到果宝战神及其 1 号武器。
/// </summary>
public class GBPanel : MonoBehaviour
{
    /// <summary>
    /// Product id passed to Payment and recorded in the charge log; set in the inspector.
    /// </summary>
    [SerializeField] private int SdkId;
    public GameObject close, buy;

    void Awake()
    {
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
    }

    void OnEnable()
    {
        // Back key while open simply closes this panel.
        UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
        Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
    }

    void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }

    void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = "果宝战神合成界面";
        log.GoalPage = "购买按钮";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }

    void Buy()
    {
        // Rewards and the charge log happen only inside the callback, so nothing is granted unless
        // Payment reports success.
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(log);
        });
    }

    void DataProcess()
    {
        // A level of 0 or below means not owned; an already owned role keeps its level instead of
        // being reset to 1.
        if (Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
            Data.self._savePlayers[(int)MechaID.Mars].level = 1;
        Data.self._savePlayers[(int)MechaID.Mars].saveWeapons[1].isHave = true;
        Data.self.SetSaveData();
        // Hiding first pops this panel's PanelAction entry before other panels refresh.
        gameObject.SetActive(false);

        // Only panels currently open are refreshed, so the new role shows without reopening them.
        if (UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
            UiMgr.Self.CapterPanelTF.gbzsBtn.showGB();
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
            UiMgr.Self.roleSelectPanel.showAniHT();
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
    }
}
