/*
 * Purchase popup for a bundle. The buy button starts payment for SdkId, and only on the success
 * callback grants items, saves, closes and refreshes the visible bag display. openPanel logs the
 * page visit, shows either the stringents or the looses objects, and activates the panel. While
 * enabled, the panel pushes a back handler onto UiMgr.Self.PanelAction and pops the last entry on
 * disable.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>毛铲商店</summary>
public class MaoPanel : MonoBehaviour
{
    [SerializeField]private int SdkId;
    public AudioClip MaoAudioClip;
    public GameObject buy, close;
    public GameObject[] stringents;
    public GameObject[] looses;
    /// <summary>
    /// True when opened through the no-argument openPanel used by the gift flow; it silences the
    /// voice clip on enable and makes closing resume the gift scan.
    /// </summary>
    private bool isPopOther;
    /// <summary>
    /// Openings from the gift flow always use the loose variant; otherwise
    /// UiMgr.Self.isStringentPrice decides.
    /// </summary>
    private bool isStringent;
    private void Awake()
    {
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyBag);
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
    }

    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() =>
        {
            Back(gameObject, null);
        });
        if (!isPopOther)
        {
            Data.self.SetPlaySpeakAC(MaoAudioClip);//声音
        }
    }

    void OnDisable()
    {
        // Removes the last entry, which is this panel's handler only if nothing was pushed after
        // it.
        if (UiMgr.Self.PanelAction.Count >= 1) UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);//移除退出按钮的响应事件
    }
   
    /// <summary>购买</summary>
    private void BuyBag(GameObject _listener, object _args, params object[] _params)
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog _logData = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(_logData);
        });
    }

    void DataProcess()
    {
        // Grants weapon slot 1 of the first saved player, 1000 coins and 20 diamonds; saveYiMao
        // makes GiftController and OneMaoBtn treat the bundle as bought.
        Data.self._savePlayers[0].saveWeapons[1].isHave = true;
        Data.self.saveCoin += 1000;
        Data.self.saveDiamond += 20;
        Data.self.saveYiMao = true;
        Data.self.SetSaveData();
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
            UiMgr.Self.roleSelectPanel.bagsCtl.SetBagShow();
        else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
            UiMgr.Self.weaponSelectPanel.bagsCtl.SetBagShow();
    }

    /// <summary>退出</summary>
    private void Back(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && isPopOther)
			Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);//声音
        if (isPopOther)
            UiMgr.Self.ShowGift(false);
    }

    public void openPanel()
    {
        openPanel(true);
    }
    /// <summary>打开页面</summary>
    public void openPanel(bool isPopOther)
    {
        // isPopOther is set before SetActive because OnEnable reads it to decide on the voice
        // clip.
        this.isPopOther = isPopOther;
        isStringent = isPopOther ? false : UiMgr.Self.isStringentPrice;
        var pageLog = new PageLog();
        pageLog.type = 2;
        pageLog.OriPage = UiMgr.Self.GetCurPage();
        pageLog.GoalPage = "0.1元礼包";
        pageLog.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(pageLog);

        Show(isStringent);
        gameObject.SetActive(true);
    }

    public void Show(bool isStringent)
    {
        for (int i = 0; i < stringents.Length; i++)
        {
            stringents[i].SetActive(isStringent);
        }
        for (int i = 0; i < looses.Length; i++)
        {
            looses[i].SetActive(!isStringent);
        }
    }
}
