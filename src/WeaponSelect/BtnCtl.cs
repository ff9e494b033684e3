/*
 * Drives the unlock, upgrade and one-key max-upgrade buttons of the weapon select screen for the
 * currently selected character and weapon. Update compares a cached snapshot of player index,
 * weapon index, level and ownership against Data.self each frame and calls ShowBtn whenever any
 * part differs. ShowBtn refreshes the snapshot through GetValue, decides which button set is
 * visible, then fills the price labels through SetUpCost. The click handlers registered in Awake
 * spend coins or diamonds through Data.self; on a shortfall they fall back to Payment.self.SetBuy,
 * sometimes after a SecondSure confirmation, and the purchase callback retries the spend. Every
 * successful spend saves the data, writes a Logment entry and calls ShowSuccess.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

namespace WeaponSelect
{
    public class BtnCtl : MonoBehaviour
    {
        public Transform OneKeyTF;
        public Transform UpgradeBtn;

        public Transform UnlockBtn;
        public Transform FullLevel;
        public Transform FreeTF;
        public Image CoinImg;
        public Image DiamondImg;

        public Text UpgradeNum;
        public Text PriceDiamond;
        public Text PriceMoney;
        public Text OneKeyMoney;

        /// <summary>
        /// Together with curPlayerI, curWeaponI and curWeaponLevel this forms the snapshot that
        /// Update compares against the live save data.
        /// </summary>
        private bool IsHave = false;
        /// <summary>
        /// Filled by SetUpCost only for owned weapons, so UpgradeWeapon pays whatever the last
        /// ShowBtn computed.
        /// </summary>
        int upGradeCost;
        /// <summary>
        /// Total diamond price of jumping straight to level 5, summed in SetUpCost and spent by
        /// upMaxLevel.
        /// </summary>
        int OneKeyCost;

        public AudioClip BuyAudioClip;

        /// <summary>
        /// priceMoneyTF and priceDiamondTF are toggled as a pair by SetUpCost, so only one price
        /// label shows at a time.
        /// </summary>
        public Transform priceMoneyTF;
        public Transform priceDiamondTF;

        /// <summary>
        /// The -1 values hold only until the first GetValue; OnEnable runs ShowBtn before Update,
        /// so the cache is filled by the first frame.
        /// </summary>
        int curPlayerI = -1;
        int curWeaponI = -1;
        int curWeaponLevel = -1;

        /// <summary>
        /// The confirmation lambdas in UpgradeWeapon read this field when they run, not when they
        /// are created.
        /// </summary>
        int sdkId;

        /// <summary>
        /// These GameObjects receive the clicks, while the Transforms above only have their
        /// visibility switched by ShowBtn.
        /// </summary>
        public GameObject unLock;
        public GameObject upgrade;
        public GameObject oneKey;

        void Awake()
        {
            // Each handler is registered once here and stays bound for the life of the component.
            EventTriggerListener.Get(unLock).SetEventHandle(EnumTouchEventType.OnClick, UnlockWeapon);
            EventTriggerListener.Get(upgrade).SetEventHandle(EnumTouchEventType.OnClick, UpgradeWeapon);
            EventTriggerListener.Get(oneKey).SetEventHandle(EnumTouchEventType.OnClick, OneKeyAdvance);
        }

        void OnEnable()
        {
            ShowBtn();
        }
        private void Update()
        {
            // The clauses short-circuit in order; the last one indexes with the cached curPlayerI
            // and curWeaponI, which is valid only because reaching it means both already equal the
            // live values.
            if (curPlayerI != Data.self.curPlayerI || curWeaponI != Data.self._savePlayers[Data.self.curPlayerI].weaponI ||
                curWeaponLevel != Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].weaponLevel ||
                IsHave != Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave)
            {
                ShowBtn();
            }
        }
        /// <summary>
        /// Every cost calculation and spend indexes with these cached fields, so this must run
        /// before any of them.
        /// </summary>
        void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
            curWeaponLevel = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;
            IsHave = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave;
        }
        void ShowBtn()
        {
            // One-key starts hidden and is switched on only in the two owned, not-yet-maxed
            // branches below.
            OneKeyTF.gameObject.SetActive(false);
            GetValue();
            // Because && binds tighter than ||, this matches weapon 2 of player 1 or of player 0
            // while it is in temporary use, and shows only the free marker.
            if (curPlayerI == 1 && curWeaponI == 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse ||
                curPlayerI == 0 && curWeaponI == 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse)
            {
                FreeTF.gameObject.SetActive(true);
                UpgradeBtn.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
            }
            else if (curWeaponI == 0)
            {
                FreeTF.gameObject.SetActive(false);
                UpgradeBtn.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(true);
            }
            else
            {
                FreeTF.gameObject.SetActive(false);
                if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave == false)
                {
                    UpgradeBtn.gameObject.SetActive(false);
                    UnlockBtn.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);
                    // Players 0 to 2 show the diamond icon only for weapons 1 and 2, because their
                    // weapon 3 is sold for real money; players 3 and above always show it.
                    if (curPlayerI < 3)
                    {
                        if (curWeaponI >= 1 && curWeaponI < 3)
                        {
                            DiamondImg.gameObject.SetActive(true);
                        }
                        else
                        {
                            DiamondImg.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        DiamondImg.gameObject.SetActive(true);
                    }
                }
                else
                {
                    UnlockBtn.gameObject.SetActive(false);
                    // Owned levels below 2 upgrade with coins, levels 2 to 4 with diamonds, and
                    // level 5 or more shows the full-level marker.
                    if (curWeaponLevel < 2)
                    {
                        UpgradeBtn.gameObject.SetActive(true);
                        FullLevel.gameObject.SetActive(false);

                        CoinImg.gameObject.SetActive(true);
                        DiamondImg.gameObject.SetActive(false);
                        OneKeyTF.gameObject.SetActive(true);
                    }
                    else if (2 <= curWeaponLevel && curWeaponLevel <= 4)
                    {
                        UpgradeBtn.gameObject.SetActive(true);
                        FullLevel.gameObject.SetActive(false);

                        CoinImg.gameObject.SetActive(false);
                        DiamondImg.gameObject.SetActive(true);
                        OneKeyTF.gameObject.SetActive(true);
                    }
                    else
                    {
                        UpgradeBtn.gameObject.SetActive(false);
                        FullLevel.gameObject.SetActive(true);
                    }
                }
            }

            // Costs are filled only below level 5, the same limit the branches above use to hide
            // the upgrade button.
            if (curWeaponLevel < 5)
            {
                SetUpCost();
            }
        }

        void SetUpCost()
        {
            // The price and cost tables are indexed with curWeaponI - 1, so weapon 1 reads element
            // 0 and weapon 0 has no entry.
            if (curWeaponI == 0)
            {
                return;
            }
            if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave == false)
            {
                if (curWeaponI < 3)
                {
                    PriceDiamond.text = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1].ToString();
                    priceMoneyTF.gameObject.SetActive(false);
                    priceDiamondTF.gameObject.SetActive(true);
                }
                else if (curWeaponI == 3)
                {
                    if (curPlayerI < 3)
                    {
                        // The amount comes from ReadData's table keyed by this player's
                        // WeaponSdkId and is wrapped in a size rich-text tag inside the label.
                        PriceMoney.text = "购买<size=33>" + ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI]].Price +
                            "</size>元";

                        priceMoneyTF.gameObject.SetActive(true);
                        priceDiamondTF.gameObject.SetActive(false);
                    }
                    else
                    {
                        PriceDiamond.text = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1].ToString();
                        priceMoneyTF.gameObject.SetActive(false);
                        priceDiamondTF.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // The element at curWeaponLevel - 1 is the cost of the next step, for example
                // level 3 reads index 2.
                upGradeCost = UiMgr.Self.playerWeaponCosts[curPlayerI].oneWeaponCosts[curWeaponI - 1].UpgradeCosts[curWeaponLevel - 1];
                UpgradeNum.text = upGradeCost.ToString();

                OneKeyCost = 0;
                // The sum runs from index level - 1, but never below 1, to the end; for example
                // level 3 with four costs adds indices 2 and 3, while level 1 adds indices 1 to 3
                // and leaves out index 0.
                int i = curWeaponLevel <= 1 ? 1 : curWeaponLevel - 1;
                for (; i < UiMgr.Self.playerWeaponCosts[curPlayerI].oneWeaponCosts[curWeaponI - 1].UpgradeCosts.Length; i++)
                {
                    OneKeyCost += UiMgr.Self.playerWeaponCosts[curPlayerI].oneWeaponCosts[curWeaponI - 1].UpgradeCosts[i];
                }
                OneKeyMoney.text = OneKeyCost.ToString();
            }
        }

        void UpgradeWeapon(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            // Only level 1 upgrades with coins; every other level pays diamonds, matching the icon
            // chosen in ShowBtn for levels 2 to 4.
            if (curWeaponLevel == 1)
            {
                if (!ConsumeCoinCost())
                {
                    // The coin pack is chosen by the missing amount, the cost minus the current
                    // coin balance.
                    sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upGradeCost - Data.self.saveCoin);
                    // With IsSecondSure set, the purchase starts only from the confirmation
                    // callback; otherwise it starts at once.
                    if (UiMgr.Self.IsSecondSure)
                    {
                        UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                        {
                            CoinBuy(sdkId);
                        });
                    }
                    else
                    {
                        CoinBuy(sdkId);
                    }
                }
            }
            else
            {
                if (!ConsumeDiamondCost(upGradeCost, false))
                {
                    sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upGradeCost - Data.self.saveDiamond);
                    if (UiMgr.Self.IsSecondSure)
                    {
                        UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                        {
                            DiamonBuy(sdkId, upGradeCost, false);
                        });
                    }
                    else
                    {
                        DiamonBuy(sdkId, upGradeCost, false);
                    }
                }
            }
        }


        /// <summary>
        /// SetUseCoin's result decides everything; on success the level rises by one and the stage
        /// is recomputed, levels 2 and 3 giving stage 1 and 4 or more giving stage 2, so going from
        /// 1 to 2 sets stage 1.
        /// </summary>
        bool ConsumeCoinCost()
        {
            if (Data.self.SetUseCoin(upGradeCost))
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel++;
                if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel >= 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel < 4)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponStageI = 1;
                }
                else if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel >= 4)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponStageI = 2;
                }
                // The new level is saved before the log entry and the success display.
                Data.self.SetSaveData();

                int itemId = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int OpType = 2;
                int OpActualPrice = upGradeCost;
                int ItemIdTypeId = 3;
                int OpAttachIdOne = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                // The logged level is read through the live weaponI, so it is the level just
                // reached.
                int OpAttachIdTwo = Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].weaponLevel;
                ConsumeLog consume = new ConsumeLog(itemId, OpType, OpActualPrice, ItemIdTypeId, OpAttachIdOne, OpAttachIdTwo);
                Logment.self.setConsumeLog(consume);
                ShowSuccess();
                return true;
            }

            return false;
        }
        /// <summary>
        /// After the pack is bought the callback credits it, logs the charge with 0 and retries
        /// ConsumeCoinCost, whose result is not checked here.
        /// </summary>
        void CoinBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeCoinCost();
            });
        }
        /// <summary>
        /// With isOneKy false this is a single upgrade step; with true it jumps straight to the top
        /// level and writes a different log entry.
        /// </summary>
        bool ConsumeDiamondCost(int diamondCost, bool isOneKy)
        {
            if (Data.self.SetUseDiamond(diamondCost))
            {
                if (!isOneKy)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel++;
                    if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel >= 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel < 4)
                    {
                        Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponStageI = 1;
                    }
                    else if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel >= 4)
                    {
                        Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponStageI = 2;
                    }

                    int itemId = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                    int OpType = 1;
                    int OpActualPrice = diamondCost;
                    int ItemIdTypeId = 3;
                    int OpAttachIdOne = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                    int OpAttachIdTwo = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;
                    ConsumeLog consume = new ConsumeLog(itemId, OpType, OpActualPrice, ItemIdTypeId, OpAttachIdOne, OpAttachIdTwo);
                    Logment.self.setConsumeLog(consume);
                }
                else
                {
                    // The level is set to 5 whatever it was before, matching the cost range that
                    // SetUpCost summed into OneKeyCost.
                    Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel = 5;
                    Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponStageI = 2;

                    ConsumeLog consume = new ConsumeLog();
                    consume.itemID = 47;
                    // Outside the game panel the chapter field is logged as -9999.
                    consume.capterLevel = UiMgr.Self.gamePanel.gameObject.activeSelf ? Data.self.curChapterI + 1 : -9999;
                    consume.capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
                    consume.ConsumeCardNum = 1;
                    consume.consumeDiamond = diamondCost;
                    // The joined string has the form 3_47_5_itemId_playerLevel_1.
                    consume.consumeItem = 3 + "_" + 47 + "_" + 5 + "_" +
                        UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI] + "_" + Data.self._savePlayers[Data.self.curPlayerI].level.ToString() + "_1";
                    consume.uiPos = 3;
                    Logment.self.setConsumeLog(consume);
                }

                Data.self.SetSaveData();

                ShowSuccess();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as CoinBuy but for diamonds, passing the cost and one-key flag through to
        /// ConsumeDiamondCost.
        /// </summary>
        void DiamonBuy(int sdkId, int diamondCost, bool isOneKey)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeDiamondCost(diamondCost, isOneKey);
            });
        }

        /// <summary>
        /// The first unlock click while the weapon bag flag is on only opens wgPanel; the saved
        /// flag makes every later click buy.
        /// </summary>
        public void UnlockWeapon(GameObject _listener, object _args, params object[] _params)
        {
            if (Data.self.saveIsFirstBuyWeapon == false && UiMgr.Self.isShowWeaponBag)
            {
                Data.self.saveIsFirstBuyWeapon = true;
                Data.self.SetSaveData();

                UiMgr.Self.wgPanel.OpenPanel(false);
                return;
            }



            BuyWeapon();
            // ShowBtn runs before any real-money or pack purchase finishes, so a later ownership
            // change is picked up by the Update comparison.
            ShowBtn();
        }

        /// <summary>
        /// Weapons 1 and 2 are bought with diamonds, and weapon 3 with real money for players 0 to
        /// 2 or with diamonds otherwise, the same split SetUpCost uses for labels.
        /// </summary>
        void BuyWeapon()
        {
            GetValue();
            if (curWeaponI < 3)
            {
                int weaponPrice = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1];
                DiamondBuiedWeapon(weaponPrice, curWeaponI);
            }
            else if (curWeaponI == 3)
            {
                if (curPlayerI < 3)
                {
                    int sdkId = UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI];
                    RMBBuiedWeapon(sdkId, curWeaponI);
                }
                else
                {
                    int weaponPrice = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1];
                    DiamondBuiedWeapon(weaponPrice, curWeaponI);
                }
            }
        }

        /// <summary>
        /// When ConsumeDiamond fails, the confirmation shows the price of the pack that covers the
        /// shortfall, the price minus the diamond balance.
        /// </summary>
        void DiamondBuiedWeapon(int WeaponPrice, int weaponI)
        {
            if (!ConsumeDiamond(WeaponPrice, weaponI))
            {
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond,
                        UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(WeaponPrice - Data.self.saveDiamond)),
                        () =>
                        {
                            // With two int arguments this binds to the two-parameter DiamonBuy
                            // overload, the weapon-unlock one, not the upgrade one.
                            DiamonBuy(WeaponPrice, weaponI);
                        });
                }
                else
                {
                    DiamonBuy(WeaponPrice, weaponI);
                }
            }
        }

        /// <summary>
        /// The shortfall is recomputed here, so it reflects the balance at the moment the
        /// confirmation is accepted.
        /// </summary>
        void DiamonBuy(int DiamondNum, int weaponI)
        {
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondNum - Data.self.saveDiamond);
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeDiamond(DiamondNum, weaponI);
            });
        }

        /// <summary>
        /// The weapon is granted straight in the payment callback with no diamond spend, and the
        /// charge is logged with 1 where the pack purchases use 0.
        /// </summary>
        void RMBBuiedWeapon(int sdkId, int weaponI)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isHave = true;
                if (Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isTempUse)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isTempUse = false;
                }
                Data.self.SetSaveData();

                ChargeLog charge = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(charge);
                ShowSuccess();
            });
        }

        /// <summary>
        /// Unlocking also clears temporary use, so the free-marker branch in ShowBtn stops matching
        /// this weapon.
        /// </summary>
        bool ConsumeDiamond(int DiamondNum, int weaponI)
        {
            if (Data.self.SetUseDiamond(DiamondNum))
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isHave = true;
                if (Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isTempUse)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[weaponI].isTempUse = false;
                }
                Data.self.SetSaveData();

                int itemId = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[weaponI];
                int OpType = 1;
                int OpActualPrice = DiamondNum;
                int ItemIdTypeId = 1;
                int OpAttachIdOne = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[weaponI];
                int OpAttachIdTwo = 1;
                ConsumeLog consume = new ConsumeLog(itemId, OpType, OpActualPrice, ItemIdTypeId, OpAttachIdOne, OpAttachIdTwo);
                Logment.self.setConsumeLog(consume);

                ShowSuccess();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The button sound plays before the cost check, whether or not the upgrade goes through.
        /// </summary>
        void OneKeyAdvance(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
            upMaxLevel();
        }

        void upMaxLevel()
        {
            // Unlike the other paths this always opens the confirmation on a shortfall, whatever
            // IsSecondSure says.
            if (!ConsumeDiamondCost(OneKeyCost, true))
            {
                int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(OneKeyCost - Data.self.saveDiamond);

                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                {
                    DiamonBuy(sdkId, OneKeyCost, true);
                });
            }
        }

        /// <summary>
        /// Weapon effects refresh only while the select panel is open; an open success panel is
        /// hidden before showUp so it is shown again.
        /// </summary>
        void ShowSuccess()
        {
            if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
            {
                UiMgr.Self.weaponSelectPanel.moveWeapon.SetWeaponEffects();
            }

            UiMgr.Self.setFightingPower();

            Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
            if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.Self.upSuccessPanel.showUp(false);
        }
    }
}
