/*
 * Confirmation popup shown before a paid purchase. A caller activates it, then calls setProperty
 * or setDownloadByCarrierDataNetwork to set the text and callbacks. The sure button hides the
 * popup and runs actionSure. The close button or the shared back action hides it and runs actioNo
 * if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 购买时的二次确认
/// </summary>
public class SecondSure : MonoBehaviour {
    public Image Gold;
    public Image Diamond;
    public Text ConstText;
    public Text SureText;

    [NonSerialized]
    public Action actionSure;
    [NonSerialized]
    public Action actioNo;
    /// <summary>
    /// Set in Awake, so it points to the last instance that awoke.
    /// </summary>
    public static SecondSure self;
    public GameObject close;
    public GameObject sure;

    void Awake()
    {
        self = this;
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, OnBack);
        EventTriggerListener.Get(sure).SetEventHandle(EnumTouchEventType.OnClick, OnSure);
    }
    void OnEnable()
    {
        // Pushes a back handler onto the shared PanelAction list. OnDisable pops the last entry,
        // so opening and closing pair up like a stack.
        UiMgr.Self.PanelAction.Add(delegate ()
        {
            OnBack(this.gameObject,null);
        });
    }
    void OnDisable()
    {
        // Hides both currency icons so the next setProperty starts with neither shown.
        Gold.gameObject.SetActive(false);
        Diamond.gameObject.SetActive(false);
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    /// <summary>
    /// 当进入二次确认界面，提供信息
    /// </summary>
    /// <param name="sst">类型</param>
    /// <param name="num">数量与价格</param>
    /// <param name="act">回调</param>
    /// <param name="actno">null</param>
    public void setProperty(secondSureType sst,int[] num, Action act, Action actno=null)
    {
        // num[0] is the quantity and num[1] the price. Strength is paid in diamonds, so its button
        // says only "buy" rather than showing the price.
        switch (sst)
        {
            case secondSureType.Gold:
                Gold.gameObject.SetActive(true);
                Diamond.gameObject.SetActive(false);
                ConstText.text ="金币不足，是否确认花费 "+num[1].ToString()+" 元购买 "+num[0].ToString();
                break;
            case secondSureType.Diamond:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(true);
                ConstText.text ="钻石不足，是否确认花费 "+num[1].ToString()+" 元购买 "+num[0].ToString();
                break;
            case secondSureType.Shield:

                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 "+num[1].ToString()+" 元购买 "+num[0].ToString()+"个潜力爆发？";
                break;
            case secondSureType.Strength:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 "+num[1].ToString()+" 钻石购买 "+num[0].ToString()+"点体力？";
                break;
        }
        if (sst != secondSureType.Strength)
            SureText.text = "<size=35>" + num[1].ToString() + "</size><size=33>元购买</size>";
        else
            SureText.text = "<size=38>购买</size>";
        actionSure = act;
        actioNo = actno;
    }
    public void setDownloadByCarrierDataNetwork(string s, Action act, Action actno=null)
    {
        ConstText.text = s;
        SureText.text = "<size=35>50</size><size=33>元购买</size>";
        actionSure = act;
        actioNo = actno;
    }

    void OnSure(GameObject _listener, object _args, params object[] _params)
    {
        // Hiding first runs OnDisable, which pops the back action before the callback can open
        // another panel.
        this.gameObject.SetActive(false);
        actionSure();
    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnBack(GameObject _listener, object _args, params object[] _params)
    {
        this.gameObject.SetActive(false);
        if (actioNo != null)
            actioNo();
    }
}
