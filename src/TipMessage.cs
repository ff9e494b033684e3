/*
 * Reusable confirm dialog with up to three outcomes: the sure button runs actionSure, the diamond
 * button runs diamondBuyAction, and close or the global back action runs actioNo. Each show method
 * activates the panel, sets its texts and replaces the callbacks. Every button hides the panel
 * before running its callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class TipMessage : MonoBehaviour
{
    public Text messageText;
    [System.NonSerialized]
    public Action actionSure, actioNo;
    public Button sureBtn;
    public Button buyByDiamondBtn;
    public Text buyByDiamondText;
    public Text SureBtnText;
    public GameObject close, sure, diamond;
    void Awake()
    {
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, OnBack);
        EventTriggerListener.Get(sure).SetEventHandle(EnumTouchEventType.OnClick, OnSure);
        EventTriggerListener.Get(diamond).SetEventHandle(EnumTouchEventType.OnClick, diamondBuyBtn);
    }
    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() => { OnBack(gameObject, null); });
    }
    void OnDisable()
    {
        if(UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    /// <summary>
    /// Hides the diamond button and leaves diamondBuyAction as an earlier call set it.
    /// </summary>
    public void showTips(string s, string buyBtnName,Action act,Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(false);
        SureBtnText.text = buyBtnName;
        messageText.text = s;
        actionSure = act;
        actioNo = actno;
    }
    /// <summary>
    /// Same layout as showDiamondBuy, but the sure button reads yes and the diamond label shows the
    /// upgrade cost.
    /// </summary>
    public void showBossSweepBuy(int costNum,string s, Action sureAct, Action diamondAct,Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "钻石升级(" + costNum + "钻)";
        SureBtnText.text = "是";
        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;
        actioNo = actno;
    }
    /// <summary>
    /// IsDiamond only changes the price label between diamonds and yuan; the callbacks are the same
    /// either way.
    /// </summary>
    public void showDiamondBuy(bool IsDiamond,int costNum,string s, Action sureAct,Action diamondAct, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        if(IsDiamond)
        {
            buyByDiamondText.text = costNum + "钻石购买";
        }
        else
        {
            buyByDiamondText.text = costNum + "元购买";
        }
        SureBtnText.text = "继续游戏";
        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;
        actioNo = actno;
    }
    /// <summary>
    /// Roles are swapped here: the diamond button, labelled confirm, runs sureAct, while the sure
    /// button, labelled cancel, runs cancelAct.
    /// </summary>
    public void showDownLoadTips(string s, Action sureAct,Action cancelAct = null, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "确定";
        SureBtnText.text = "取消";
        messageText.text = s;
        actionSure = cancelAct;
        diamondBuyAction = sureAct;
        actioNo = actno;
    }
    Action diamondBuyAction;
    void diamondBuyBtn(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        if(diamondBuyAction != null)
            diamondBuyAction();
    }
    /// <summary>
    /// The panel is hidden before the callback, so a callback that calls a show method again leaves
    /// the dialog open with its new content.
    /// </summary>
    void OnSure(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        if (actionSure != null)
            actionSure();
    }
    void OnBack(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
        if (actioNo != null)
            actioNo();
    }
}
