/*
 * Runs the upgrade area of the role-select screen for the selected role and handles clicks on its
 * unlock, upgrade, one-key upgrade and evolve buttons. Update compares cached copies of the
 * selected index, level, new-look flag and skin flag with Data.self. On any difference it calls
 * SetBtnShow, which re-caches them through GetValue and then sets the buttons and costs. The
 * spending methods change and save the player data but do not redraw the buttons; the next frame's
 * Update sees the change and does that. When coins or diamonds run short, the handlers buy a
 * currency pack through Payment, optionally after a SecondSure confirmation, and retry the spend
 * in the payment callback.
 */
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

namespace RoleSelect
{
    public class UpgradeBtn : MonoBehaviour
    {
        /// <summary>
        /// Upgrade pricing for each role, read by role index. Levels below CoinBecomeDiamondLevel
        /// cost coins and the rest cost diamonds; setUpCost holds the formulas.
        /// </summary>
        [Serializable]
        public class upCost
        {
            public int CoinBase;//初始需要金币
            public int CoinAddWithLevel;//递增需要金币

            public int DiamondBase;//初始需要钻石
            public int DiamondAddWithLevel;//递增需要钻石

            public int CoinBecomeDiamondLevel;//从这一级开始需要钻石
        }
        /// <summary>
        /// Indexed by the selected role index, so it needs an entry for each role index in use.
        /// </summary>
        public upCost[] upGradeNeed;

        private int RoleMaxlevel;
        /// <summary>
        /// Cached selection state that GetValue refreshes. Starting at -1 makes the first Update
        /// differ from Data.self, so the panel is drawn once at start.
        /// </summary>
        private int curPlayerI = -1;
        private int curPlayerLevel = -1;
        //当前这个人物升级用下列物品
        private bool isUpTransformLevel;
        private bool isCurNew;
        private bool isBuySkin;

        public GameObject Upgrade;
        public GameObject Unlock;
        public GameObject evolve;
        public Transform lockCost;
        public Transform evolveCost;
        public GameObject FullLevel;
        public GameObject OneKeyBtn;
        
        public Text NeedText;
        public Image CoinIma;
        public Image DiamondIma;

        /// <summary>
        /// Holds the one live copy of UpgradeEffect. ShowEffect replaces it and OnDisable destroys
        /// it.
        /// </summary>
        [NonSerialized]
        public Transform EffectClone;
        public Transform UpgradeEffect;
        public Transform OneKeyTF;
        public Transform UpgradeTF;

        /// <summary>
        /// Set by setUpCost for the current level and read by the upgrade handlers, so these values
        /// date from the last SetBtnShow.
        /// </summary>
        private int upCostCoin; //升级需要的金币
        private int upCostDiamond; //升级需要的钻石

        /// <summary>
        /// Payment product ids that BuyPlayer uses for the three roles. bagsSdkID only supplies the
        /// locked-price label while role gifts can be bought, and it is read at role index minus
        /// one.
        /// </summary>
        public int XC_SdkID;
        public int XG_SdkID;
        public int GB_SdkID;
        public int[] bagsSdkID;

        private int UpTenLevelCostDiomand;

        void Start()
        {
            //加升级
            EventTriggerListener.Get(Upgrade).SetEventHandle(EnumTouchEventType.OnClick, UpgradePlayer);
            //购买角色
            EventTriggerListener.Get(Unlock).SetEventHandle(EnumTouchEventType.OnClick, BuyPlayer);
            //一键升级
            EventTriggerListener.Get(OneKeyBtn).SetEventHandle(EnumTouchEventType.OnClick, OneKeyAdvance);
            //进化
            EventTriggerListener.Get(evolve).SetEventHandle(EnumTouchEventType.OnClick, BuySkin);
            

        }
        void Update()
        {
            // Redraws only on a change. For example, after ConsumeCoinCost raises the level from 4
            // to 5, the next frame sees 5 != 4 and SetBtnShow recomputes the cost.
            if (curPlayerI != Data.self.curPlayerI 
                || curPlayerLevel != Data.self._savePlayers[Data.self.curPlayerI].level
                || isCurNew != Data.self.isCurNew
                || isBuySkin!=Data.self._savePlayers[curPlayerI].isBuySkin)
            {
                SetBtnShow();
            }
        }
        /// <summary>
        /// Copies the selection state from Data.self and UiMgr. The currency switches at the
        /// threshold: with CoinBecomeDiamondLevel 20, a level-19 role pays coins and a level-20
        /// role pays diamonds.
        /// </summary>
        private void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curPlayerLevel = Data.self._savePlayers[curPlayerI].level;
            RoleMaxlevel = UiMgr.Self.PlayerProperty[curPlayerI].RoleMaxlevel;
            isUpTransformLevel = curPlayerLevel >= upGradeNeed[curPlayerI].CoinBecomeDiamondLevel;
            isCurNew = Data.self.isCurNew;
            isBuySkin = Data.self._savePlayers[curPlayerI].isBuySkin;
        }
        
        /// <summary>
        /// 设置升级按钮
        /// </summary>
        private void SetBtnShow()
        {
            GetValue();
            UpgradeTF.gameObject.SetActive(true);
            // Level 0 or less means the role is still locked, so only the Unlock button shows,
            // labelled with its purchase price.
            if (curPlayerLevel <= 0)                                                                      //当前星级是未解锁状态
            {
                Upgrade.gameObject.SetActive(false);
                Unlock.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                evolve.gameObject.SetActive(false);

                OneKeyTF.gameObject.SetActive(false);

                // Mars always takes its price from player_sdkId. Other roles show the gift-bag
                // price from bagsSdkID while gifts can be bought, and the player_sdkId price
                // otherwise.
                if(curPlayerI!=(int)MechaID.Mars)
                {
                    if (UiMgr.Self.IsCanBuyPlayerGift)
                    {
                        lockCost.transform.GetComponent<Text>().text = "购买<size=33>" + ReadData.self.DicData[bagsSdkID[curPlayerI - 1]].Price + "</size>元";
                    }
                    else
                    {
                        lockCost.transform.GetComponent<Text>().text = "购买<size=33>" + ReadData.self.DicData[UiMgr.Self.roleSelectPanel.player_sdkId[curPlayerI]].Price + "</size>元";
                    }
                }
                else
                {
                    lockCost.transform.GetComponent<Text>().text = "购买<size=33>" + ReadData.self.DicData[UiMgr.Self.roleSelectPanel.player_sdkId[curPlayerI]].Price + "</size>元";
                }
                

            }
            else if (curPlayerLevel > 0 && curPlayerLevel < RoleMaxlevel)               //解锁 没满级
            {
                // Unlocked and below max level: while the new look is selected and its skin is not
                // bought, evolve replaces the upgrade and one-key upgrade buttons.
                Unlock.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
                if (isCurNew && !Data.self._savePlayers[curPlayerI].isBuySkin)
                {
                    Upgrade.gameObject.SetActive(false);
                    OneKeyTF.gameObject.SetActive(false);
                    evolve.gameObject.SetActive(true);
                }
                else
                {
                    Upgrade.gameObject.SetActive(true);
                    OneKeyTF.gameObject.SetActive(true);
                    evolve.gameObject.SetActive(false);
                }
                // Must come after the SetActive calls, because setUpCost fills the evolve price
                // only when evolve is already active.
                setUpCost();
            }
            else                                                                    //解锁 满级
            {
                // At max level no upgrade is offered. Evolve still shows if the new look's skin is
                // unbought; otherwise the full-level marker shows.
                Unlock.gameObject.SetActive(false);
                Upgrade.gameObject.SetActive(false);
                OneKeyTF.gameObject.SetActive(false);
                if (isCurNew && !Data.self._savePlayers[curPlayerI].isBuySkin)
                {
                    FullLevel.gameObject.SetActive(false);
                    evolve.gameObject.SetActive(true);
                    // Called here so the evolve price label gets filled.
                    setUpCost();
                }
                else
                {
                    FullLevel.gameObject.SetActive(true);
                    evolve.gameObject.SetActive(false);
                }
            }
           
        }

        /// <summary>
        /// 购买
        /// </summary>
        /// <param name="_listener"></param>
        /// <param name="_args"></param>
        /// <param name="_params"></param>
        private void BuyPlayer(GameObject _listener, object _args, params object[] _params)
        {
            GetValue();
            // While a role gift can be bought, XiaoCheng and XiaoGuo open their gift panels
            // instead of a direct purchase. Any other role is bought with GB_SdkID.
            if (curPlayerI == (int)MechaID.XiaoCheng)
            {
                if (!UiMgr.Self.IsCanBuyPlayerGift)
                {
                    Buy(XC_SdkID, curPlayerI);
                }
                else
                    UiMgr.Self.xcPanel.OpenPanel(false);
            }
            else if (curPlayerI == (int)MechaID.XiaoGuo)
            {
                if (!UiMgr.Self.IsCanBuyPlayerGift)
                {
                    Buy(XG_SdkID, curPlayerI);
                }
                else
                    UiMgr.Self.xgPanel.OpenPanel(false);
            }
            else
            {
                Buy(GB_SdkID, curPlayerI);
            }
        }
        /// <summary>
        /// Plays the click sound, then starts the payment. The role is granted and the charge
        /// logged only inside the success callback.
        /// </summary>
        private void Buy(int sdkid, int playerI)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
            Payment.self.SetBuy(sdkid, delegate
            {
                DataProcess(playerI);
                ChargeLog cl = new ChargeLog(sdkid, 0);
                Logment.self.setCharge(cl);
            });
        }
        /// <summary>
        /// Grants a bought role. The level is raised to 1 only when it is 0 or less, so buying
        /// again never resets progress. Any index other than XiaoCheng and XiaoGuo unlocks Mars and
        /// its weapon slot 1, and refreshes the chapter and role panels if they are open.
        /// </summary>
        private void DataProcess(int playerI)
        {
            if (playerI == (int)MechaID.XiaoCheng)
            {
                if (Data.self._savePlayers[(int)MechaID.XiaoCheng].level <= 0)
                    Data.self._savePlayers[(int)MechaID.XiaoCheng].level = 1;
                Data.self.addSP(Data.Temp_SP.XC);
                Data.self.addSP(Data.Temp_SP.CM);
                UiMgr.Self.PlayBuyAudio((int)MechaID.XiaoCheng);
            }
            else if (playerI == (int)MechaID.XiaoGuo)
            {
                if (Data.self._savePlayers[(int)MechaID.XiaoGuo].level <= 0)
                    Data.self._savePlayers[(int)MechaID.XiaoGuo].level = 1;
                Data.self.addSP(Data.Temp_SP.XG);
                Data.self.addSP(Data.Temp_SP.PT);
                UiMgr.Self.PlayBuyAudio((int)MechaID.XiaoGuo);
            }
            else
            {
                if (Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
                    Data.self._savePlayers[(int)MechaID.Mars].level = 1;
                Data.self._savePlayers[(int)MechaID.Mars].saveWeapons[1].isHave = true;
                if (UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
                    UiMgr.Self.CapterPanelTF.gbzsBtn.showGB();
                if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                    UiMgr.Self.roleSelectPanel.showAniHT();
                
            }
            // Saves once after all changes. The role model is then shown only when the role-select
            // screen is open and the game panel is not.
            Data.self.SetSaveData();
            if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf && !UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(playerI,false);
            }
        }

        /// <summary>
        /// 购买外观
        /// </summary>
        /// <param name="_listener"></param>
        /// <param name="_args"></param>
        /// <param name="_params"></param>
        public void BuySkin(GameObject _listener, object _args, params object[] _params)
        {
            DiamondSkin();
        }
        /// <summary>
        /// Tries to pay for the skin from owned diamonds first. On a shortfall it buys a diamond
        /// pack sized to the missing amount, optionally after a confirmation. For example, a price
        /// of 300 with 120 owned asks GetDiamondSdkId for 180.
        /// </summary>
        private void DiamondSkin()
        {
            if (!ConsumeDiamondBuySkin())
            {
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(UiMgr.Self.roleSelectPanel.skinPrice[Data.self.curPlayerI] - (int)Data.self.saveDiamond)), delegate ()
                    {
                        DiamonBuySkin();
                    }, null);
                }
                else
                {
                    DiamonBuySkin();
                }
                
            }
        }
        /// <summary>
        /// Charges the skin price for the cached role index, marks the skin bought and saves.
        /// Update then sees the changed skin flag and swaps evolve for the normal buttons. If
        /// SetUseDiamond fails, it returns false and changes nothing.
        /// </summary>
        private bool ConsumeDiamondBuySkin()
        {
            int costDiamond = UiMgr.Self.roleSelectPanel.skinPrice[curPlayerI];
            if (Data.self.SetUseDiamond(costDiamond))
            {
                Data.self._savePlayers[curPlayerI].isBuySkin = true;
                Data.self.SetSaveData();

                UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(curPlayerI);

                int itemId = UiMgr.Self.roleSelectPanel.skinItemId[curPlayerI];
                int consumeWay = 1;
                int consumeNum = costDiamond;
                int operateType = 1;
                int operateId = UiMgr.Self.roleSelectPanel.skinItemId[curPlayerI];
                int operateNum = 1;
                ConsumeLog cl = new ConsumeLog(itemId, consumeWay, consumeNum, operateType, operateId, operateNum);
                Logment.self.setConsumeLog(cl);

                return true;
            }
            return false;
        }
        private void DiamonBuySkin()
        {
            // The shortfall is computed when this is called. In the callback the pack is credited
            // through CoinDiamondBuyBack before the spend is retried, so the retry sees the new
            // diamonds.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(UiMgr.Self.roleSelectPanel.skinPrice[curPlayerI] - (int)Data.self.saveDiamond);
            Payment.self.SetBuy(sdkId, delegate
           {
               UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
               ChargeLog cl = new ChargeLog(sdkId, 0);
               Logment.self.setCharge(cl);
               ConsumeDiamondBuySkin();
           });
        }


        /// <summary>
        /// 原单次升级
        /// </summary>
        /// <param name="_listener"></param>
        /// <param name="_args"></param>
        /// <param name="_params"></param>
        private void UpgradePlayer(GameObject _listener, object _args, params object[] _params)
        {
            // Performs one level-up using the cost from the last setUpCost. GetValue refreshes the
            // role and the currency mode, not the cost fields.
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
            GetValue();

            //检测人物升级教学
            if (UiMgr.Self.teachPanel.isTeaching && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
            {
                // A click during the Dead tutorial step hides that tutorial prompt.
                UiMgr.Self.teachPanel.SetHideLastTeach();
            }

            // Before the first chapter is passed, the click moves the tutorial on. During the
            // PlayerUp step it also records the step as done and starts the SecondCapter step.
            if (Data.self.savePassChapterI < 1)
            {
                //第一次点人物升级按钮
                if (UiMgr.Self.teachPanel.isTeaching && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.PlayerUp) 
                {
                    Data.self.saveIsPlayerUp = true;
                    Data.self.SetSaveData();
                    UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.PlayerUp);
                    Data.self.SetPlaySpeakAC(UiMgr.Self.SelectRoleAudioClip);
                    UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.SecondCapter);
                }
                else
                    UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
            }

            // The currency follows isUpTransformLevel. If spending fails, a pack covering the
            // shortfall is bought and the spend is retried in its callback.
            if (isUpTransformLevel)
            {
                if (!ConsumeDiamondCost())
                {
                    // For example, a cost of 50 diamonds with 30 owned asks for a pack covering
                    // 20.
                    int sdkId=UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upCostDiamond - (int)Data.self.saveDiamond);
                    if (UiMgr.Self.IsSecondSure)
                    {
                        UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId),delegate ()
                        {
                            DiamondBuy(sdkId);
                        }, null);
                    }
                    else
                    {
                        DiamondBuy(sdkId);
                    }
                }
            }
            else
            {
               
                if (!ConsumeCoinCost())
                {
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upCostCoin-(int)Data.self.saveCoin);
                    if (UiMgr.Self.IsSecondSure)
                    {
                        UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                        SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), delegate ()
                        {
                            CoinBuy(sdkId);
                        }, null);
                    }
                    else
                    {
                        CoinBuy(sdkId);
                    }
                }

            }
           

        }
        /// <summary>
        /// Credits the pack, logs the charge and then retries the spend, in the same order as
        /// DiamonBuySkin.
        /// </summary>
        private void DiamondBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId, delegate
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog cl = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(cl);
                ConsumeDiamondCost();
            });
        }
        /// <summary>
        /// Coin version of DiamondBuy, in the same order.
        /// </summary>
        private void CoinBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId, delegate
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog cl = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(cl);
                ConsumeCoinCost();
            });
        }
        /// <summary>
        /// Deducts upCostCoin, raises the cached role's level by one, saves, logs the spend and
        /// shows the success feedback. The coin path logs consume way 2 and the diamond path logs
        /// 1. If SetUseCoin fails, it returns false and changes nothing.
        /// </summary>
        private bool ConsumeCoinCost()
        {
            if (Data.self.SetUseCoin(upCostCoin))
            {
                Data.self._savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();

                int itemId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];
                int consumeWay = 2;
                int consumeNum = upCostCoin;
                int operateType = 4;
                int operateId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];
                int operateNum = Data.self._savePlayers[Data.self.curPlayerI].level;
                ConsumeLog cl = new ConsumeLog(itemId, consumeWay, consumeNum, operateType, operateId, operateNum);
                Logment.self.setConsumeLog(cl);

                // The advance flag is true when the new level is a multiple of 5. For example,
                // going from 9 to 10 gives true and from 10 to 11 gives false.
                showAdvanceSuccess(Data.self._savePlayers[Data.self.curPlayerI].level % 5 == 0);
                return true;
            }
            return false;

        }
        private bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upCostDiamond))
            {
                Data.self._savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();

                int itemId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];
                int consumeWay = 1;
                int consumeNum = upCostDiamond;
                int operateType = 4;
                int operateId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];
                int operateNum = Data.self._savePlayers[curPlayerI].level;
                ConsumeLog cl = new ConsumeLog(itemId, consumeWay, consumeNum, operateType, operateId, operateNum);
                Logment.self.setConsumeLog(cl);

                showAdvanceSuccess(Data.self._savePlayers[Data.self.curPlayerI].level % 5 == 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置升级所需
        /// </summary>
        private void setUpCost()
        {
            GetValue();
            if (isUpTransformLevel)
            {
                // Diamond cost counts levels from the threshold. DiamondBase 10,
                // DiamondAddWithLevel 5, threshold 20 and level 22 give 10 + 2*5 = 20.
                upCostDiamond = upGradeNeed[curPlayerI].DiamondBase + (curPlayerLevel - upGradeNeed[curPlayerI].CoinBecomeDiamondLevel) * upGradeNeed[curPlayerI].DiamondAddWithLevel;
                NeedText.text = upCostDiamond.ToString();
                CoinIma.gameObject.SetActive(false);
                DiamondIma.gameObject.SetActive(true);
            }
            else
            {
                // Coin cost grows from level 0. CoinBase 100 and CoinAddWithLevel 20 at level 3
                // give 100 + 3*20 = 160.
                upCostCoin = upGradeNeed[curPlayerI].CoinBase + curPlayerLevel * upGradeNeed[curPlayerI].CoinAddWithLevel;
                NeedText.text = upCostCoin.ToString();
                CoinIma.gameObject.SetActive(true);
                DiamondIma.gameObject.SetActive(false);
            }

            if (evolve.gameObject.activeSelf)
            {
                evolveCost.GetComponent<Text>().text = "进化<size=30>" + UiMgr.Self.roleSelectPanel.skinPrice[Data.self.curPlayerI] + "</size>";
            }
        }

        /// <summary>
        /// 一键升星
        /// </summary>
        /// <param name="_listener"></param>
        /// <param name="_args"></param>
        /// <param name="_params"></param>
        private void OneKeyAdvance(GameObject _listener, object _args, params object[] _params)
        {
            // Buys the one-key upgrade product, whose id is fixed. Its callback uses the role
            // index and max level that GetValue cached at click time.
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);

            int sdkId = 10;
            upMaxLevel(sdkId);
        }
        private void upMaxLevel(int sdkId)
        {
            // On payment success the level is raised first and the charge logged after.
            Payment.self.SetBuy(sdkId, delegate
           {
               OneKeyAdvanceCallBack();
               ChargeLog cl = new ChargeLog(sdkId, 50);
               Logment.self.setCharge(cl);
           });
        }
        
        /// <summary>
        /// 一键升级调用
        /// </summary>
        private void OneKeyAdvanceCallBack()
        {
            // Sets the level straight to RoleMaxlevel, whatever it was, and shows the advance
            // variant of the success panel. Update then switches the buttons to the full-level
            // state.
            Data.self._savePlayers[curPlayerI].level = RoleMaxlevel;
            Data.self.SetSaveData();
            showAdvanceSuccess(true);
        }

        /// <summary>
        /// Plays the effect, recomputes fighting power and plays the voice line. If the success
        /// panel is already open it is deactivated first, so showUp starts each time from a hidden
        /// panel.
        /// </summary>
        private void showAdvanceSuccess(bool isAdv)
        {
            ShowEffect();
            UiMgr.Self.setFightingPower();
            Data.self.SetPlaySpeakAC(UiMgr.Self.roleSelectPanel.GreatAudioClip);
            if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.Self.upSuccessPanel.showUp(isAdv);
        }

        /// <summary>
        /// Keeps at most one effect by destroying the previous clone. The new one is parented under
        /// this button with its local transform kept, and its renderers' depth is set against the
        /// role-select panel.
        /// </summary>
        private void ShowEffect()
        {
            if (EffectClone)
                Destroy(EffectClone.gameObject);

            EffectClone = Instantiate(UpgradeEffect) as Transform;
            EffectClone.SetParent(transform, false);
            UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), EffectClone.GetComponentsInChildren<Renderer>());

        }
        /// <summary>
        /// 界面切换  要删除拖尾 因为拖尾不受遮挡层影响
        /// </summary>
        void OnDisable()
        {
            if (EffectClone)
                Destroy(EffectClone.gameObject);
        }

    }
}
