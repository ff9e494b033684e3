/*
 * Drives the buy, upgrade and one-key max-level buttons for whichever pet MidPetCtl has selected.
 * Update polls the selection and that pet's saved level, and when either changes, showBtn reloads
 * the cost table and shows one of three button states. Each action tries to spend the player's
 * resources first. On a shortfall it buys the missing currency through Payment, optionally after a
 * confirmation panel, and the purchase callback retries the spend once. A successful spend raises
 * the saved level, writes a consume log, saves and refreshes the display through showSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetSelect
{
    public class PetCtlBtn : MonoBehaviour
    {
        /// <summary>
        /// Fixed diamond price for raising a pet straight to its maximum level, whatever its
        /// current level.
        /// </summary>
        const int OneKeyCost = 888;
        public Transform SummonTF, upLevelTF, fullLevelTF, OneKeyTF;
        public Text CoinCost, BuyCost;
        upPetNeedCost cost;
        int upCostCoin, upCostPetFood, upGradeDiomandCost;
        public GameObject unLock, upgrade, oneKey;

        /// <summary>
        /// Both start at -1, which matches no real index, so the first comparison in Update differs
        /// and forces a refresh.
        /// </summary>
        int tempSelectNum = -1, petLevel = -1;
        void Awake()
        {
            EventTriggerListener.Get(unLock).SetEventHandle(EnumTouchEventType.OnClick, summon);
            EventTriggerListener.Get(upgrade).SetEventHandle(EnumTouchEventType.OnClick, Advance);
            EventTriggerListener.Get(oneKey).SetEventHandle(EnumTouchEventType.OnClick, OneKeyAdvance);
        }
        void OnEnable()
        {
            showBtn();
        }

        void Update()
        {
            // Polling here catches changes made elsewhere, such as swipes in MidPetCtl or a level
            // bought through upgradePanel, without either of them calling this script.
            if (tempSelectNum != UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum || petLevel != (int)Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum]) showBtn();
        }
        void GetValue()
        {
            tempSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = (int)Data.self.savePetLevels[tempSelectNum];
            cost = UiMgr.Self.upPetCost[tempSelectNum];
        }
        void showBtn()
        {
            GetValue();
            OneKeyTF.gameObject.SetActive(false);
            // Level 0 or below means the pet is not owned, so only the summon button and its
            // purchase price show. Levels from 1 up to one below maxLevel show the upgrade
            // buttons, and anything else shows the full-level state.
            if (petLevel <= 0)
            {
                SummonTF.gameObject.SetActive(true);
                upLevelTF.gameObject.SetActive(false);
                fullLevelTF.gameObject.SetActive(false);
                BuyCost.text = "购买<size=33>" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].Price.ToString() + "</size>元";
            }
            else if (petLevel > 0 && petLevel < cost.maxLevel)
            {
                SummonTF.gameObject.SetActive(false);
                upLevelTF.gameObject.SetActive(true);
                fullLevelTF.gameObject.SetActive(false);
                OneKeyTF.gameObject.SetActive(true);

                // Coin cost grows linearly, while food and diamond costs grow geometrically by
                // costCliff. With coinBase 100, coinAddWithLevel 50, petFoodBase 10, costCliff 2
                // and level 3, coins are 250 and food is 10*2^2 = 40, the float result cast down
                // to int.
                upCostCoin = cost.coinBase + petLevel * cost.coinAddWithLevel;
                CoinCost.text = upCostCoin.ToString();

                upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, petLevel - 1));
                upGradeDiomandCost = (int)(cost.diamondBase * Mathf.Pow(cost.costCliff, petLevel - 1));
            }
            else
            {
                SummonTF.gameObject.SetActive(false);
                upLevelTF.gameObject.SetActive(false);
                fullLevelTF.gameObject.SetActive(true);
            }
        }

        void summon(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
            buyPet();
        }
        void Advance(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
            // The coin spend is tried first. When SetUsePetFood reports 2, upgradePanel opens.
            // When it reports 1, the coin shortfall (cost minus coins held) picks a coin product
            // to buy.
            if (!ConsumeCoinCost())
            {
                if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 2)
                {
                    UiMgr.Self.petSelectPanel.upgradepanel.gameObject.SetActive(true);
                }
                else if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 1)
                {
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upCostCoin - (int)Data.self.saveCoin);
                    // With IsSecondSure set, the player confirms the price on secondSurePanel, and
                    // CoinBuy runs only from the confirm callback. Otherwise the purchase starts
                    // at once.
                    if (UiMgr.Self.IsSecondSure)
                    {
                        UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), delegate ()
                        {
                            CoinBuy(sdkId);
                        });
                    }
                    else
                        CoinBuy(sdkId);
                }
            }
        }
        public void CoinBuy(int sdkId)
        {
            // The pet and its costs are captured now because the player may swipe to another pet
            // before the payment returns.
            int petI = tempSelectNum, coinCost = upCostCoin, petFoodCost = upCostPetFood;
            Payment.self.SetBuy(sdkId, delegate ()
            {
                // CoinDiamondBuyBack and the charge log, with second argument 0, come before the
                // retry, so ConsumeCoinCost runs after the purchase has been handed back.
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
                // Retries the upgrade of that pet after the coins are bought; if it still fails,
                // nothing else happens.
                tempSelectNum = petI;
                upCostCoin = coinCost;
                upCostPetFood = petFoodCost;
                ConsumeCoinCost();
            });
        }
        private bool ConsumeCoinCost()
        {
            // A result of 0 is the only success path. The level rises by one, and the log records
            // consume type 2, location 4 and the new level, so an upgrade from 3 logs level 4.
            if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 0)
            {
                Data.self.savePetLevels[tempSelectNum]++;
                int itemId = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                int consumeType = 2;
                int consumeCost = upCostCoin;
                int consumeLocation = 4;
                int issus = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                int issusLevel = (int)Data.self.savePetLevels[tempSelectNum];
                ConsumeLog consumeLog = new ConsumeLog(itemId, consumeType, consumeCost, consumeLocation, issus, issusLevel);
                Logment.self.setConsumeLog(consumeLog);
                // Data is saved before showSuccess redisplays the avatar at its new level.
                Data.self.SetSaveData();
                showSuccess(false);
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Follows the same shape as Advance, but for diamonds. The product is chosen from the
        /// diamond shortfall, the spend is tried, and on failure the purchase goes through
        /// confirmation when IsSecondSure is set.
        /// </summary>
        void upgradeByDiamond()
        {
            GetValue();
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upGradeDiomandCost - (int)Data.self.saveDiamond);
            if (!ConsumeDiamondCost(upGradeDiomandCost, false))
            {
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), delegate ()
                    {
                        DiamondBuy(sdkId);
                    });
                }
                else
                    DiamondBuy(sdkId);
            }
        }
        void DiamondBuy(int sdkId)
        {
            // The pet and its cost are captured now, as in CoinBuy.
            int petI = tempSelectNum, diamondCost = upGradeDiomandCost;
            Payment.self.SetBuy(sdkId, delegate ()
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
                tempSelectNum = petI;
                ConsumeDiamondCost(diamondCost, false);
            });
        }
        private bool ConsumeDiamondCost(int diamondCost, bool isOneKey)
        {
            // Nothing changes when SetUseDiamond returns false, so callers treat false as a
            // shortfall and start a purchase.
            if (Data.self.SetUseDiamond(diamondCost))
            {
                // A normal upgrade raises the level by one. The one-key path sets it straight to
                // maxLevel from the cost table, so from level 2 with maxLevel 15 it lands on 15
                // for the same OneKeyCost.
                if (!isOneKey)
                {
                    Data.self.savePetLevels[tempSelectNum]++;
                    int itemId = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                    int consumeType = 1;
                    int consumeCost = diamondCost;
                    int consumeLocation = 4;
                    int issus = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                    int issusLevel = (int)Data.self.savePetLevels[tempSelectNum];
                    ConsumeLog consumeLog = new ConsumeLog(itemId, consumeType, consumeCost, consumeLocation, issus, issusLevel);
                    Logment.self.setConsumeLog(consumeLog);
                }
                else
                {
                    Data.self.savePetLevels[tempSelectNum] = UiMgr.Self.upPetCost[tempSelectNum].maxLevel;
                    ConsumeLog consumeLog = new ConsumeLog();
                    consumeLog.itemID = 48;
                    // The chapter field is curChapterI + 1 while the game panel is active and
                    // -9999 otherwise.
                    consumeLog.capterLevel = UiMgr.Self.gamePanel.gameObject.activeSelf ? Data.self.curChapterI + 1 : -9999;
                    consumeLog.capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
                    consumeLog.ConsumeCardNum = 1;
                    consumeLog.consumeDiamond = diamondCost;
                    // The item string joins its parts with underscores, including the pet's ItemId
                    // and the current player's level.
                    consumeLog.consumeItem = 3 + "_" + 48 + "_" + 5 + "_" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId + "_" + Data.self._savePlayers[Data.self.curPlayerI].level + "_" + 1;
                    consumeLog.uiPos = 9;
                    Logment.self.setConsumeLog(consumeLog);
                }
                Data.self.SetSaveData();
                showSuccess(false);
                return true;
            }
            else return false;
        }
        void OneKeyAdvance(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);

            upMaxLevel();
        }
        void upMaxLevel()
        {
            if (!ConsumeDiamondCost(OneKeyCost, true))
            {
                // Shortfall against the fixed OneKeyCost. The purchase callback retries once, for
                // the pet selected now, and does not loop.
                int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(OneKeyCost - (int)Data.self.saveDiamond);
                int petI = tempSelectNum;
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), delegate ()
                    {
                        Payment.self.SetBuy(sdkId, delegate ()
                        {
                            UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                            ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                            Logment.self.setCharge(chargeLog);
                            tempSelectNum = petI;
                            ConsumeDiamondCost(OneKeyCost, true);
                        });
                    });
                }
                else
                {
                    Payment.self.SetBuy(sdkId, delegate ()
                    {
                        UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                        ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                        Logment.self.setCharge(chargeLog);
                        tempSelectNum = petI;
                        ConsumeDiamondCost(OneKeyCost, true);
                    });
                }
            }
        }
        void buyPet()
        {
            // The pet's own sdk id is its purchase product. petI is captured so the callback
            // raises the pet that was shown when buying began.
            int sdkId = UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum];
            int petI = tempSelectNum;
            Payment.self.SetBuy(sdkId, delegate ()
            {
                buyPetBack(petI);
                // The second argument is 1 here, versus 0 for the currency purchases in this
                // class.
                ChargeLog chargeLog = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(chargeLog);
            });
        }
        void buyPetBack(int petI)
        {
            Data.self.savePetLevels[petI]++;
            // GotoFight follows only when the player is still on the bought pet; the level rises
            // either way.
            if (petI == tempSelectNum)
            {
                UiMgr.Self.petSelectPanel.fight.GotoFight(this.gameObject, null);
            }

            // Passing true skips the upgrade success panel for a summon.
            showSuccess(true);
            Data.self.SetSaveData();

        }
        void showSuccess(bool isSummon)
        {
            UiMgr.Self.setFightingPower();
            Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
            UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(tempSelectNum);
            // The success panel is switched off first if it is already showing, so showUp begins
            // from an inactive panel.
            if (!isSummon)
            {
                if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
                    UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
                UiMgr.Self.upSuccessPanel.showUp(false);
            }
        }
    }
}
