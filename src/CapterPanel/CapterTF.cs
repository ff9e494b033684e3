/*
 * Handles the chapter buttons and entry into a level. A click records the chapter in
 * selectChapterI; Boss chapters go to BossChapter, normal ones to CapterInWithStrength. That
 * method first checks for a data update pack, then strength, then spends, saves and loads the
 * level. When strength is short, a confirm dialog leads to BuyStrength. If diamonds are short too,
 * DiamondBuy runs a payment whose callback calls BuyStrength again, and each success re-enters
 * CapterInWithStrength.
 */
using System;
using UnityEngine;

namespace CapterPanel
{
    /// <summary>
    /// 关卡列表与进关：已解锁到 savePassChapterI + 1 的关卡按钮显示，点普通关直接花体力进关，
    /// 点 Boss 关先打开 BossChapter 面板（进关、扫荡）。体力不足时用钻石买体力；
    /// 需要数据更新包的关卡先下载更新包，不进关。
    /// </summary>
    public class CapterTF : MonoBehaviour
    {
        public GameObject[] chapterBtns;    //按关卡序号排列
        public BossChapter bossChapter;
        public int strengthCost;            //普通关每次进关消耗的体力
        public int buyStrengthNum;          //一次购买的体力
        public int buyStrengthDiamond;      //一次购买体力的钻石价格

        /// <summary>
        /// Set by SelectChapter and read by every later step, so entry, logging and the update
        /// check all act on the last chapter picked.
        /// </summary>
        private int selectChapterI;

        void Awake()
        {
            for (int i = 0; i < chapterBtns.Length; i++)
            {
                // The index i is passed as an extra parameter and comes back as _params[0] in
                // SelectChapter.
                EventTriggerListener.Get(chapterBtns[i]).SetEventHandle(EnumTouchEventType.OnClick, SelectChapter, i);
            }
        }

        void OnEnable()
        {
            ShowChapters();
        }

        /// <summary>只显示已解锁的关卡</summary>
        void ShowChapters()
        {
            for (int i = 0; i < chapterBtns.Length; i++)
            {
                // For example, savePassChapterI -1 shows only button 0, and 2 shows buttons 0 to
                // 3, including the next unplayed chapter.
                chapterBtns[i].SetActive(i <= Data.self.savePassChapterI + 1);
            }
        }

        /// <summary>
        /// 选关：_params[0] 为关卡序号。Boss 关打开 Boss 面板，普通关直接花体力进关。
        /// </summary>
        public void SelectChapter(GameObject _listener, object _args, params object[] _params)
        {
            selectChapterI = (int)_params[0];
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
            if (ChapterMgr.self.mainChapters[selectChapterI].isBoss)
            {
                UiMgr.Self.CapterPanelTF.gameObject.SetActive(true);
                bossChapter.OpenBossPanel(selectChapterI);
            }
            else
            {
                CapterInWithStrength(strengthCost, 1);
            }
        }

        /// <summary>打开选关界面</summary>
        public void goSelectChapter()
        {
            UiMgr.Self.CapterPanelTF.gameObject.SetActive(true);
        }

        /// <summary>
        /// 打开选关界面并打开已解锁的最后一个 Boss 关（刷宠物口粮）；还没有解锁的 Boss 关时只打开选关界面。
        /// </summary>
        public void goBossChapter()
        {
            goSelectChapter();
            // Starts at the highest unlocked chapter, clamped to the last button, and walks down.
            // With 2 passed it checks 3, 2, 1 and 0 and opens the first Boss chapter found. If
            // none is found, only the select screen stays open.
            for (int i = Math.Min(Data.self.savePassChapterI + 1, chapterBtns.Length - 1); i >= 0; i--)
            {
                if (ChapterMgr.self.mainChapters[i].isBoss)
                {
                    SelectChapter(gameObject, null, i);
                    return;
                }
            }
        }

        /// <summary>
        /// 花 cost 体力进入选中的关卡。type：1 普通关（选关界面），2 Boss 关（Boss 面板）。
        /// 需要更新包的关卡先提示下载；体力不足时提示用钻石购买体力，买到后再进关。
        /// </summary>
        public void CapterInWithStrength(int cost, int type)
        {
            UpdateGame updateGame = UiMgr.Self.CapterPanelTF.updateGame;
            // The update check comes first, so a chapter that needs the pack never spends
            // strength.
            if (updateGame.GetIsNeedDataUpdate(selectChapterI))
            {
                UiMgr.Self.tipMessage.showDownLoadTips("进入该关卡需要下载数据更新包，是否下载？", () =>
                {
                    updateGame.SetDataUpdate();
                });
                return;
            }

            // When strength is short nothing is spent. The dialog offers buyStrengthNum for
            // buyStrengthDiamond, and confirming goes through BuyStrength.
            if (Data.self.saveStrength < cost)
            {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                UiMgr.Self.secondSurePanel.setProperty(secondSureType.Strength, new int[] { buyStrengthNum, buyStrengthDiamond }, () =>
                {
                    BuyStrength(cost, type);
                });
                return;
            }

            // 体力满时不再恢复：花掉后恢复时间从现在算起
            if (Data.self.saveStrength >= (Data.self.saveIsVip3 ? 40 : 20))
                Data.self.saveStrengthAddTm = (DateTime.Now.Ticks / 10000000).ToString();
            // Strength and the chosen chapter are saved before the level loads.
            Data.self.saveStrength -= cost;
            Data.self.curChapterI = selectChapterI;
            Data.self.SetSaveData();

            // Type 2 came from the Boss panel, so that panel is closed as well.
            if (type == 2)
            {
                bossChapter.gameObject.SetActive(false);
            }
            UiMgr.Self.CapterPanelTF.gameObject.SetActive(false);

            UiMgr.Self.goIntoLevel(selectChapterI);
            UiMgr.Self.StartCheckTime();
        }

        /// <summary>钻石买体力后再进关；钻石不足时先买钻石包</summary>
        void BuyStrength(int cost, int type)
        {
            // After the purchase, CapterInWithStrength runs again and checks strength anew. If the
            // cost is above the new total, the player is asked to buy again.
            if (Data.self.SetUseDiamond(buyStrengthDiamond))
            {
                Data.self.saveStrength += buyStrengthNum;
                Data.self.SetSaveData();
                ConsumeLog consumeLog = new ConsumeLog();
                consumeLog.consumeDiamond = buyStrengthDiamond;
                consumeLog.consumeItem = "体力_" + buyStrengthNum;
                consumeLog.capterLevel = selectChapterI + 1;
                consumeLog.capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
                Logment.self.setConsumeLog(consumeLog);
                CapterInWithStrength(cost, type);
            }
            else
            {
                // Passes the diamond shortfall: a price of 50 with 30 held asks for 20.
                int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(buyStrengthDiamond - Data.self.saveDiamond);
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                    {
                        DiamondBuy(sdkId, cost, type);
                    });
                }
                else
                {
                    DiamondBuy(sdkId, cost, type);
                }
            }
        }

        void DiamondBuy(int sdkId, int cost, int type)
        {
            // The payment callback credits the diamond goods, logs the charge, then retries
            // BuyStrength, which checks diamonds again.
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
                BuyStrength(cost, type);
            });
        }
    }
}
