/*
 * In-chapter HUD that drives the player from touch input and decides the chapter's outcome.
 * SetBeginRun or StartAttack arms it. Update then ticks skill cooldowns, maps held buttons to
 * Player calls by mode, refreshes HP, combo and item counts, counts down a timed weapon trial and
 * checks win or fail goals. Weapon trials go PickUpWeapon, then setFreeUseWeaponLimit arms the
 * limit, EndFreeUse reopens pickUpPanel for purchase, and ChangeWeapon(false) hands the borrowed
 * weapon back. Pause and the back key share UiMgr's UiPos and PanelAction lists, pushed and popped
 * in pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamePanel
{
    /// <summary>
    /// 一把武器的两个技能图标。
    /// </summary>
    [Serializable]
    public class WeaponSkillSprite
    {
        public Sprite FirstSkillSprite;
        public Sprite SecondSkillSprite;
    }

    /// <summary>
    /// 一个主角各武器（从武器1起）的技能图标。
    /// </summary>
    [Serializable]
    public class PlayerSkillSprite
    {
        /// <summary>
        /// Indexed by weapon number minus one, since weapon 0 has no entry; see ChangeWeapon.
        /// </summary>
        public WeaponSkillSprite[] weaponSkillSprite;
    }

    /// <summary>
    /// 章节中的操作界面：按模式显示的按钮（攻击模式：左右移动、双击冲刺、攻击；跑酷模式：自动前进、跳跃、
    /// 奔跑攻击）、带冷却的技能键、暂停、生命与连击、星级任务、章节目标（击杀数、波数、Boss、限时）、
    /// 拾取武器的试用与试用结束后的购买。
    /// </summary>
    public class GamePanel : MonoBehaviour
    {
        public ChapterGoal chapterGoal;
        public TaskShow taskShow;
        public ChuChang chuChang;
        public GameFail gameFail;
        public WeaponBtn WeaponBtn;

        public Transform attackModeTF;  //攻击模式的按钮
        public Transform runnerModeTF;  //跑酷模式的按钮
        public HoldBtn[] moveBtns;      //0向左，1向右
        public HoldBtn attackBtn;
        public HoldBtn runAttackBtn;
        public GameObject jumpBtn;
        /// <summary>
        /// Compared against Tool.time, e.g. presses at 5.0 and 5.25 on the same key sprint with the
        /// default 0.3.
        /// </summary>
        public float sprintClickTm = 0.3f;  //此时间内再按同一移动键则冲刺

        public GameObject[] skillBtns;
        /// <summary>
        /// Only slots 1 and 2 are swapped by ChangeWeapon; other slots keep their inspector
        /// sprites.
        /// </summary>
        public Image[] skillImages;     //技能图标，1、2随武器变化
        public Image[] skillCdImages;   //冷却遮罩
        /// <summary>
        /// Awake sizes skillIsInCD from this array, and Update indexes skillCdImages with the same
        /// index, so that array needs at least this many entries.
        /// </summary>
        public float[] skillCdTimes;    //各技能冷却时间
        public GameObject beStrongBtn;  //强化键：用掉一个强化道具（Data.saveBeStrongNum）
        public Text beStrongNumText;

        public GameObject stopBtn;
        public Transform pausePanel;
        public GameObject continueBtn;

        public Image hpImage;
        public Text comboText;
        public Transform beAttackTF;    //受击时的红屏
        public float beAttackShowTm = 0.3f;
        public Transform vipReliveTF;   //VIP自动复活提示
        public float vipReliveShowTm = 2f;
        public Transform freeUseTF;     //武器试用中
        public Text freeUseText;        //限时试用的剩余秒数

        public PlayerSkillSprite[] playerSkillSprite;
        public string[] petSkill;       //各宠物技能说明

        /// <summary>
        /// 各技能剩余冷却秒数，不大于0可释放。
        /// </summary>
        [NonSerialized]
        public List<float> skillIsInCD = new List<float>();
        /// <summary>
        /// Mode the buttons were last laid out for; Update compares it with curGameMode to lay them
        /// out again when the mode changes mid-chapter.
        /// </summary>
        [NonSerialized]
        public GameMode TemGameMode;
        /// <summary>
        /// 试用结束后换回的武器（试用中购买后为买下的武器）。
        /// </summary>
        [NonSerialized]
        public int OldWeaponI;

        /// <summary>
        /// Gate for Update: set by SetBeginRun and cleared on disable, so nothing ticks before a
        /// run starts.
        /// </summary>
        private bool isRun;
        /// <summary>
        /// Set by StartAttack so the player keeps attacking, or run-attacking, with no button held.
        /// </summary>
        private bool isAlwaysAttack;
        /// <summary>
        /// Last press time per move key; MinValue makes the first press never count as a double
        /// tap.
        /// </summary>
        private float[] lastMoveDownTm = { float.MinValue, float.MinValue };

        /// <summary>
        /// The countdown and boss checks act only while this is true; EndFreeUse and
        /// ChangeWeapon(false) clear it.
        /// </summary>
        private bool isFreeUse;
        private WeaponTrg.limitType freeUseLimitType;
        private float freeUseRemainTm;
        private int freeUseBossIndex;
        private int freeUsePlayerI;
        /// <summary>
        /// -1 means no borrowed weapon to hand back; ChangeWeapon uses it to decide whether to
        /// restore OldWeaponI.
        /// </summary>
        private int freeUseWeaponI = -1;

        void Awake()
        {
            // One cooldown slot per configured time, all starting ready at 0.
            for (int i = 0; i < skillCdTimes.Length; i++)
            {
                skillIsInCD.Add(0);
            }
            moveBtns[0].onDown = () => { SetMoveDown(0); };
            moveBtns[1].onDown = () => { SetMoveDown(1); };
            attackBtn.onDown = () => { Player.self.SetControlAttack(); };
            runAttackBtn.onDown = () => { Player.self.SetControlRunAttack(); };
            EventTriggerListener.Get(jumpBtn).SetEventHandle(EnumTouchEventType.OnClick, SetJump);
            for (int i = 0; i < skillBtns.Length; i++)
            {
                // The skill index is bound as an extra argument and comes back as _params[0] in
                // SetReleaseSkills.
                EventTriggerListener.Get(skillBtns[i]).SetEventHandle(EnumTouchEventType.OnClick, SetReleaseSkills, i);
            }
            EventTriggerListener.Get(beStrongBtn).SetEventHandle(EnumTouchEventType.OnClick, SetBeStrong);
            EventTriggerListener.Get(stopBtn).SetEventHandle(EnumTouchEventType.OnClick, SetPause);
            EventTriggerListener.Get(continueBtn).SetEventHandle(EnumTouchEventType.OnClick, SetContinue);
        }

        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.gamePanel);
            // 游戏中按返回键暂停
            UiMgr.Self.PanelAction.Add(() => { SetPause(gameObject, null); });
        }

        void OnDisable()
        {
            // Stops Update ticking once the HUD is hidden.
            isRun = false;
            if (UiMgr.Self.UiPos.Count >= 1)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
            if (UiMgr.Self.PanelAction.Count >= 1)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
        }

        #region//开始

        /// <summary>
        /// 开始本局（主角 Start 时调用）：按模式显示按钮，重置技能冷却、任务和武器试用，限时章节开始计时。
        /// </summary>
        public void SetBeginRun()
        {
            isRun = true;
            isAlwaysAttack = false;
            TemGameMode = Data.self.curGameMode;
            SetModeBtns();
            reSetSkillCd();
            taskShow.SetInit();
            // Recorded before ChangeWeapon(false); with freeUseWeaponI reset to -1, that call only
            // refreshes skill icons and hides the trial mark.
            OldWeaponI = Data.self._savePlayers[Data.self.curPlayerI].weaponI;
            isFreeUse = false;
            freeUseWeaponI = -1;
            ChangeWeapon(false);
            WeaponBtn.gameObject.SetActive(false);
            gameFail.gameObject.SetActive(false);
            pausePanel.gameObject.SetActive(false);
            beAttackTF.gameObject.SetActive(false);
            vipReliveTF.gameObject.SetActive(false);
            SetStopBtn(true);
            // Only time-limited chapters start the UiMgr countdown that CheckChapterGoal reads as
            // curRemainGameTime.
            if (ChapterMgr.self.mainChapters[Data.self.curChapterI].chapterType == ChapterMgr.ChapterType.LimitTime)
            {
                UiMgr.Self.StartCheckTime();
            }
        }

        /// <summary>
        /// 方案2：没有开场对话，直接出场，主角一直处于攻击。
        /// </summary>
        public void StartAttack()
        {
            SetBeginRun();
            // Set after SetBeginRun, which resets it to false.
            isAlwaysAttack = true;
            Player.self.SetGameStartState();
        }

        private void SetModeBtns()
        {
            attackModeTF.gameObject.SetActive(TemGameMode == GameMode.Attack);
            runnerModeTF.gameObject.SetActive(TemGameMode == GameMode.Runner);
        }

        public void ShowChuChang(bool b)
        {
            chuChang.gameObject.SetActive(b);
        }
        #endregion

        #region//操作

        void Update()
        {
            if (!isRun)
            {
                return;
            }
            // Picks up mode changes made elsewhere during the chapter.
            if (TemGameMode != Data.self.curGameMode)
            {
                TemGameMode = Data.self.curGameMode;
                SetModeBtns();
            }
            for (int i = 0; i < skillIsInCD.Count; i++)
            {
                if (skillIsInCD[i] > 0)
                {
                    // A value may drop slightly below 0 on the last tick; every check uses > 0, so
                    // a negative still counts as ready.
                    skillIsInCD[i] -= Tool.deltaTime;
                }
                // Fill is remaining over full time, e.g. 1.5 s left of 3 s gives 0.5; at or below
                // 0 the mask is empty.
                skillCdImages[i].fillAmount = skillIsInCD[i] > 0 ? skillIsInCD[i] / skillCdTimes[i] : 0;
            }
            SetControl();
            // Fill is curHp over maxHp, e.g. 30 of 120 gives 0.25.
            hpImage.fillAmount = (float)Player.self.curHp / Player.self.maxHp;
            comboText.text = Data.self.curComboNum.ToString();
            beStrongNumText.text = Data.self.saveBeStrongNum.ToString();
            CheckFreeUseTime();
            CheckChapterGoal();
        }

        /// <summary>
        /// 攻击模式：按住移动键移动，松开停下，按住攻击键连续攻击；跑酷模式：自动向前跑。
        /// </summary>
        private void SetControl()
        {
            switch (TemGameMode)
            {
                case GameMode.Attack:
                    // Left wins if both keys are held; with neither held the player stops, keeping
                    // the direction it faces.
                    if (moveBtns[0].isPress)
                    {
                        Player.self.SetControlMove(true, false);
                    }
                    else if (moveBtns[1].isPress)
                    {
                        Player.self.SetControlMove(true, true);
                    }
                    else
                    {
                        Player.self.SetControlMove(false, Player.self.isLookRight);
                    }
                    if (attackBtn.isPress || isAlwaysAttack)
                    {
                        Player.self.SetControlAttack();
                    }
                    break;
                case GameMode.Runner:
                    // Runner mode always moves right regardless of input.
                    Player.self.SetControlMove(true, true);
                    // Run attack is issued again only when the player has left the RunAttack
                    // state.
                    if (isAlwaysAttack && Player.self.curStateType != Player.StateEnum.RunAttack)
                    {
                        Player.self.SetControlRunAttack();
                    }
                    break;
            }
        }

        /// <summary>
        /// 按下移动键：移动一步；短时间内再按同一键则冲刺（反方向先转身）。
        /// </summary>
        private void SetMoveDown(int dir)
        {
            // The time is recorded either way, so taps at 0, 0.2 and 0.4 give move, sprint,
            // sprint.
            if (Tool.time - lastMoveDownTm[dir] <= sprintClickTm)
            {
                Player.self.setSprintState(dir);
            }
            else
            {
                Player.self.SetControlMove(true, dir == 1);
            }
            lastMoveDownTm[dir] = Tool.time;
        }

        void SetJump(GameObject _listener, object _args, params object[] _params)
        {
            Player.self.SetControlJump();
        }

        /// <summary>
        /// 技能键：_params[0] 为技能编号，冷却中不能释放，释放成功后开始冷却。
        /// </summary>
        public void SetReleaseSkills(GameObject _listener, object _args, params object[] _params)
        {
            int skillI = (int)_params[0];
            if (skillIsInCD[skillI] > 0)
            {
                return;
            }
            // Cooldown starts only when Player reports the skill went off, so a refused skill
            // costs nothing.
            if (Player.self.SetControlSkill(skillI))
            {
                skillIsInCD[skillI] = skillCdTimes[skillI];
                Data.self.SetPlayEffectAC(UiMgr.Self.UseSkillAudioClip);
            }
        }

        /// <summary>
        /// 强化键：有强化道具且不在强化中时用掉一个，主角强化（Player.setBeStrong）。
        /// </summary>
        void SetBeStrong(GameObject _listener, object _args, params object[] _params)
        {
            // With no item, or while already strengthened, nothing is spent.
            if (Data.self.saveBeStrongNum <= 0 || Player.self.isBeStrong)
            {
                return;
            }
            // The item count is saved before the effect starts.
            Data.self.saveBeStrongNum--;
            Data.self.SetSaveData();
            Player.self.setBeStrong();
        }

        public void reSetSkillCd()
        {
            for (int i = 0; i < skillIsInCD.Count; i++)
            {
                skillIsInCD[i] = 0;
            }
        }

        /// <summary>
        /// 松开移动键（有界面盖住操作界面时）。
        /// </summary>
        public void SetJoySticMove()
        {
            moveBtns[0].isPress = false;
            moveBtns[1].isPress = false;
        }

        /// <summary>
        /// 松开奔跑攻击键。
        /// </summary>
        public void SetRunAttackMove()
        {
            runAttackBtn.isPress = false;
        }

        /// <summary>
        /// 松开攻击键。
        /// </summary>
        public void SetAttackMove()
        {
            attackBtn.isPress = false;
        }
        #endregion

        #region//暂停

        public void SetStopBtn(bool b)
        {
            stopBtn.SetActive(b);
        }

        void SetPause(GameObject _listener, object _args, params object[] _params)
        {
            // 对话、教学等已暂停时不再暂停
            if (TimeScale.GetCurIsPause())
            {
                return;
            }
            // Pause pushes its own UiPos and PanelAction entries so the back key now continues;
            // SetContinue pops them.
            TimeScale.SetPause(true);
            UiMgr.Self.isGamePause = true;
            pausePanel.gameObject.SetActive(true);
            UiMgr.Self.UiPos.Add(LogUiPos.gamePause);
            UiMgr.Self.PanelAction.Add(() => { SetContinue(gameObject, null); });
        }

        void SetContinue(GameObject _listener, object _args, params object[] _params)
        {
            TimeScale.SetPause(false);
            UiMgr.Self.isGamePause = false;
            pausePanel.gameObject.SetActive(false);
            // Pops without a count check, relying on the entries SetPause pushed.
            UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
        #endregion

        #region//受击、复活

        public void setBeAttack()
        {
            beAttackTF.gameObject.SetActive(true);
            // The delayed action hides the red flash again after beAttackShowTm seconds.
            Tool.SetCoroutine(this, () =>
            {
                beAttackTF.gameObject.SetActive(false);
            }, beAttackShowTm);
        }

        public void SetVipRelive()
        {
            vipReliveTF.gameObject.SetActive(true);
            // The relive notice likewise hides after vipReliveShowTm seconds.
            Tool.SetCoroutine(this, () =>
            {
                vipReliveTF.gameObject.SetActive(false);
            }, vipReliveShowTm);
        }
        #endregion

        #region//武器试用

        /// <summary>
        /// 拾取关卡中的武器：免费试用（记下原武器 OldWeaponI），按 limitType 限时或到第 limitBossIndex 个 Boss 被击败为止。
        /// </summary>
        public void PickUpWeapon(int playerI, int weaponI, WeaponTrg.limitType limitType, int limitNum, int limitBossIndex)
        {
            // OldWeaponI is overwritten with the currently equipped weapon, which
            // ChangeWeapon(false) later restores.
            OldWeaponI = Data.self._savePlayers[playerI].weaponI;
            freeUsePlayerI = playerI;
            freeUseWeaponI = weaponI;
            // Marks the saved weapon as borrowed until ChangeWeapon clears the flag.
            Data.self._savePlayers[playerI].saveWeapons[weaponI].isTempUse = true;
            UiMgr.Self.pickUpPanel.setFreeUseWeaponLimit(limitType, limitNum, limitBossIndex);
            UiMgr.Self.pickUpPanel.OpenPickUp(playerI, weaponI, false);
            UiMgr.Self.pickUpPanel.SetTemUse(playerI, weaponI);
        }

        public void setFreeUseWeaponLimit(WeaponTrg.limitType limitType, int limitNum, int limitBossIndex)
        {
            isFreeUse = true;
            freeUseLimitType = limitType;
            // limitNum is used as seconds here; for a boss limit the boss index decides instead.
            freeUseRemainTm = limitNum;
            freeUseBossIndex = limitBossIndex;
        }

        private void CheckFreeUseTime()
        {
            // Only time-limited trials count down, and the countdown freezes once the chapter is
            // won.
            if (!isFreeUse || freeUseLimitType != WeaponTrg.limitType.timeLimit || Data.self.isGameWin)
            {
                return;
            }
            freeUseRemainTm -= Tool.deltaTime;
            // Shown rounded up, e.g. 2.1 s left reads 3.
            freeUseText.text = Mathf.CeilToInt(freeUseRemainTm).ToString();
            if (freeUseRemainTm <= 0)
            {
                EndFreeUse();
            }
        }

        /// <summary>
        /// 试用期限到：打开该武器的购买界面。买下则留用，关闭则换回原武器（PickUpPanel 调用 ChangeWeapon(false)）。
        /// </summary>
        private void EndFreeUse()
        {
            // Cleared first so the next frame does not end the trial and reopen the panel again.
            isFreeUse = false;
            freeUseTF.gameObject.SetActive(false);
            UiMgr.Self.pickUpPanel.OpenPickUp(freeUsePlayerI, freeUseWeaponI, true);
        }

        /// <summary>
        /// 主角换了武器：isTemUse 为试用开始；否则试用结束，交还试用的武器并换回 OldWeaponI。刷新技能图标。
        /// </summary>
        public void ChangeWeapon(bool isTemUse)
        {
            // Runs only when a trial is outstanding, so the call from SetBeginRun with
            // freeUseWeaponI at -1 skips the hand-back.
            if (!isTemUse && freeUseWeaponI >= 0)
            {
                isFreeUse = false;
                Data.self._savePlayers[freeUsePlayerI].saveWeapons[freeUseWeaponI].isTempUse = false;
                // Re-equips only if the player is not already on OldWeaponI, avoiding a redundant
                // SetWeapon.
                if ((int)Data.self._savePlayers[freeUsePlayerI].weaponI != OldWeaponI)
                {
                    Data.self._savePlayers[freeUsePlayerI].weaponI = OldWeaponI;
                    Player.self.SetWeapon(OldWeaponI, Data.self._savePlayers[freeUsePlayerI].saveWeapons[OldWeaponI].weaponLevel, Data.self._savePlayers[freeUsePlayerI].saveWeapons[OldWeaponI].weaponStageI);
                }
                Data.self.SetSaveData();
                freeUseWeaponI = -1;
            }
            freeUseTF.gameObject.SetActive(isTemUse);
            int weaponI = Data.self._savePlayers[Data.self.curPlayerI].weaponI;
            // Weapon 0 has no entry in weaponSkillSprite, so its icons are left as they were;
            // weapon 2 reads entry 1.
            if (weaponI > 0)
            {
                skillImages[1].sprite = playerSkillSprite[Data.self.curPlayerI].weaponSkillSprite[weaponI - 1].FirstSkillSprite;
                skillImages[2].sprite = playerSkillSprite[Data.self.curPlayerI].weaponSkillSprite[weaponI - 1].SecondSkillSprite;
            }
        }
        #endregion

        #region//章节目标

        /// <summary>
        /// Boss 被击败（NormalEnemy 调用）：结束到此 Boss 为止的武器试用；Boss 章节胜利。
        /// </summary>
        public void SetKillBoss(int bossIndex)
        {
            // Any boss at or past the trial's index ends it, e.g. a limit of 2 ends on boss 2 or 3
            // but not on boss 1.
            if (isFreeUse && freeUseLimitType == WeaponTrg.limitType.BossLimit && bossIndex >= freeUseBossIndex)
            {
                EndFreeUse();
            }
            ChapterMgr.Chapter chapter = ChapterMgr.self.mainChapters[Data.self.curChapterI];
            // The isGameWin check keeps a later boss kill from running the win again.
            if (chapter.chapterType == ChapterMgr.ChapterType.Normal && chapter.isBoss && !Data.self.isGameWin)
            {
                SetGameWin();
            }
        }

        /// <summary>
        /// 击杀数、波数达到目标时胜利；限时章节超时失败。到达终点的胜利由 WinPoint 触发。
        /// </summary>
        private void CheckChapterGoal()
        {
            // Once won or over, goals are no longer checked, so win and fail cannot both fire.
            if (Data.self.isGameWin || Data.self.isGameOver)
            {
                return;
            }
            ChapterMgr.Chapter chapter = ChapterMgr.self.mainChapters[Data.self.curChapterI];
            switch (chapter.chapterType)
            {
                case ChapterMgr.ChapterType.KillAssignNumEnemy:
                    // >= so kills beyond the target still count as a win.
                    if (Data.self.curKillEnemyNum >= chapter.assignNum)
                    {
                        SetGameWin();
                    }
                    break;
                case ChapterMgr.ChapterType.KillAssignWave:
                    if (Data.self.curWaveI >= chapter.assignWave)
                    {
                        SetGameWin();
                    }
                    break;
                case ChapterMgr.ChapterType.LimitTime:
                    // Reads the countdown started in SetBeginRun.
                    if (UiMgr.Self.curRemainGameTime <= 0)
                    {
                        SetGameFail();
                    }
                    break;
            }
        }

        private void SetGameWin()
        {
            Data.self.isGameWin = true;
            // Hiding the pause button keeps the win sequence from being paused.
            SetStopBtn(false);
            Player.self.SetWinState();
        }

        private void SetGameFail()
        {
            Data.self.isGameOver = true;
            // Player input is cut off before the fail panel opens.
            Player.self.IsDisControl = true;
            SetStopBtn(false);
            gameFail.gameObject.SetActive(true);
        }
        #endregion
    }
}
