/*
 * Shows a popup that offers a weapon for one player slot, either as a free trial or as a purchase,
 * and calls TimeScale.SetPause(true) while it is enabled. OpenPickUp records the player and weapon
 * indices, shows either the get button or the buy button, builds a preview clone and tweens the
 * background in. SetTemUse equips the weapon as a trial and forwards the limit that
 * setFreeUseWeaponLimit stored earlier. The buy button sends weapons 1 and 2 to diamond spending,
 * which first tops up diamonds through a payment when the balance is short, and sends weapon 3 to
 * a direct payment. A successful purchase saves ownership, logs it and closes through ShowSuccess,
 * and Close in buy mode restores the weapon held in OldWeaponI.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PickUpPanel : MonoBehaviour
{
    public Text Name;
    public Transform WeaponPos;
    private Transform WeaponClone;
    public Transform GetBtn;
    public Transform BuyBtn;
    public Text price;
    public Transform diamondTF;
    public Text diamondnum;
    private int playerI;
    private int weaponI;
    /// <summary>
    /// Weapon index saved before a trial equip. Close writes it back to the save data only when the
    /// panel is in buy mode.
    /// </summary>
    private int OldWeaponI;
    /// <summary>
    /// True shows the buy button and price text. False shows the get button and the free-trial
    /// text.
    /// </summary>
    bool isBuy;
    /// <summary>
    /// These three limit values are only stored here and forwarded in SetTemUse, so
    /// setFreeUseWeaponLimit must run before SetTemUse.
    /// </summary>
    private WeaponTrg.limitType limitType;
    private int limitNum;
    private int limit_bossIndex;

    public GameObject close;
    public GameObject buy ;

    void Awake()
    {

        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Close);
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyWeapon);
    }

    void OnEnable()
    {
        TimeScale.SetPause(true);
    }
    void OnDisable()
    {
        // Pairs with the pause in OnEnable, so hiding the panel by any path resumes time.
        TimeScale.SetPause(false);
    }

    /// <summary>
    /// Keeps the current weapon as OldWeaponI, saves the new weapon index and equips it with a
    /// fixed level 3 and stage 1, not the saved level and stage used elsewhere in this class.
    /// </summary>
    public void SetTemUse(int PlayerId, int WeaponI)
    {
        OldWeaponI = Data.self._savePlayers[PlayerId].weaponI;
        playerI = PlayerId;
        weaponI = WeaponI;
        Data.self._savePlayers[playerI].weaponI = weaponI;
        Data.self.SetSaveData();
        Player.self.SetWeapon(weaponI, 3, 1);

        //设置人物身上武器为免费使用的武器
        Player.self.SetShowRobot();

        // Forwards whatever setFreeUseWeaponLimit stored last. If it was not called for this
        // pickup, the previous pickup's limit is sent.
        UiMgr.Self.gamePanel.setFreeUseWeaponLimit(limitType, limitNum, limit_bossIndex);

        UiMgr.Self.gamePanel.ChangeWeapon(true);
    }

    void BuyWeapon(GameObject _listener, object _args, params object[] _params)
    {
        // The diamond price table starts at weapon 1, so weapon 1 reads Price[0] and weapon 2
        // reads Price[1]. Weapon indices other than 1, 2 and 3 do nothing on click.
        if (weaponI < 3)//钻石兑换的
        {
            int WeaponPrice = UiMgr.Self.weaponSelectPanel.weaponPrices[playerI].Price[weaponI - 1];
            DiamondBuiedWeapon(WeaponPrice);
        }
        else if (weaponI == 3)//充值的
        {
            int sdkId = UiMgr.Self.weaponSelectPanel.WeaponSdkId[playerI];
            RMBBuiedWeapon(sdkId);
        }
    }

    public void setFreeUseWeaponLimit(WeaponTrg.limitType LimitType, int limitNum, int bossindex)
    {
        limitType = LimitType;
        this.limitNum = limitNum;
        limit_bossIndex = bossindex;
    }

    /// <summary>
    /// The three gamePanel calls run before the panel is shown. OldWeaponI is captured only in get
    /// mode, so a buy-mode open keeps the value that an earlier SetTemUse or get-mode open stored.
    /// </summary>
    public void OpenPickUp(int PlayerId, int WeaponI, bool IsBuy)
    {
        UiMgr.Self.gamePanel.SetJoySticMove();
        UiMgr.Self.gamePanel.SetAttackMove();
        UiMgr.Self.gamePanel.SetRunAttackMove();
        isBuy = IsBuy;
        if (!isBuy)
        {
            OldWeaponI = Data.self._savePlayers[PlayerId].weaponI;
        }

        gameObject.SetActive(true);
        playerI = PlayerId;
        weaponI = WeaponI;
        GetBtn.gameObject.SetActive(!isBuy);
        BuyBtn.gameObject.SetActive(isBuy);

        CloneWeaponAndShowName();

        Transform bg = gameObject.transform.FindChild("bg1");
        bg.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // Starts at 0.2 scale and grows to full size in 0.2 seconds. SetUpdate(true) lets the
        // tween run on unscaled time, so it still plays while the pause set in OnEnable is active.
        bg.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetUpdate(true);
    }

    void CloneWeaponAndShowName()
    {
        string priceText = string.Empty;
        //初始化武器
        if (WeaponClone)
        {
            // The previous preview is destroyed first, so at most one cloned weapon sits under
            // WeaponPos.
            Destroy(WeaponClone.gameObject);
        }
        WeaponClone = Instantiate(UiMgr.Self.weaponSelectPanel.weaponPrefab[playerI].WeaponPrefabs[weaponI]) as Transform;
        WeaponClone.SetParent(WeaponPos, false);

        // Sets the depth of the clone's renderers, including inactive ones, from this panel's
        // RectTransform, and lets its particles use unscaled time, so the preview draws and
        // animates while the game is paused.
        UiDepth.self.SetChangeRendersDepth(GetComponent<RectTransform>(), WeaponClone.GetComponentsInChildren<Renderer>(true));
        UiMgr.Self.SetParticleUnscaleTime(WeaponClone.gameObject);

        if (!isBuy)
        {
            Name.text = "专属" + UiMgr.Self.weaponSelectPanel.weaponInfo.Names[playerI].nameStr[weaponI].ToString() + "，免费体验。";
            
        }
        else
        {
            // Both price displays are hidden first and each case turns on one of them. Any weapon
            // index outside 1–3 leaves both hidden and leaves priceText empty.
            price.gameObject.SetActive(false);
            diamondTF.gameObject.SetActive(false);
            //兑换的
            switch (weaponI)
            {
                case 1:
                    priceText = "180钻石";
                    diamondnum.text = "180";
                    diamondTF.gameObject.SetActive(true);
                    break;

                case 2:
                    priceText = "360钻石";
                    diamondnum.text = "360";
                    diamondTF.gameObject.SetActive(true);
                    break;

                case 3:
                    // The price for the paid weapon comes from the data table keyed by this
                    // player's weapon sdk id. The same value fills both the sentence and the large
                    // price label.
                    priceText = ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[playerI]].Price.ToString() + "元";

                    price.text = "<size=36>" + ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[playerI]].Price.ToString() + "</size>元";
                    price.gameObject.SetActive(true);
                    break;
            }

            Name.text = priceText + "购买" + UiMgr.Self.weaponSelectPanel.weaponInfo.Names[playerI].nameStr[weaponI].ToString() + "，是否购买";
        }
    }

    /// <summary>
    /// When the balance covers the price, ConsumeDiamond completes the purchase and nothing more
    /// happens. Otherwise a confirm panel offers a diamond pack picked from the shortfall, for
    /// example price 360 with 100 saved gives 260.
    /// </summary>
    void DiamondBuiedWeapon(int WeaponPrice)
    {
        bool isEnoughDiamond = ConsumeDiamond(WeaponPrice);
        if (!isEnoughDiamond)
        {
            UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId((int)(WeaponPrice - Data.self.saveDiamond));

            UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond,
                UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId),
                () =>
                {
                    DiamonBuy(WeaponPrice);
                }, null);
        }
    }

    /// <summary>
    /// Returns false with no changes when SetUseDiamond refuses the amount. On success it equips
    /// the weapon, marks it owned, clears the trial flag, saves, logs a consume record that uses
    /// the item id as both goods id and remark, and ends with ShowSuccess.
    /// </summary>
    bool ConsumeDiamond( int DiamondNum)
    {
        if (Data.self.SetUseDiamond(DiamondNum))
        {
            Data.self._savePlayers[playerI].weaponI = weaponI;
            Data.self._savePlayers[playerI].saveWeapons[weaponI].isHave = true;
            if (Data.self._savePlayers[playerI].saveWeapons[weaponI].isTempUse)
            {
                Data.self._savePlayers[playerI].saveWeapons[weaponI].isTempUse = false;
            }
            Data.self.SetSaveData();

            int goods_id = UiMgr.Self.weaponSelectPanel.weaponItemIds[playerI].ItemId[weaponI];
            int num = 1;
            int consumption = DiamondNum;
            int category=1;
            int remark = UiMgr.Self.weaponSelectPanel.weaponItemIds[playerI].ItemId[weaponI];
            int times = 1;
            ConsumeLog log = new ConsumeLog(goods_id,num,consumption,category,remark,times);
            Logment.self.setConsumeLog(log);
            ShowSuccess();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The shortfall is computed again when the player confirms. In the payment callback the pack
    /// is credited through CoinDiamondBuyBack before ConsumeDiamond runs, so the spend is checked
    /// against the topped-up balance.
    /// </summary>
    void DiamonBuy(int DiamondNum)
    {
        int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId((int)(DiamondNum - Data.self.saveDiamond));
        Payment.self.SetBuy(sdkId,
            ()=> {
            UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
        ChargeLog log = new ChargeLog(sdkId, 0);
        Logment.self.setCharge(log);

        ConsumeDiamond(DiamondNum);
            });
    }

    /// <summary>
    /// Ownership is saved inside the payment callback. The saved weaponI is not set here, and
    /// ShowSuccess sets it only when WeaponBtn is visible.
    /// </summary>
    void RMBBuiedWeapon(int sdkId){
        Payment.self.SetBuy(sdkId,()=> {
            Data.self._savePlayers[playerI].saveWeapons[weaponI].isHave = true;
        if (Data.self._savePlayers[playerI].saveWeapons[weaponI].isTempUse)
        {
            Data.self._savePlayers[playerI].saveWeapons[weaponI].isTempUse = false;
        }
        Data.self.SetSaveData();
        ChargeLog log = new ChargeLog(sdkId, 1);
        Logment.self.setCharge(log);
        ShowSuccess();
            });
    }

    /// <summary>
    /// In get mode the panel only hides. In buy mode, when a Player exists, the weapon in
    /// OldWeaponI is restored with its saved level and stage and the player is set to Move. If the
    /// weapon button is hidden afterwards, it receives the offered player and weapon indices.
    /// </summary>
    void Close(GameObject _listener, object _args, params object[] _params)
    {
        if (!isBuy)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (Player.self != null)
            {
                Data.self._savePlayers[playerI].weaponI = OldWeaponI;
                Data.self.SetSaveData();
                Player.self.SetWeapon(OldWeaponI, Data.self._savePlayers[playerI].saveWeapons[OldWeaponI].weaponLevel, Data.self._savePlayers[playerI].saveWeapons[OldWeaponI].weaponStageI);
                Player.self.SetState(Player.StateEnum.Move);
                UiMgr.Self.gamePanel.ChangeWeapon(false);
            }
            gameObject.SetActive(false);
            if (!UiMgr.Self.gamePanel.WeaponBtn.gameObject.activeSelf)
            {
                UiMgr.Self.gamePanel.WeaponBtn.SetPlayerIandWeaponI(playerI, weaponI);
            }
        }
    }

    /// <summary>
    /// Plays the purchase sound and hides the panel. The bought weapon is equipped with its saved
    /// level and stage only while WeaponBtn is visible, and the button is hidden in both cases.
    /// </summary>
    void ShowSuccess()
    {
        Data.self.SetPlaySpeakAC(UiMgr.Self.weaponSelectPanel.btnCtl.BuyAudioClip);

        UiMgr.Self.gamePanel.OldWeaponI = weaponI;
        gameObject.SetActive(false);
        if (UiMgr.Self.gamePanel.WeaponBtn.gameObject.activeSelf)
        {
            Data.self._savePlayers[playerI].weaponI = weaponI;
            Data.self.SetSaveData();
            Player.self.SetWeapon(weaponI, Data.self._savePlayers[playerI].saveWeapons[weaponI].weaponLevel, Data.self._savePlayers[playerI].saveWeapons[weaponI].weaponStageI);
            UiMgr.Self.gamePanel.ChangeWeapon(false);
        }
        UiMgr.Self.gamePanel.WeaponBtn.gameObject.SetActive(false);
    }
    
}
