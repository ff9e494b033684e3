/*
 * Runs a boss-stage popup. OpenBossPanel records the chosen stage and fills in the coin, power and
 * sweep costs, then activates the object. Its OnEnable shows the possible drops and picks one item
 * to offer: the current hero's first unowned weapon, otherwise the first unowned pet, or a
 * fallback display when every pet is owned. Button handlers wired in Awake start the stage, sweep
 * it for diamonds, buy the offered item or close the panel. Diamond spending goes through
 * ConsumeDiamondCost; when it returns false, a diamond pack sized to the shortfall is bought
 * through Payment, optionally after a confirm panel, and the spend is retried in the payment
 * callback. Fields such as selectLevel, curPlayerI, willShowWeaponI and isWeapon are set on
 * opening and read by these later handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel
{
    public class BossChapter : MonoBehaviour
    {
        #region 成员
        [HideInInspector]
        public Text sweepText;
        /// <summary>
        /// Drop icons by position: 0 coin, 1 diamond, 2 pet food, as SetGetThings uses them.
        /// </summary>
        [HideInInspector]
        public Transform[] avilableGet;
        [HideInInspector]
        public Transform sweepBtn;
        [HideInInspector]
        public Text playNeedCostCoin;
        [HideInInspector]
        public Text playNeedPower;
        [HideInInspector]
        public Text theChapterNum;
        /// <summary>
        /// Coin cost that is shown and passed on entering the stage; OpenBossPanel sets it to 0 for
        /// a stage not yet passed.
        /// </summary>
        private int playBossNeedCost;
        private int sweepBossNeedCost;//扫荡消耗钻石
        private Transform WeaponClone;//克隆武器Transform
        public Transform Parents;//武器生成目标
        /// <summary>
        /// Stays -1 until setShowWeaponOrPet copies the current hero index from Data.
        /// </summary>
        private int curPlayerI = -1;//当前TempPlayers数组主角I
        /// <summary>
        /// Slot index into the hero's saveWeapons for the offered weapon; 0 means no weapon is
        /// offered, 1 and 2 are priced in diamonds and 3 in money.
        /// </summary>
        private int willShowWeaponI;//临时武器id
        private int willShowPetI;//临时宠物id
        public Text diamondText; //对应钻石数
        public Text moneyText;  //对应人民币
        public Transform DiamondImg;//武器钻石按钮
        public Transform weaponTF;//武器父节点
        public Transform petTF;//宠物父节点
        public Transform[] Pets;//要显示的宠物
        public Transform BuyBtn;//购买按钮
        public Transform NotBuy;//未购买图片
        public Transform Buied;//已购买图片
        /// <summary>
        /// Chooses the purchase path in BuyGoods and gates the weapon ownership update in
        /// ConsumeDiamondCost.
        /// </summary>
        private bool isWeapon = false;
        /// <summary>
        /// Index into ChapterMgr.self.mainChapters; it stays 0 until OpenBossPanel assigns it.
        /// </summary>
        private int selectLevel = 0;
        public GameObject close;
        public GameObject start;
        public GameObject sweep;
        public GameObject buy;
        #endregion


        #region 系统方法
        void Awake()
        {
            // Each handler receives the clicked object as its listener; Close ignores its
            // arguments.
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Close);
            EventTriggerListener.Get(start).SetEventHandle(EnumTouchEventType.OnClick, SureCapterIn);
            EventTriggerListener.Get(sweep).SetEventHandle(EnumTouchEventType.OnClick, Sweep);
            EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, BuyGoods);
        }


        void OnEnable()
        {
            // Registers a close action so the UI manager can close this panel; OnDisable pops the
            // last entry, so each enable must be matched by one disable.
            UiMgr.Self.PanelAction.Add(() => { Close(gameObject, null); });
            setShowWeaponOrPet();
            // Resets the purchase state on every opening so BuyGoods accepts a new purchase.
            NotBuy.gameObject.SetActive(true);
            Buied.gameObject.SetActive(false);
            // Reads selectLevel, which OpenBossPanel assigns before activating the object.
            SetGetThings();
        }

        void OnDisable()
        {
            if (UiMgr.Self.PanelAction.Count >= 1)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
        }

        /// <summary>
        /// 设置掉落物品
        /// </summary>
        void SetGetThings()
        {
            // Hides every icon first so icons from a previously opened stage don't linger; each
            // winGains entry then re-enables its type's icon, so several entries of one type still
            // show a single icon.
            HideavilableGet();
            for (int i = 0; i < ChapterMgr.self.mainChapters[selectLevel].winGains.Length; i++)
            {
                if (ChapterMgr.self.mainChapters[selectLevel].winGains[i].thingType == ChapterMgr.Chapter.ThingType.Coin)
                {
                    avilableGet[0].gameObject.SetActive(true);
                }
                else if (ChapterMgr.self.mainChapters[selectLevel].winGains[i].thingType == ChapterMgr.Chapter.ThingType.Diamond)
                {
                    avilableGet[1].gameObject.SetActive(true);
                }
                else if (ChapterMgr.self.mainChapters[selectLevel].winGains[i].thingType == ChapterMgr.Chapter.ThingType.PetFood)
                {
                    avilableGet[2].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 隐藏所有掉落物品
        /// </summary>
        void HideavilableGet()
        {
            for (int i = 0; i < avilableGet.Length; i++)
            {
                avilableGet[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 设置要显示的东西
        /// </summary>
        void setShowWeaponOrPet()
        {
            curPlayerI = Data.self.curPlayerI;
            willShowWeaponI = GetUnhaveWeaponI(curPlayerI);
            BuyBtn.gameObject.SetActive(true);
            // A positive index means an unowned weapon exists; 0 covers both a fully equipped hero
            // and hero 3, and falls through to the pet offer.
            if (willShowWeaponI > 0)  //要显示武器
            {
                isWeapon = true;
                weaponTF.gameObject.SetActive(true);
                petTF.gameObject.SetActive(false);
                // Slots 1 and 2 map to price entries 0 and 1, so slot 2 reads Price[1].
                if (willShowWeaponI < 3)  //钻石购买
                {
                    DiamondImg.gameObject.SetActive(true);
                    diamondText.gameObject.SetActive(true);
                    moneyText.gameObject.SetActive(false);
                    diamondText.text = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[willShowWeaponI-1].ToString();
                }
                else  //rmb购买
                {
                    DiamondImg.gameObject.SetActive(false);
                    diamondText.gameObject.SetActive(false);
                    moneyText.gameObject.SetActive(true);
                    moneyText.text = (ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI]].Price) + "元";
                }
                //生成武器
                if (WeaponClone)
                {
                    // Destroys the previous preview so that reopening the panel doesn't stack
                    // weapon models under Parents.
                    Destroy(WeaponClone.gameObject);
                }
                WeaponClone = Instantiate(UiMgr.Self.weaponSelectPanel.weaponPrefab[curPlayerI].WeaponPrefabs[willShowWeaponI]) as Transform;
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // Parents instead of preserving its world placement.
                WeaponClone.SetParent(Parents, false);
                // Sets the depth of the model's renderers, inactive children included, relative to
                // this panel's RectTransform so the 3D weapon draws within the UI.
                UiDepth.self.SetChangeRendersDepth(GetComponent<RectTransform>(), WeaponClone.GetComponentsInChildren<Renderer>(true));
            }
            else //生宠物
            {
                isWeapon = false;
                //消耗rmb
                DiamondImg.gameObject.SetActive(false);
                diamondText.gameObject.SetActive(false);
                moneyText.gameObject.SetActive(true);
                weaponTF.gameObject.SetActive(false);
                petTF.gameObject.SetActive(true);
                willShowPetI = GetUnhavePetI();
                // GetUnhavePetI returns -1 when every saved pet level is above 0.
                if (willShowPetI >= 0)//要显示的宠物
                {
                    HideAllPets();
                    Pets[willShowPetI].gameObject.SetActive(true);
                    moneyText.text = (ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[willShowPetI]].Price) + "元";
                }
                else //所有宠物都已购买则不显示按钮
                {
                    HideAllPets();
                    // Pets[4] is the display used when every pet is owned; the buy button is
                    // hidden, so BuyGoods can't be clicked.
                    Pets[4].gameObject.SetActive(true);
                    BuyBtn.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 读取未购买武器id
        /// </summary>
        /// <param name="curPlayerI"></param>
        /// <returns></returns>
        private int GetUnhaveWeaponI(int curPlayerI)
        {
            // Hero index 3 always returns 0 and so never gets a weapon offer.
            if (curPlayerI == 3)//海盗没有
            {
                return 0;
            }
            else
            {
                // Starts at 1, so slot 0 is never offered; returns the first slot whose isHave is
                // false. With slots 1 and 2 owned and slot 3 not, it returns 3; with all owned, it
                // returns 0.
                for (int i = 1; i < Data.self._savePlayers[curPlayerI].saveWeapons.Length; i++)
                {
                    if (Data.self._savePlayers[curPlayerI].saveWeapons[i].isHave)
                    {
                        continue;
                    }
                    else
                    {
                        return i;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// 得到没有的宠物
        /// </summary>
        /// <returns></returns>
        private int GetUnhavePetI()
        {
            // A pet counts as owned when its saved level is above 0; the first index with level 0
            // or below is returned.
            for (int i = 0; i < Data.self.savePetLevels.Length; i++)
            {
                if (Data.self.savePetLevels[i] > 0)
                {
                    continue;
                }
                else
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 隐藏所有宠物
        /// </summary>
        void HideAllPets()
        {
            for (int i = 0; i < Pets.Length; i++)
            {
                Pets[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 购买宠物或武器
        /// </summary>
        /// <param name="_listener">被触发者</param>
        /// <param name="_args">触发者</param>
        /// <param name="_params">参数信息</param>
        void BuyGoods(GameObject _listener, object _args, params object[] _params)
        {
            // Once a purchase completes during this opening, Buied is shown and further clicks do
            // nothing until OnEnable resets it.
            if (Buied.gameObject.activeSelf)
            {
                return;
            }

            if (isWeapon)//武器
            {
                // Same split as setShowWeaponOrPet: slots 1 and 2 take the diamond path, and only
                // slot 3 reaches the money purchase.
                if (willShowWeaponI < 3)  //钻石购买
                {
                    // Reads the same price entry that diamondText displays.
                    int test = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[willShowWeaponI - 1];
                    DiamondBuiedWeapon(test);
                }
                else if (willShowWeaponI == 3)  //rmb购买
                {
                    int id = UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI];
                    RMBBuiedWeapon(id);
                }
            }
            else //宠物
            {
                buyPet();
            }
        }

        /// <summary>
        /// 购买宠物
        /// </summary>
        private void buyPet()
        {
            int sdkId = UiMgr.Self.petSelectPanel.PetSdkId[willShowPetI];
            // The delegate runs as the payment success callback, so the pet is granted and the
            // charge logged only after payment succeeds.
            Payment.self.SetBuy(sdkId, delegate
            {
                buyPetBack();
                //消费数据统计
                ChargeLog chargeLog = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(chargeLog);
            });
        }

        /// <summary>
        /// 购买宠物
        /// </summary>
        private void buyPetBack()
        {
            // Raising the level from 0 to 1 marks the pet owned, so GetUnhavePetI skips it on the
            // next opening.
            Data.self.savePetLevels[willShowPetI]++;
            if (UiMgr.Self.petSelectPanel.gameObject.activeSelf)
            {
                // When the pet select panel is open, its fight handler is invoked with this panel
                // as the listener.
                UiMgr.Self.petSelectPanel.fight.GotoFight(gameObject, null);
            }
            NotBuy.gameObject.SetActive(false);
            Buied.gameObject.SetActive(true);
            Data.self.SetSaveData();
        }

        /// <summary>
        /// rmb购买武器
        /// </summary>
        /// <param name="sdkId">商品id</param>
        private void RMBBuiedWeapon(int sdkId)
        {
            Payment.self.SetBuy(sdkId, delegate
            {
                // Ownership is granted only inside the payment callback; the temporary-use flag is
                // cleared at the same time, and the data is saved before the UI switches to Buied.
                Data.self._savePlayers[curPlayerI].saveWeapons[willShowWeaponI].isHave = true;
                if (Data.self._savePlayers[curPlayerI].saveWeapons[willShowWeaponI].isTempUse)
                {
                    Data.self._savePlayers[curPlayerI].saveWeapons[willShowWeaponI].isTempUse = false;
                }
                Data.self.SetSaveData();
                NotBuy.gameObject.SetActive(false);
                Buied.gameObject.SetActive(true);
                //消费数据统计
                ChargeLog chargeLog = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(chargeLog);
            });
        }

        /// <summary>
        /// 钻石购买武器
        /// </summary>
        /// <param name="WeaponPrice">当前武器钻石价格</param>
        private void DiamondBuiedWeapon(int WeaponPrice)
        {
            // When ConsumeDiamondCost returns true, it has already spent the diamonds and granted
            // the weapon; on false, a diamond pack covering the shortfall is bought instead.
            if (!ConsumeDiamondCost(WeaponPrice, false))
            {
                //二次确认购买
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    // The confirm panel shows the price of the pack matching the shortfall. For
                    // example, a price of 50 with 20 saved diamonds looks up the pack for 30; the
                    // purchase starts only if the player confirms.
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(WeaponPrice - Data.self.saveDiamond)), delegate
                    {
                        SweepDiamondBuy(WeaponPrice, false);
                    }, null);
                }
                else
                {
                    // Without the confirm setting, the payment starts at once.
                    SweepDiamondBuy(WeaponPrice, false);
                }
            }
        }
        #endregion

        #region 自定义方法
        public void OpenBossPanel(int Level)
        {
            // Must be assigned before SetActive(true), because OnEnable runs SetGetThings against
            // selectLevel. If the object is already active, OnEnable doesn't run again, so the
            // drop icons and the offer keep their earlier state.
            selectLevel = Level;
            gameObject.SetActive(true);
            // A stage beyond the last passed one costs no coins, and passed stages cost needCoin.
            // With savePassChapterI 4, stage 5 costs 0 and stage 3 costs its needCoin.
            if (Data.self.savePassChapterI < selectLevel)
            {
                playBossNeedCost = 0;
            }else
            {
                playBossNeedCost = ChapterMgr.self.mainChapters[selectLevel].needCoin;
            }
            // The displayed number is 1-based: index 0 shows 第1关.
            theChapterNum.text = "第" + (selectLevel + 1).ToString() + "关";
            playNeedCostCoin.text = playBossNeedCost.ToString();
            playNeedPower.text = ChapterMgr.self.mainChapters[selectLevel].needPowerNum.ToString();
            //打开扫荡
            sweepBtn.gameObject.SetActive(false);
            if (Data.self.savePassChapterI >= selectLevel)
            {
                sweepBtn.gameObject.SetActive(true);
                sweepText.text = ChapterMgr.self.mainChapters[selectLevel].sweepDiamond.ToString();
            }
        }

        void SureCapterIn(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
            // Uses the coin cost computed in OpenBossPanel, so that method must run before this
            // button is pressed.
            UiMgr.Self.CapterPanelTF.capterTF.CapterInWithStrength(playBossNeedCost, 2);
        }

        #region 充值基座消耗
        /// <summary>
        /// 充值金币
        /// </summary>
        void CoinBuy(int sdkId)
        {
            // After a successful payment, CoinDiamondBuyBack handles the pack, the charge is
            // logged with type 0, as the diamond packs are, while item purchases log 1, and the
            // coin spend is retried with playBossNeedCost.
            Payment.self.SetBuy(sdkId, delegate
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                //消费数据统计
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
                ConsumeCoinCost(playBossNeedCost);
            });
        }
        /// <summary>
        /// 消费金币
        /// </summary>
        /// <param name="playCost">消费金币数量</param>
        private bool ConsumeCoinCost(int playCost)
        {
            // When SetUseCoin accepts the cost, this logs the consumption with the cost as the
            // goods id, saves, hides the panel and enters the stage; on false nothing here
            // changes.
            if (Data.self.SetUseCoin(playCost))
            {
                int shopType = 2;
                int goodsType = 2;
                int goodsId = playCost;
                int goodsNum = 1;
                int consumeType = 31;
                int consumeNum = 1;
                ConsumeLog consumeLog = new ConsumeLog(shopType, goodsType, goodsId, goodsNum, consumeType, consumeNum);
                Logment.self.setConsumeLog(consumeLog);
                Data.self.SetSaveData();
                // Hiding the panel fires OnDisable, which pops the registered close action before
                // the stage is entered.
                gameObject.SetActive(false);
                UiMgr.Self.CapterPanelTF.capterTF.CapterInWithStrength(playCost, 2);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 扫荡
        /// </summary>
        void Sweep(GameObject _listener, object _args, params object[] _params)
        {
            // Stored in a field because the confirm-panel delegate reads it when the player
            // confirms.
            sweepBossNeedCost = ChapterMgr.self.mainChapters[selectLevel].sweepDiamond;
            // A successful spend grants the sweep rewards at once through showGetAward; otherwise
            // the flow matches the diamond weapon purchase.
            if (!ConsumeDiamondCost(sweepBossNeedCost, true))
            {
                //二次确认购买
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(sweepBossNeedCost - Data.self.saveDiamond)), delegate
                    {
                        SweepDiamondBuy(sweepBossNeedCost, true);
                    }, null);
                }
                else
                {
                    SweepDiamondBuy(sweepBossNeedCost, true);
                }
            }
        }

        /// <summary>
        /// 充值钻石
        /// </summary>
        /// <param name="diamondNum">钻石数量</param>
        /// <param name="isSweep">true为扫荡false为购买武器</param>
        private void SweepDiamondBuy(int diamondNum, bool isSweep)
        {
            // Buys only the shortfall: needing 30 with 10 saved requests the pack for 20. The
            // callback then calls ConsumeDiamondCost again, and that call's result is not checked.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(diamondNum - Data.self.saveDiamond);
            Payment.self.SetBuy(sdkId, delegate
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                //消费数据统计
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
                ConsumeDiamondCost(diamondNum, isSweep);
            });
        }

        /// <summary>
        /// 钻石消费
        /// </summary>
        /// <param name="DiamondNum">消费钻石数量</param>
        /// <param name="isSweep">true为扫荡false为购买武器</param>
        private bool ConsumeDiamondCost(int DiamondNum, bool isSweep)
        {
            // On success, shopType is 30 for a sweep or the weapon's item id for this hero and
            // slot; consumeType copies shopType, and goodsId records the diamond count.
            if (Data.self.SetUseDiamond(DiamondNum))
            {
                int shopType;
                if (isSweep)
                {
                    shopType = 30;
                }
                else
                {
                    shopType = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[willShowWeaponI];
                }
                int goodsType = 1;
                int goodsId = DiamondNum;
                int goodsNum = 1;
                int consumeType = shopType;
                int consumeNum = 1;

                ConsumeLog consumeLog = new ConsumeLog(shopType, goodsType, goodsId, goodsNum, consumeType, consumeNum);
                Logment.self.setConsumeLog(consumeLog);

                // A sweep grants rewards and saves. A weapon purchase marks the slot owned, equips
                // it through weaponI and shows Buied. When isSweep and isWeapon are both false,
                // only the deduction and the log happen.
                if (isSweep)
                {
                    showGetAward();
                    Data.self.SetSaveData();
                }
                else
                {
                    if (isWeapon)
                    {
                        // Indexes with Data.self.curPlayerI directly, the value that
                        // setShowWeaponOrPet copied into curPlayerI.
                        Data.self._savePlayers[Data.self.curPlayerI].weaponI = willShowWeaponI;
                        Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[willShowWeaponI].isHave = true;
                        Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[willShowWeaponI].isTempUse = false;
                        Data.self.SetSaveData();
                        NotBuy.gameObject.SetActive(false);
                        Buied.gameObject.SetActive(true);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 扫荡奖励
        /// </summary>
        private void showGetAward()
        {
            int coinNum = 0;
            int diamondNum = 0;
            int petFoodNum = 0;

            // Each entry rolls its amount first, then JudgeDropThing decides whether it drops.
            // Amounts add to the saved totals, but the displayed number for a type keeps only the
            // last dropped entry of that type.
            for (int i = 0, count = ChapterMgr.self.mainChapters[selectLevel].winGains.Length; i < count; i++)//遍历每个配置
            {
                // The integer overload of Random.Range excludes maxNum, so min 5 and max 10 give 5
                // to 9.
                int thingNum = UnityEngine.Random.Range(ChapterMgr.self.mainChapters[selectLevel].winGains[i].minNum, ChapterMgr.self.mainChapters[selectLevel].winGains[i].maxNum);

                switch (ChapterMgr.self.mainChapters[selectLevel].winGains[i].thingType)
                {
                    case ChapterMgr.Chapter.ThingType.Coin:
                        if (JudgeDropThing(i))
                        {
                            Data.self.saveCoin += thingNum;
                            coinNum = thingNum;
                        }
                        break;
                    case ChapterMgr.Chapter.ThingType.Diamond:
                        if (JudgeDropThing(i))
                        {
                            Data.self.saveDiamond += thingNum;
                            diamondNum = thingNum;
                        }
                        break;
                    case ChapterMgr.Chapter.ThingType.PetFood:
                        if (JudgeDropThing(i))
                        {
                            Data.self.savePetFood += thingNum;
                            petFoodNum = thingNum;
                        }
                        break;
                }
            }
            // Saves once after all rewards are applied; ConsumeDiamondCost saves again after this
            // returns.
            Data.self.SetSaveData();
            // Each reward type is shown only when something of it dropped.
            if (coinNum > 0)
            {
                UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, coinNum);
            }
            if (diamondNum > 0)
            {
                UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, diamondNum);
            }
            if (petFoodNum > 0)
            {
                UiMgr.Self.achievePanel.showSendAchieve(achieveType.PetFood, petFoodNum);
            }
            // hideAchieve runs once, after any showSendAchieve call, and is skipped when nothing
            // dropped.
            if (coinNum > 0 || diamondNum > 0 || petFoodNum > 0)
            {
                UiMgr.Self.achievePanel.hideAchieve();
            }
        }

        /// <summary>
        /// 判断是否掉落
        /// </summary>
        /// <param name="i">配置的索引</param>
        /// <returns>true可以掉落</returns>
        private bool JudgeDropThing(int i)
        {
            // The integer Range(1, 100) yields 1 to 99, and the item drops when the roll is at or
            // below achiveMultiple × 100. For example, 0.3 gives a threshold of 30, so 30 of 99
            // rolls drop; 1 or more always drops, and 0 never does.
            int dropMultiple = UnityEngine.Random.Range(1, 100);
            if (dropMultiple <= ChapterMgr.self.mainChapters[selectLevel].winGains[i].achiveMultiple * 100f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        void Close(GameObject _listener, object _args, params object[] _params)
        {
            // Deactivating fires OnDisable, which removes the close action that OnEnable
            // registered.
            gameObject.SetActive(false);
        }
    }
}
