/*
 * Title screen panel that reveals its buttons 2.5 seconds after each enable, then, when online,
 * either sends an activity report or offers a gift. Start sets background music, shows the user
 * id, and initialises Payment's operator or, when offline, opens onLineBag. It also records
 * channel and carrier flags. OnEnable and OnDisable keep UiMgr.Self.UiPos and PanelAction balanced
 * and hide the buttons again. The start button hands over to role selection, and the close button
 * asks Payment to exit.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
namespace Start
{
    public class StartPanel : MonoBehaviour
    {
        public ButtonClick buttonClick;
        public Transform AboutPanel, HelpPanel,CdKeyPanel;
        public Text uidText;
        public Transform StartBtn, SetBtn, CloseBtn;
        public OnLineBag onLineBag;
        public Activity activity;
        public Mail mail;
        public Transform btn360;
        bool isShowed = false;
        /// <summary>
        /// isShowed is reset only here, so the activity report in ShowStart is sent at most once
        /// per panel instance, and later enables fall through to the gift branch.
        /// </summary>
        void Awake()
        {
            EventTriggerListener.Get(CloseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, SetExitGame);
            EventTriggerListener.Get(StartBtn.GetChild(0).gameObject).SetEventHandle(EnumTouchEventType.OnClick, StartGame);
            EventTriggerListener.Get(btn360.GetChild(0).gameObject).SetEventHandle(EnumTouchEventType.OnClick, SetLandScape);
            isShowed = false;
        }

        void Start()
        {
            Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
            UiMgr.Self.uId = AldeniaManager.self.GetUserId();
            uidText.text = "玩家ID：" + UiMgr.Self.uId;
            if (Payment.self.GetIsHavaInternet())
            {
                 Payment.self.InitOperator();
            }
            else onLineBag.gameObject.SetActive(true);
            UiMgr.Self.isCanShowBigCharge = Payment.self.GetPayType().Contains("CHANNEL"); //不是计费点支付是大额
            UiMgr.Self.isLogin360 = false;
            AldeniaManager.self.JudgeChannel();
            if (Payment.self.GetIsCT() || UiMgr.Self.isDianXin)//电信都解禁面具
            {
                Data.self.saveBuyThLib = true;
                Data.self.SetSaveData();
            }
        }
        /// <summary>
        /// Pushes a start-screen marker and an exit action. OnDisable pops one of each from the
        /// end, so each is this panel's own only while panels close in reverse order of opening.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(ShowStart());
            UiMgr.Self.UiPos.Add(LogUiPos.start);
            UiMgr.Self.PanelAction.Add(() => { SetExitGame(gameObject, null, null); });
        }
        void OnDisable()
        {
            if (UiMgr.Self.UiPos.Count >= 1)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            // Buttons are hidden so ShowStart's delay plays again on the next enable. If the panel
            // is disabled within 2.5 seconds, Unity stops the coroutine.
            StartBtn.gameObject.SetActive(false);
            SetBtn.gameObject.SetActive(false);
            CloseBtn.gameObject.SetActive(false);
            btn360.gameObject.SetActive(false);
            mail.gameObject.SetActive(false);
            activity.gameObject.SetActive(false);
        }

        IEnumerator ShowStart()
        {
            yield return new WaitForSeconds(2.5f);
            StartBtn.gameObject.SetActive(true);
            SetBtn.gameObject.SetActive(true);
            CloseBtn.gameObject.SetActive(true);
            mail.gameObject.SetActive(true);
            activity.gameObject.SetActive(true);
            // The landscape button appears only in QHO builds, when SanLiuLing exists and the
            // player is not yet logged in there.
            if (Data.self.buildType == BuildType.QHO)
            {
                if (SanLiuLing.self != null && !UiMgr.Self.isLogin360)
                    btn360.gameObject.SetActive(true);
            }
            if (Payment.self.GetIsHavaInternet())
            {
                // Example: with saveYiMao false, the first showing sends the report. On a later
                // enable isShowed is true, so the free bag is tried, and if ShowFreeBag0 returns
                // false the gift panel opens.
                if (!Data.self.saveYiMao && !isShowed)
                {
                        isShowed = true;
                        getPublicMessage();
                }
                else
                {
                    if (!UiMgr.Self.doubleGift.ShowFreeBag0())
                    {
                        UiMgr.Self.ShowGift(true);
                    }
                }
            }
        }

        void StartGame(GameObject _listener, object _args, params object[] _params)
        {
            gameObject.SetActive(false);
            UiMgr.Self.sgPanel.beShowSg = true;
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
        }
        void SetExitGame(GameObject _listener, object _args, params object[] _params)
        {
            Payment.self.ExitGame();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
        }
        public void HideBtn360()
        {
            btn360.gameObject.SetActive(false);
        }
        public void SetLandScape(GameObject _listener, object _args, params object[] _params)
        {
            SanLiuLing.self.SetLandScape();
        }

        public void Login()
        {
            AnZhi.self.Login();
        }

        /// <summary>
        /// Reports progress: day and total pay amounts, the 1-based chapter, and an item string
        /// built from the role's item id, level and saveBeStrongNum. Example: curPlayerI 1 at level
        /// 10 with saveBeStrongNum 4 gives 6_1_10,3_4_0.
        /// </summary>
        void getPublicMessage()
        {
            AldeniaManager.self.setActivityUI(0, Data.self.saveDayPayRmbNum,
                Data.self.saveAllPayRmbNum, Data.self.savePassChapterI + 1, GetCurPlayerItemID()+ "_1_" + Data.self._savePlayers[Data.self.curPlayerI].level + ",3_"+ Data.self.saveBeStrongNum + "_0");
            AldeniaManager.self.getAcyivityUI();
        }
        /// <summary>
        /// Maps role index 0, 1, 2, 3 to item ids 5, 6, 7, 35. Any other index logs an error and
        /// returns -1.
        /// </summary>
        int GetCurPlayerItemID()
        {
            int intPlayer = Data.self.curPlayerI;
            int intPlayerItemID = -1;
            switch (intPlayer)
            {
                case 0:
                    intPlayerItemID = 5;
                    break;
                case 1:
                    intPlayerItemID = 6;
                    break;
                case 2:
                    intPlayerItemID = 7;
                    break;
                case 3:
                    intPlayerItemID = 35;
                    break;
            }
            if (intPlayerItemID < 0)
                Debug.Log("Data.self.curPlayerI is error!");
            return intPlayerItemID;
        }
    }
}
