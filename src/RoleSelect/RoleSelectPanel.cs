/*
 * Controls the role-select screen around MovePlayer's carousel. Awake wires the next and back
 * buttons and copies the shop and pop-up switches into UiMgr. OnEnable registers the screen on
 * UiMgr's position and back-action lists, starts tutorials, and offers gifts and the daily VIP
 * diamonds. OnDisable pops those entries and settles which fighter index stays saved. GoNext
 * routes by open panels, chapter and ownership: it closes, starts the tutorial chapters, goes on
 * to weapon select, or buys a fighter or skin. A fighter bought through Payment is granted by
 * DataProcess, which also refreshes the carousel.
 */
using UnityEngine;
using DG.Tweening;
using System;
namespace RoleSelect
{
    public class RoleSelectPanel : MonoBehaviour
    {
        public MovePlayer movePlayer;
        public int[] PlayerItemId;
        public Transform WeaponUnlock;
        public Transform PetBtn;
        /// <summary>
        /// Only Awake clears this flag, so the Dead tutorial step in GameTech fires at most once
        /// for each lifetime of this component.
        /// </summary>
        bool IsCheckTeach;
        public AudioClip GreatAudioClip, NextAudioClip;
        public Transform cameraTF;
        public GameObject next, back;
        public BagsCtl bagsCtl;
        public Transform pet_tipTF;
        public UpgradeBtn upgradeBtn;
        public int[] player_sdkId;
        public int[] skinPrice;
        public int[] skinItemId;
        public ChangeSkin changeSkin;
        public property pro;
        static Action hf;

        void Awake()
        {
            EventTriggerListener.Get(next).SetEventHandle(EnumTouchEventType.OnClick, GoNext);

            EventTriggerListener.Get(back).SetEventHandle(EnumTouchEventType.OnClick, Back);

            IsCheckTeach = false;

            // On a flagged channel every pop-up and bag offer is turned off and purchases always
            // need a second confirmation. Otherwise each switch follows AldeniaManager.
            if (AldeniaManager.self.JudgeChannel())
            {
                UiMgr.Self.IsSecondSure = true;

                UiMgr.Self.IsCanPopUp = false;
                UiMgr.Self.IsCanBuyPlayerGift = false;
                UiMgr.Self.isShowBagsInWin = false;
                UiMgr.Self.isShowBuyAfterUse = false;
                UiMgr.Self.isShowRMBAfterDead = false;
                UiMgr.Self.isShowLimitInWin = false;
                UiMgr.Self.isShowLimitInWeapon = false;
                UiMgr.Self.isShowWGFirstBuy = false;
                UiMgr.Self.isShowWeaponTeach = false;
                UiMgr.Self.isShowBtnInWin = false;
                UiMgr.Self.isRoleShowSgPanal = false;
                UiMgr.Self.isShowPetBag = false;
                UiMgr.Self.isShowWeaponBag = false;
                UiMgr.Self.isLevelShowSgPanal = false;
                UiMgr.Self.isShowSmallPriceBag = false;
                UiMgr.Self.isStringentPrice = true;
            }
            else
            {
                UiMgr.Self.IsCanPopUp = AldeniaManager.self.IsCanPopUp;
                UiMgr.Self.IsSecondSure = AldeniaManager.self.IsSecondSure;

                UiMgr.Self.IsCanBuyPlayerGift = AldeniaManager.self.IsPlayerGift;
                UiMgr.Self.isShowBagsInWin = AldeniaManager.self.IsShowInGame;
                UiMgr.Self.isShowBuyAfterUse = AldeniaManager.self.IsShowInGame;
                UiMgr.Self.isShowRMBAfterDead = AldeniaManager.self.IsShowInGame;
                UiMgr.Self.isShowLimitInWin = true;
                UiMgr.Self.isShowLimitInWeapon = true;
                UiMgr.Self.isShowWGFirstBuy = true;
                UiMgr.Self.isShowWeaponTeach = true;
                UiMgr.Self.isShowBtnInWin = true;
                UiMgr.Self.isRoleShowSgPanal = AldeniaManager.self.IsRoleShowSgPanal;
                UiMgr.Self.isShowPetBag = AldeniaManager.self.IsShowPetBag;
                UiMgr.Self.isShowWeaponBag = AldeniaManager.self.IsShowWeaponBag;
                UiMgr.Self.isLevelShowSgPanal = AldeniaManager.self.IsLevelShowSgPanal;
                UiMgr.Self.isShowSmallPriceBag = AldeniaManager.self.isShowSmallPriceBag;
                UiMgr.Self.isStringentPrice = AldeniaManager.self.IsStringentPrice;
            }
            // From chapter First on, the seven panel gets its check each time this component
            // wakes.
            if (Data.self.savePassChapterI >= (int)CapterLevel.First)
                UiMgr.Self.seven.JudegShowSeven();
        }
        void Update()
        {
            // Runs every frame so the pet tip at pet_tipTF stays current.
            Data.self.showPetTip(pet_tipTF);
        }
        void OnEnable()
        {
            // OnDisable removes the last entry of both lists, so these two pushes must still be
            // last when the panel closes. The back action simply runs Back.
            UiMgr.Self.UiPos.Add(LogUiPos.selectRole);
            UiMgr.Self.PanelAction.Add(() =>
           {
               Back(this.gameObject, null);
           });
            // GameTech is handed to Tool.SetCoroutine with 0 as its last argument instead of being
            // called inline.
            Tool.SetCoroutine(this, () =>
            {
                GameTech();
            }, 0);

            if (Data.self.saveIsWeaponUnlock)
                this.WeaponUnlock.gameObject.SetActive(true);
            else
            {
                this.WeaponUnlock.gameObject.SetActive(false);
            }

            // From chapter 2 on, the first visit sets and saves saveIsFirstPassThreeCapter, so
            // this extra seven-panel check happens once.
            if (Data.self.savePassChapterI >= 2)
            {
                if (!Data.self.saveIsFirstPassThreeCapter)
                {
                    Data.self.saveIsFirstPassThreeCapter = true;
                    Data.self.SetSaveData();

                    UiMgr.Self.seven.JudegShowSeven();
                }
            }


            // A gift is offered only from chapter First on, while the seven panel is hidden and
            // the chapter is not 4. ShowGift is the fallback when ShowFreeBag0 returns false.
            if (Data.self.savePassChapterI >= (int)CapterLevel.First &&
                     !UiMgr.Self.seven.gameObject.activeSelf && Data.self.savePassChapterI != 4)
                if (!UiMgr.Self.doubleGift.ShowFreeBag0())
                    UiMgr.Self.ShowGift();

            UiMgr.Self.sgPanel.beShowSg = false;
            ShowVipAward();

            // The skin switch appears only from chapter First on.
            if (Data.self.savePassChapterI < (int)CapterLevel.First)
                changeSkin.gameObject.SetActive(false);
            else
                changeSkin.gameObject.SetActive(true);
        }

        /// <summary>
        /// Daily VIP diamonds are keyed on the year and DayOfYear (year * 1000 + day), so only the
        /// same date of the same year blocks a repeat. isVipReward is saved before showLoadReward
        /// consumes it.
        /// </summary>
        public void ShowVipAward()
        {
            // All four checks must pass: chapter First or later, VIP3 saved, game panel hidden
            // with chapter not 4, and a stored day key that differs from today's.
            if (Data.self.savePassChapterI >= (int)CapterLevel.First)
                if (Data.self.saveIsVip3)
                    if (!UiMgr.Self.gamePanel.gameObject.activeSelf && Data.self.savePassChapterI != 4)
                        if (Data.self.saveGotVipAwardDay != DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear)
                        {
                            Data.self.isVipReward = true;
                            Data.self.SetSaveData();

                            UiMgr.Self.roleSelectPanel.showLoadReward();
                        }
        }
        void OnDisable()
        {
            // Stops any fighter voice started by MovePlayer.
            Data.self.speakAS.Stop();
            if (UiMgr.Self.UiPos.Count > 0)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count > 0)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);

            // The pet button comes back when the panel closes over the game, win or chapter panel.
            if (UiMgr.Self.gamePanel.gameObject.activeSelf || UiMgr.Self.GameWinPanelTF.gameObject.activeSelf || UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
            {
                this.PetBtn.gameObject.SetActive(true);
            }
            // The index fix-ups run in order, and a later one overrides an earlier one. An unowned
            // fighter from chapter First on falls back to GetMaxHavaPlayer. Chapter 4 with Mars
            // unowned forces Mars. An open game panel restores the index held on entry.
            if ((int)Data.self._savePlayers[Data.self.curPlayerI].level <= 0 &&
                Data.self.savePassChapterI >= (int)CapterLevel.First)
            {
                Data.self.curPlayerI = GetMaxHavaPlayer();
            }
            if (Data.self.savePassChapterI == 4 && Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
            {

                Data.self.curPlayerI = (int)MechaID.Mars;
            }
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
                Data.self.curPlayerI = movePlayer.PlayerIEnter;

            // Back in the game, the skin flag follows the skin the in-game Player is really using.
            if (UiMgr.Self.gamePanel.gameObject.activeSelf && Player.self != null)
            {
                Data.self.isCurNew = Player.self.isNewSkin;
            }
        }
        int GetMaxHavaPlayer()
        {
            // Scans indexes 3 down to 1 and returns the first owned one. Index 0 is never checked
            // and is the fallback. Levels 1, 0, 2, 0 give 2.
            for (int i = 3; i > 0; i--)
            {
                if ((int)Data.self._savePlayers[i].level > 0)
                {
                    return i;
                }
            }
            return 0;
        }
        #region
        void GameTech()
        {
            // Before chapter Start, plays the Start tutorial. Before First, plays PlayerUp until
            // saveIsPlayerUp is set, then SecondCapter while out of the game. In chapter 4 with
            // Mars unowned, plays TeachMars.
            if (Data.self.savePassChapterI < (int)CapterLevel.Start)
            {
                Data.self.SetPlaySpeakAC(NextAudioClip);
                UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Start);
            }
            else if (Data.self.savePassChapterI < (int)CapterLevel.First)
            {
                if (!Data.self.saveIsPlayerUp)
                {
                    UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.PlayerUp);
                }
                else if (!UiMgr.Self.gamePanel.gameObject.activeSelf)
                {
                    Data.self.SetPlaySpeakAC(UiMgr.Self.SelectRoleAudioClip);
                    UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.SecondCapter);
                }
            }
            else if (!UiMgr.Self.gamePanel.gameObject.activeSelf && Data.self.savePassChapterI == 4 && Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
            {
                Data.self.SetPlaySpeakAC(UiMgr.Self.SelectRoleAudioClip);
                UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.TeachMars);
            }

            // Checked after the chapter branch, so a Dead tutorial step still pending is advanced
            // on top of any tutorial just started.
            if (!IsCheckTeach && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
            {
                IsCheckTeach = true;
                Data.self.SetPlaySpeakAC(UiMgr.Self.BeforeUpgradeAudioClip);
                UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
            }
        }
        void GoNext(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);

            // Read once from the fighter on show, before any branch changes Data.self.curPlayerI.
            int level = (int)Data.self._savePlayers[Data.self.curPlayerI].level;
            // Branch order matters. Open game, chapter or win panels only close this screen,
            // before any chapter or ownership rule is looked at.
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                if (UiMgr.Self.teachPanel.isTeaching && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
                {
                    UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
                }

                this.gameObject.SetActive(false);
                return;
            }
            else if (UiMgr.Self.CapterPanelTF.gameObject.activeSelf || UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
                return;
            }
            // Before chapter Start the screen jumps straight into chapter Start. At chapter Start,
            // XiaoCheng is given weapon index 1 before the chapter list opens.
            if (Data.self.savePassChapterI < (int)CapterLevel.Start)
            {
                this.gameObject.SetActive(false);
                UiMgr.Self.CapterPanelTF.capterTF.SelectChapter(this.gameObject, null, (int)CapterLevel.Start);
            }
            else if (Data.self.savePassChapterI == (int)CapterLevel.Start)
            {
                this.gameObject.SetActive(false);
                Data.self._savePlayers[(int)MechaID.XiaoCheng].weaponI = 1;
                Data.self.SetSaveData();

                UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
            }
            else if (Data.self.savePassChapterI == 4 && Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
            {
                this.gameObject.SetActive(false);
                // Chapter 4 with Mars unowned gives Mars weapon index 3 and goes to the chapter
                // list without buying it.
                Data.self._savePlayers[(int)MechaID.Mars].weaponI = 3;
                Data.self.SetSaveData();

                UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
            }
            /////已有角色//////////////
            else if (level > 0)
            {
                // A fighter other than Mars, shown with the new skin and not bought, asks for
                // skinPrice diamonds. Confirming calls upgradeBtn.BuySkin. Declining saves
                // GetBestPlayer as the index, clears isCurNew and goes on to weapon select.
                if (Data.self.isCurNew && !Data.self._savePlayers[Data.self.curPlayerI].isBuySkin && Data.self.curPlayerI < (int)MechaID.Mars)
                {
                    int price = skinPrice[Data.self.curPlayerI];
                    string text = "当前人物未进化，是否花费" + price + "钻石进化？";
                    string hint_text = "购买";
                    UiMgr.Self.tipMessage.showTips(text, hint_text, () =>
                    {
                        upgradeBtn.BuySkin(this.gameObject, null);
                    }, () =>
                    {
                        Data.self.curPlayerI = GetBestPlayer();     //换回最好的已有角色
                        Data.self.SetSaveData();
                       
                        PageLog log = new PageLog();
                        log.type = 2;
                        log.OriPage = "选人界面";
                        log.GoalPage = "武器选择界面";
                        log.remark = UiMgr.Self.uId;
                        Logment.self.setPageGoto(log);

                        Data.self.isCurNew = false;
                        this.gameObject.SetActive(false);
                        UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
                    });
                }
                else
                {

                    // Logs the move to weapon select before switching panels.
                    PageLog log = new PageLog();
                    log.type = 2;
                    log.OriPage = "选人界面";
                    log.GoalPage = "武器选择界面";
                    log.remark = UiMgr.Self.uId;
                    Logment.self.setPageGoto(log);

                    this.gameObject.SetActive(false);
                    UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
                }
            }
            ///未有角色购买///
            else
            {
                // With player gifts on, each unowned fighter opens its own panel. Only Mars also
                // logs the page change, and its origin page is set only while this panel is
                // active.
                if (UiMgr.Self.IsCanBuyPlayerGift)
                {

                    if (Data.self.curPlayerI == (int)MechaID.XiaoCheng)
                        UiMgr.Self.xcPanel.OpenPanel(false);
                    else if (Data.self.curPlayerI == (int)MechaID.XiaoGuo)
                        UiMgr.Self.xgPanel.OpenPanel(false);

                    else if (Data.self.curPlayerI == (int)MechaID.Mars)
                    {
                        PageLog log = new PageLog();
                        log.type = 2;
                        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                            log.OriPage = "选人界面";
                        log.GoalPage = "果宝战神合成界面";
                        log.remark = UiMgr.Self.uId;
                        Logment.self.setPageGoto(log);

                        UiMgr.Self.gbPanel.gameObject.SetActive(true);
                    }

                }
                else
                {
                    // The shown price comes from ReadData.self.DicData under the same sdk id that
                    // Buy uses. Declining shows GetBestPlayer in the carousel but buys nothing.
                    int sdkId = player_sdkId[Data.self.curPlayerI];
                    if (UiMgr.Self.IsSecondSure)
                    {
                        float price = ReadData.self.DicData[UiMgr.Self.roleSelectPanel.player_sdkId[Data.self.curPlayerI]].Price;
                        string playerName = Data.self.curPlayerI == (int)MechaID.Mars ? "果宝战神" :
                                            Data.self.curPlayerI == (int)MechaID.XiaoGuo ? "小果战宝" : "香橙战宝";
                        string text = "是否花费" + price + "元购买" + playerName;
                        string hint_text = "<size=33>" + price + "</size>元购买";
                        UiMgr.Self.tipMessage.showTips(text, hint_text, () =>
                        {
                            Buy(sdkId);
                        }, () =>
                        {
                            UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(GetBestPlayer());
                        });
                    }
                    else
                    {
                        Buy(sdkId);
                    }
                }
            }
        }
        /// <summary>
        /// ///取已有角色中最好那一个
        /// </summary>
        /// <returns></returns>
        int GetBestPlayer()
        {
            // Checks indexes 2 down to 0, so Mars at index 3 is never returned. With no owned
            // fighter it returns 0.
            for (int i = 2; i >= 0; i--)
            {
                if ((int)Data.self._savePlayers[i].level >= 1)
                    return i;
            }
            return 0;
        }
        void Buy(int sdkid)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);

            // DataProcess and the charge log run from the callback given to SetBuy, not directly
            // after this call.
            Payment.self.SetBuy(sdkid, () =>
            {
                DataProcess();

                ChargeLog chargeLog = new ChargeLog(sdkid, 0);
                Logment.self.setCharge(chargeLog);
            });
        }
        /// <summary>
        /// ///数据处理
        /// </summary>
        void DataProcess()
        {
            // A fighter is lifted to level 1 only if its level is 0 or below, so a higher level is
            // kept. XiaoCheng and XiaoGuo each also get two SP grants and a buy sound.
            if (Data.self.curPlayerI == (int)MechaID.XiaoCheng)
            {
                if ((int)Data.self._savePlayers[(int)MechaID.XiaoCheng].level <= 0)
                    Data.self._savePlayers[(int)MechaID.XiaoCheng].level = 1;
                Data.self.addSP(Data.Temp_SP.XC);
                Data.self.addSP(Data.Temp_SP.CM);
                UiMgr.Self.PlayBuyAudio((int)MechaID.XiaoCheng);
            }
            else if (Data.self.curPlayerI == (int)MechaID.XiaoGuo)
            {
                if ((int)Data.self._savePlayers[(int)MechaID.XiaoGuo].level <= 0)
                    Data.self._savePlayers[(int)MechaID.XiaoGuo].level = 1;
                Data.self.addSP(Data.Temp_SP.XG);
                Data.self.addSP(Data.Temp_SP.PT);
                UiMgr.Self.PlayBuyAudio((int)MechaID.XiaoGuo);
            }
            else
            {
                // Any other index is treated as Mars. Mars also gets weapon slot 1 and its
                // carousel refresh happens in showAniHT's callback.
                if ((int)Data.self._savePlayers[(int)MechaID.Mars].level <= 0)
                    Data.self._savePlayers[(int)MechaID.Mars].level = 1;
                Data.self._savePlayers[(int)MechaID.Mars].saveWeapons[1].isHave = true;
                UiMgr.Self.roleSelectPanel.showAniHT();
            }
            Data.self.SetSaveData();

            // Fighters below Mars are shown again without audio so the carousel reflects the new
            // ownership.
            if (Data.self.curPlayerI < (int)MechaID.Mars)
                UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(Data.self.curPlayerI, false);
        }
        void Back(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            // The Dead tutorial step is advanced on every Back, whichever way the panel closes.
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
            if (UiMgr.Self.gamePanel.gameObject.activeSelf || UiMgr.Self.CapterPanelTF.gameObject.activeSelf || UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                // The start panel opens only when no game, chapter or win panel is behind this
                // one.
                this.gameObject.SetActive(false);
                UiMgr.Self.startPanel.gameObject.SetActive(true);
            }
        }

        #endregion
        #region
        public void showLoadReward()
        {
            // Acts only after ShowVipAward has set isVipReward. Clearing the flag first means a
            // second call returns at once. Storing the day key stops another grant the same day.
            if (!Data.self.isVipReward)
                return;
            Data.self.isVipReward = false;
            Data.self.saveGotVipAwardDay = DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear;
            Data.self.saveDiamond += 50;
            Data.self.SetSaveData();

            UiMgr.Self.gamerewardPanel.setRewardItem(GameRewardPanel.Temp_reward.ZS);
            UiMgr.Self.gamerewardPanel.setText("钻石X50");
            UiMgr.Self.gamerewardPanel.gameObject.SetActive(true);
        }
        public void showAniHT()
        {
            // The callback shows the current fighter again without audio once the reward panel
            // reports its animation. The panel is activated after the callback is registered.
            UiMgr.Self.gamerewardPanel.showGBHTAni(() =>
            {
                UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(Data.self.curPlayerI, false);
            });
            UiMgr.Self.gamerewardPanel.gameObject.SetActive(true);

        }

        #endregion
    }
}
