/*
 * Runs a timed diamond offer for the current character's weapon slot 2. ShowDiamond fills in the
 * price, starts the countdown and opens the panel. Update counts real time down and hides the
 * panel when the time reaches zero. The buy button spends diamonds directly; when that is refused,
 * it starts a payment for the missing amount and spends the diamonds once the payment succeeds.
 * Every way out ends in SetActive(false), and OnEnable/OnDisable push and pop a handler on UiMgr's
 * PanelAction list so that a back action closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限时特惠：当前人物的 2 号武器限时用钻石购买（价格 diamondPrices[人物]，没有价格的人物没有特惠），
/// limitTime 秒后特惠结束，界面关闭。
/// </summary>
public class TimeLimit : MonoBehaviour
{
    const int WeaponI = 2;
    public int[] diamondPrices;
    public float limitTime;
    public Text priceText;
    public Text timeText;
    public GameObject buy, close;

    int curPlayerI;
    int price;
    float remainTime;

    void Awake()
    {
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyWeapon);
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
    }

    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
    }

    void OnDisable()
    {
        // Removes the last entry, not necessarily the one OnEnable added, so this holds only while
        // panels close in the reverse order they opened; the count check keeps an empty list from
        // throwing.
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }

    void Update()
    {
        // Uses unscaled time so the offer keeps counting down while the game is paused with
        // timeScale 0.
        remainTime -= Time.unscaledDeltaTime;
        if (remainTime <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        // Truncates to whole seconds before formatting: 125.7 left gives 125, shown as "02:05";
        // from 100 minutes up the minutes part grows to three digits.
        int seconds = (int)remainTime;
        timeText.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>打开当前人物 2 号武器的限时钻石特惠；已拥有或没有特惠价时不打开</summary>
    public void ShowDiamond()
    {
        curPlayerI = Data.self.curPlayerI;
        // An index past the end of diamondPrices means this character has no offer; in that case,
        // or when the weapon is already owned, the panel stays closed and the old price and timer
        // are left as they were.
        if (curPlayerI >= diamondPrices.Length || Data.self._savePlayers[curPlayerI].saveWeapons[WeaponI].isHave)
            return;
        price = diamondPrices[curPlayerI];
        priceText.text = price.ToString();
        remainTime = limitTime;

        // The page-jump record goes out before the panel opens, from the page UiMgr reports as
        // current to the offer page.
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = UiMgr.Self.GetCurPage();
        log.GoalPage = "限时特惠";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);

        gameObject.SetActive(true);
    }

    void BuyWeapon(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
        // ConsumeDiamond finishes the whole purchase when SetUseDiamond accepts the price; only
        // when it returns false does the payment path below run.
        if (!ConsumeDiamond())
        {
            // The pack is chosen from the shortfall, e.g. price 300 with 120 diamonds asks
            // GetDiamondSdkId for 180.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(price - Data.self.saveDiamond);
            // With IsSecondSure set, a confirm panel showing the pack's price runs the payment
            // only when confirmed; otherwise the payment starts at once.
            if (UiMgr.Self.IsSecondSure)
            {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                {
                    DiamondBuy(sdkId);
                });
            }
            else
            {
                DiamondBuy(sdkId);
            }
        }
    }

    void DiamondBuy(int sdkId)
    {
        // Order inside the success callback matters: the diamonds are credited by
        // CoinDiamondBuyBack first, so that the following ConsumeDiamond can pay the price; its
        // result is not checked here.
        Payment.self.SetBuy(sdkId, () =>
        {
            UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
            ChargeLog charge = new ChargeLog(sdkId, 0);
            Logment.self.setCharge(charge);
            ConsumeDiamond();
        });
    }

    /// <summary>
    /// Shared by the direct buy and the after-payment path; returns false and changes nothing when
    /// SetUseDiamond refuses the price.
    /// </summary>
    bool ConsumeDiamond()
    {
        if (!Data.self.SetUseDiamond(price))
            return false;
        Data.self._savePlayers[curPlayerI].saveWeapons[WeaponI].isHave = true;
        Data.self._savePlayers[curPlayerI].saveWeapons[WeaponI].isTempUse = false;
        // Saves right after setting the flags, so ownership is stored together with the spent
        // diamonds.
        Data.self.SetSaveData();

        // The logged item id comes from the weapon select panel's table, indexed by character and
        // then by weapon slot 2.
        int itemId = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[WeaponI];
        ConsumeLog consume = new ConsumeLog(itemId, 1, price, 1, itemId, 1);
        Logment.self.setConsumeLog(consume);

        Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
        gameObject.SetActive(false);
        return true;
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
    }
}
