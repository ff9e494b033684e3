/*
 * A persistent singleton that holds shared UI panel references, digit sprites, audio clips,
 * balancing tables and cross-panel flags, and computes each hero's stats. Awake keeps it across
 * scene loads, publishes it as Self, creates one stat record per hero and fills them through
 * setFightingPower, which combines level values from Data.self with getWeaponProperty and
 * getAllPetPrperty. Each frame Update runs the Escape back stack in PanelAction, switches
 * multi-touch by whether the game panel is shown and unpaused, regenerates stamina from a saved
 * timestamp and counts down the chapter time limit. UiPos keeps the trail of visited panels, and
 * GetCurPage and ShowGift both act on its newest entry.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.UI;
using WinPanel;
using GamePanel;

using RoleSelect;
using WeaponSelect;
using PetSelect;

using DoubleGift;
using CapterPanel;
using Mall;
using Start;

public class UiMgr : MonoBehaviour
{
    public PlayerWeaponCost[] playerWeaponCosts;
    public upPetNeedCost[] upPetCost;
    /// <summary>
    /// Indexed by hero in setFightingPower and by hero then weapon in getWeaponProperty, so it
    /// needs at least as many entries as playerStats.
    /// </summary>
    public playerProperty[] PlayerProperty;

    /// <summary>
    /// Assigned in Awake; other classes reach the manager through this static, so it is null until
    /// that Awake has run.
    /// </summary>
    public static UiMgr Self;

    public Camera UICamera;
    public GameObject eventSystem;

    //string num
    public Sprite[] YellowNumSprites;
    public Sprite[] RedNumSprites;
    public Sprite[] WhiteNumSprites;
    public Sprite[] GreenNumSprites;
    public Sprite[] YellowNum2Sprites;
    public Sprite[] PurpleNumSprites;

    //选人
    public RoleSelectPanel roleSelectPanel;
    //武器升级
    public WeaponSelectPanel weaponSelectPanel;
    public Strong.StrongPanel strongPanel;
    public Mall.MallCenter mallCenter;

    //选宠物
    public PetSelectPanel petSelectPanel;
    public MaoPanel maoPanel;
    public XGPanel xgPanel;

    public PetBagPanel petBagPanel;
    public XCPanel xcPanel;

    public VIPPanel vipPanel;
    public Seven seven;
    public PickUpPanel pickUpPanel;
    public Dialogue dialogueTF;

    public SGPanel sgPanel;
    public WGPanel wgPanel;
    public GBPanel gbPanel;

    public GameRewardPanel gamerewardPanel;
    public SPPanel spPanel;
    public CzPanel czPanel;
    public ThPanel thPanel;

    //右侧礼包
    public DoubleGift.DoubleGift doubleGift;
    //游戏界面
    public GamePanel.GamePanel gamePanel;
    public DeadTop deadTop;
    public CapterPanel.CapterPanel CapterPanelTF;

    public TeachPanel teachPanel;
    public Start.StartPanel startPanel;
    public LoadPanel loadPanel;
    public UpPanel upSuccessPanel;
    public AchievePanel achievePanel;
    public SecondSure secondSurePanel;
    public TipPanel tipPanel;
    public TimeLimit timeLimit;
    public TipMessage tipMessage;
    public RecommdItem recommdItemPanel;
    public WinPanel.WinPanel GameWinPanelTF;

    //角色预制
    public Transform[] RolesPre;
    public Transform[] FruitPre;

    private Transform RoleTF;
    private Transform FruitTF;

    public AudioClip uiBgAudioClip;
    [NonSerialized]
    public AudioClip gameBgAudioClip;
    public AudioClip[] uiBtnAudioClip;
    public AudioClip uiBackBtnAudioClip;
    public AudioClip upGradeAudioClip;
    public AudioClip gameWinAudioClip;
    public AudioClip[] petAudioClip;
    public AudioClip[] FruitAudioClip;
    public SkillAudio[] skillAudios;
    public AudioClip BeforeUpgradeAudioClip;
    public AudioClip BagAudioClip;
    public AudioClip SelectRoleAudioClip;
    public AudioClip UseSkillAudioClip;
    public AudioClip SelectAudioClip;

    //武器射击
    public AudioClip blcx_fly_shootClip;
    public AudioClip clx_fly_shootClip;
    public AudioClip lxg_fly_shootClip;
    public AudioClip gbzs_fly_shootClip;

    public AudioClip sound_hero_1Clip;
    public AudioClip sound_hero_2Clip;
    public AudioClip sound_hero_3Clip;
    public AudioClip after_gotClip;

    /// <summary>
    /// Back stack of close actions: a panel pushes one when shown and removes the newest when
    /// hidden, and Escape in Update invokes only the newest, so pushes and removals must stay
    /// paired.
    /// </summary>
    public List<Action> PanelAction = new List<Action>();

    [NonSerialized]
    public bool IsCanPopUp;
    [NonSerialized]
    public bool IsSecondSure;
    [NonSerialized]
    public bool isFromStrong, isFromWinPanel, isShowBagsInWin, isShowBtnInWin, isShowRMBAfterDead, isShowBuyAfterUse, isShowWGFirstBuy, isShowWeaponTeach,
        isShowLimitInWin, isShowLimitInWeapon, IsCanBuyPlayerGift;
    [NonSerialized]
    public bool isCanShowBigCharge;
    [NonSerialized]
    public bool isRoleShowSgPanal, isShowPetBag, isShowWeaponBag, isLevelShowSgPanal, isShowSmallPriceBag, isStringentPrice;

    /// <summary>
    /// The fixed length of four sets how many heroes Awake and setFightingPower loop over; the
    /// Data.self hero lists must have at least that many entries.
    /// </summary>
    [NonSerialized]
    public savaData[] playerStats = new savaData[4];
    /// <summary>
    /// Computed stats for one hero, overwritten on every setFightingPower call.
    /// </summary>
    [Serializable]
    public class savaData
    {
        public int curHp;
        public float damage;
        public float defense;
        public float arp;
        public float critical;
        public float curSkillHurt;
        public int FightingPower;
    }

    [Serializable]
    public class Weapon { public Transform[] Weapons; }
    public GameObject[] petPrefs;

    [Serializable]
    public class SkillAudio
    {
        public AudioClip[] audioClips;
    }

    [Serializable]
    public class OneWeaponCost
    {
        public int[] UpgradeCosts;
    }

    [Serializable]
    public class PlayerWeaponCost
    {
        public OneWeaponCost[] oneWeaponCosts;
    }

    [Serializable]
    public class Propertys
    {
        public int BaseValue;
        public int MaxValue;
    }
    /// <summary>
    /// Per-hero balancing values: defense and skill damage grow linearly with level, WeaponProperty
    /// supplies the arp terms by weapon index, and powerCoeffi scales fighting power.
    /// </summary>
    [Serializable]
	public class playerProperty
    {
        public float maxDefenseBase;
        public float DefenseAddWithLevel;
        public float maxSkillHurtBase;
        public float SkillHurtAddWithLevel;
        public weaponProperty[] WeaponProperty;
        public float powerCoeffi;
        public int RoleMaxlevel;
        public Propertys HP;
        public Propertys SkillHurt;
        public Propertys Defense;
    }
    [Serializable]
    public class weaponProperty
    {
        public float arpBase;
        public float arpAddWithLevel;
    }

    /// <summary>
    /// Selects the sprite array in GetnumberSprite.
    /// </summary>
    public enum NumSpriteEnum
    {
        Yellow,
        Red,
        White,
        Green,
        Yellow_2,
        Purple,
    }

    public enum SpeakerEnum
    {
        BoLuoMeiZi,
        BoLuoZhanBao,
        XiangChengZhanBao,
        HuoLongGuo,
    }

    public enum DialogueEnum
    {
        StartDia,
        EndDia,
        BossDia,
        TriggerDia,
    }
    [Serializable]
    public class WordWithEnum
    {
        public SpeakerEnum speaker;
        [TextArea(1, 2)]
        public string word;
    }
    [Serializable]
    public class dialogue
    {
        public WordWithEnum[] start;
        public WordWithEnum[] end;
        public WordWithEnum[] boss;
        public WordWithEnum[] trigger;
    }

    public dialogue[] PlayerDialogues;

    [NonSerialized]
    public bool isGamePause;
    /// <summary>
    /// Each hero's FightingPower as computed in Awake, taken right after the first stat pass.
    /// </summary>
    [NonSerialized]
    public float[] playerOldPower;

    #region 运营数据
    [NonSerialized]
    public string uId;
    private int PauseNum;
    /// <summary>
    /// Scratch values for UpdateStrength, both in whole seconds.
    /// </summary>
    private long NowTime;
    private long IntervalTime;
    [NonSerialized]
    public bool IsAutoFight;
    #endregion

    /// <summary>
    /// Order matters: the records must exist before setFightingPower writes into them, and the
    /// power snapshot is taken after that pass. Data.self must already be set up, since
    /// setFightingPower reads it.
    /// </summary>
    private void Awake()
    {
        // Keeps this object and its panel references alive across scene loads.
        DontDestroyOnLoad(gameObject);
        Self = this;

        for (int i = 0; i < playerStats.Length; i++)
        {
            playerStats[i] = new savaData();
        }

        setFightingPower();
        playerOldPower = new float[playerStats.Length];
        for (int i = 0; i < playerStats.Length; i++)
        {
            playerOldPower[i] = playerStats[i].FightingPower;
        }

        IsAutoFight = false;
    }
    /// <summary>
    /// 主界面英雄的战力值
    /// </summary>
    public void setFightingPower()
    {
        // HP is base plus level times the per-level gain, plus pet HP; fighting power is (HP × 0.5
        // + damage + defense + arp) × powerCoeffi, truncated to int. Example: HP 1000, damage 200,
        // defense 50, arp 10 and a coefficient of 1.0 give 500 + 200 + 50 + 10 = 760.
        for (int i = 0; i < playerStats.Length; i++)
        {
            int tempLvl = Data.self._savePlayers[i].level;
            int hpItem = Data.self.players[i].maxHpAddWithLevel;
            playerStats[i].curHp = Data.self.players[i].maxHpBase + tempLvl * hpItem;
            // Uses the equipped weapon at its saved level; false keeps crit as a raw rate instead
            // of the ×1000 display value.
            float[] weaponPropertys = getWeaponProperty(i, Data.self._savePlayers[i].weaponI, Data.self._savePlayers[i].saveWeapons[Data.self._savePlayers[i].weaponI].weaponLevel, false);
            // Pet totals take no hero index, so every hero gets the same pet bonus.
            float[] petPropertys = getAllPetPrperty(false);


            // The pet array order is hp, attack, crit, defense, as returned by getPetProperty; the
            // HP bonus is truncated to int.
            playerStats[i].curHp += (int)petPropertys[0];
            playerStats[i].damage = weaponPropertys[0] + petPropertys[1];
            playerStats[i].critical = weaponPropertys[1] + petPropertys[2];
            playerStats[i].defense =
                PlayerProperty[i].maxDefenseBase + tempLvl * PlayerProperty[i].DefenseAddWithLevel + petPropertys[3];
            playerStats[i].curSkillHurt = PlayerProperty[i].maxSkillHurtBase + tempLvl * PlayerProperty[i].SkillHurtAddWithLevel;
            playerStats[i].arp = weaponPropertys[2];
            playerStats[i].FightingPower = (int)((playerStats[i].curHp * 0.5f + playerStats[i].damage + playerStats[i].defense + playerStats[i].arp) * PlayerProperty[i].powerCoeffi);
        }
    }

    /// <summary>
    /// Returns {damage, crit rate, arp} for one hero's weapon at a given level; isShowUI multiplies
    /// only the crit rate by 1000.
    /// </summary>
    public float[] getWeaponProperty(int playerI, int selectWeaponNum, int tempLvl, bool isShowUI)
    {
        float selectWeaponHurt = 0;
        float selectRate = 0;        
        // Folds the level into a step within a tier of five: levels 1 to 5 give 0 to 4, and level
        // 6 gives 0 again. Level 0 gives -1, because C# % keeps the sign of the dividend.
        tempLvl = (tempLvl - 1) % 5;

        #region 升级 realAttackBaseD + realAttackAdd * tempLvl;
        // Base attack scales with the weapon index. Example: attackBase 100 at index 1 gives 20 ×
        // 2 × 2 = 80, and step 3 with a gain of 10 adds 30, for 110.
        int baseAttack = (Data.self.players[playerI].weapons[selectWeaponNum].attackBase - 80) * (selectWeaponNum + 1) * 2;
        int addWithLvl = Data.self.players[playerI].weapons[selectWeaponNum].attackAddWithLevel;
        selectWeaponHurt = baseAttack + addWithLvl * tempLvl;
        #endregion

        float realBaseAttackChance = Data.self.players[playerI].weapons[selectWeaponNum].critRateBase;
        float realAttackChanceAdd = Data.self.players[playerI].weapons[selectWeaponNum].critRateAddWithLevel;
        selectRate = realBaseAttackChance + realAttackChanceAdd * tempLvl;
        if (isShowUI)
        {
            selectRate *= 1000;
        }
        // arp comes from the inspector table PlayerProperty rather than Data.self, using the same
        // folded step.
        float selectWeaponARP = PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpBase + tempLvl * PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpAddWithLevel;
        return
            new float[] { selectWeaponHurt, selectRate, selectWeaponARP };
    }

    /// <summary>
    /// 获取身上所有宠物的属性
    /// </summary>
    /// <returns></returns>
    public float[] getAllPetPrperty(bool isShowUI)
    {
        float[] property = new float[4];
        for (int i = 0; i < Data.self.pets.Length; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                property[j] += getPetProperty(i, Data.self.savePetLevels[i], isShowUI)[j];
            }
        }
        return property;
    }
    /// <summary>
    /// 获取宠物的属性
    /// </summary>
    /// <returns></returns>
    public float[] getPetProperty(int petI, int tlevel, bool isShowUI)
    {
        //---------------------宠物属性--------------------////
        if (tlevel <= 0)
        {
            return new float[] { 0, 0, 0, 0 };
        }

        float hp = 0;
        float attack = 0;
        float rate = 0;
        float defense = 0;

        for (int i = 0; i < Data.self.pets[petI].buffs.Length; i++)
        {
            float item = Data.self.pets[petI].buffs[i].numBase;
            float itemAddWithLv = Data.self.pets[petI].buffs[i].numAddWithLevel;
            switch (Data.self.pets[petI].buffs[i].type)
            {
                case Buff.Type.MaxHp:
                    {
                        hp = item + tlevel * itemAddWithLv;                      
                        break;
                    }
                case Buff.Type.Attack:
                    {
                        attack = item + tlevel * itemAddWithLv;
                        break;
                    }
                case Buff.Type.Critical:
                    {
                        rate = item + tlevel * itemAddWithLv;
                        if (isShowUI)
                        {
                            rate *= 1000;
                        }
                        break;
                    }
                case Buff.Type.Defense:
                    {
                        defense = item + tlevel * itemAddWithLv;
                        break;
                    }
            }
        }

        return new float[] { hp, attack, rate, defense };
    }

    /// <summary>
    /// Puts the most significant digit in images[0] and hides images beyond the digit count; isCell
    /// toggles each image's parent instead of the image itself. Example: 305 with four images shows
    /// 3, 0, 5 and hides the fourth.
    /// </summary>
    public void SetImageNumber(int number, Image[] images, NumSpriteEnum numSpriteEnum, bool isCell = false, bool isShowZero = false)
    {
        int numLength = number.ToString().Length;
        int[] nums = new int[numLength];
        // Zero's only digit is 0, so it is forced visible here; otherwise it would be hidden as a
        // leading zero.
        isShowZero = number != 0 ? isShowZero : true;
        // Fills from the right, so 305 becomes nums = {3, 0, 5}.
        for (int i = nums.Length - 1; i >= 0; i--)
        {
            nums[i] = number % 10;
            number /= 10;
        }
        // Once a digit has been shown, later zeros stay visible, so the inner 0 of 305 is drawn.
        bool hadShowNum = false;

        for (int i = 0; i < images.Length; i++)
        {
            if (i >= nums.Length)
            {
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
            else if (nums[i] > 0 || isShowZero || hadShowNum)
            {
                hadShowNum = true;
                images[i].sprite = GetnumberSprite(numSpriteEnum, nums[i]);
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(true);
                }
            }
            else if (isCell)
            {
                images[i].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                images[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// digit must be 0..9, and each sprite array needs ten entries indexed by digit.
    /// </summary>
    Sprite GetnumberSprite(NumSpriteEnum numSpriteType, int digit)
    {
        switch (numSpriteType)
        {
            case NumSpriteEnum.Yellow:
                {
                    return YellowNumSprites[digit];
                }
            case NumSpriteEnum.Red:
                {
                    return RedNumSprites[digit];
                }
            case NumSpriteEnum.White:
                {
                    return WhiteNumSprites[digit];
                }
            case NumSpriteEnum.Green:
                {
                    return GreenNumSprites[digit];
                }
            case NumSpriteEnum.Yellow_2:
                {
                    return YellowNum2Sprites[digit];
                }
            case NumSpriteEnum.Purple:
                {
                    return PurpleNumSprites[digit];
                }
            // Values not listed above fall back to the yellow set.
            default:
                {
                    return YellowNumSprites[digit];
                }
        }
    }

    /// <summary>
    /// Seconds left in the chapter limit; counted down by CheckGameTime while isStartGame is true.
    /// </summary>
    [NonSerialized]
    public float curRemainGameTime;
    [NonSerialized]
    public bool isStartGame;
    [NonSerialized]
    public bool isLogin360;
    [NonSerialized]
    public bool isDianXin;

    void Update()
    {
        // Invokes only the newest PanelAction entry, and does nothing during teaching, during a
        // payment, or while isCanBack is false.
        if (Input.GetKeyDown(KeyCode.Escape) && !Self.teachPanel.isTeaching && !Payment.self.isPaying && isCanBack)
        {
            if (PanelAction.Count > 0)
                PanelAction[PanelAction.Count - 1]();
        }

        // Every fifth frame, multi-touch is on only while the game panel is active and unpaused;
        // curIsMultiTouch caches the last value so Input is written only when it changes.
        if (Time.frameCount % 5 == 0)
        {
            if (gamePanel.gameObject.activeSelf && !TimeScale.GetCurIsPause())
            {
                if (!curIsMultiTouch)
                {
                    Input.multiTouchEnabled = true;
                    curIsMultiTouch = true;
                }
            }
            else
            {
                if (curIsMultiTouch)
                {
                    Input.multiTouchEnabled = false;
                    curIsMultiTouch = false;
                }
            }
        }

        UpdateStrength();
        CheckGameTime();
    }

    /// <summary>
    /// While stamina is below its cap (40 with saveIsVip3 set, 20 without), adds one point per full
    /// 300 seconds since the saved timestamp, clamps to the cap and saves.
    /// </summary>
    void UpdateStrength()
    {
        if ((Data.self.saveIsVip3 && Data.self.saveStrength < 40) || (!Data.self.saveIsVip3 && Data.self.saveStrength < 20))
        {
            // Ticks are 100 ns, so dividing by 10,000,000 gives seconds; the saved timestamp is a
            // string of seconds and must parse as a long.
            NowTime = DateTime.Now.Ticks / 10000000;
            IntervalTime = NowTime - Convert.ToInt64((string)Data.self.saveStrengthAddTm);
            if (IntervalTime >= 300)
            {
                int tempVit = (int)(IntervalTime / 300);
                // The timestamp moves on by the points given, so the leftover seconds count
                // towards the next one. Example: 700 s gives 2 points and keeps the last 100 s.
                Data.self.saveStrengthAddTm = (NowTime - IntervalTime % 300).ToString();
                Data.self.saveStrength += tempVit;

                if (Data.self.saveIsVip3)
                {
                    if (Data.self.saveStrength > 40)
                    {
                        Data.self.saveStrength = 40;
                    }
                }
                else
                {
                    if (Data.self.saveStrength > 20)
                    {
                        Data.self.saveStrength = 20;
                    }
                }

                Data.self.SetSaveData();
            }
        }
    }

    /// <summary>
    /// Clears isStartGame once the countdown reaches zero or below.
    /// </summary>
    void CheckGameTime()
    {
        if (!isStartGame) return;
        curRemainGameTime -= Tool.deltaTime;
        if (curRemainGameTime <= 0)
        {
            isStartGame = false;
        }
    }

    /// <summary>
    /// 开始中点击开始按钮调用
    /// </summary>
    public void StartCheckTime()
    {
        isStartGame = true;
        // The limit is read from the current chapter, so curChapterI must already point at it.
        curRemainGameTime = ChapterMgr.self.mainChapters[Data.self.curChapterI].limitTime;
    }

    /// <summary>
    /// Runs as a coroutine so the game panel opens and the teaching checks run only after the
    /// chapter load.
    /// </summary>
    public void goIntoLevel(int level)
    {
        StartCoroutine(StartSelectChapter(level));
    }

    IEnumerator StartSelectChapter(int level)
    {
        // Waits for the chapter load to finish before anything below runs.
        yield return ChapterMgr.self.SetLoadMainChapter(level);

        Self.gamePanel.gameObject.SetActive(true);
        Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
        Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
        Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.TeachMars);
    }

    /// <summary>
    /// Instantiates the role prefab as a child of RolePos, keeping its local transform, then passes
    /// its renderers and RTF's RectTransform to UiDepth. RoleTF keeps only the newest clone.
    /// </summary>
    public Transform CloneRole(int RoleI, Transform RolePos, Transform RTF)
    {
        RoleTF = Instantiate(RolesPre[RoleI]) as Transform;
        RoleTF.SetParent(RolePos, false);
        UiDepth.self.SetChangeRendersDepth(RTF.GetComponent<RectTransform>(), RoleTF.GetComponentsInChildren<Renderer>());
        return RoleTF;
    }

    /// <summary>
    /// Same steps as CloneRole, using FruitPre and FruitTF.
    /// </summary>
    public Transform CloneFruit(int FruitI, Transform FruitPos, Transform RTF)
    {
        FruitTF = Instantiate(FruitPre[FruitI]) as Transform;
        FruitTF.SetParent(FruitPos, false);
        UiDepth.self.SetChangeRendersDepth(RTF.GetComponent<RectTransform>(), FruitTF.GetComponentsInChildren<Renderer>());
        return FruitTF;
    }

    /// <summary>
    /// Includes inactive children and skips systems that already carry the component, so repeated
    /// calls add no duplicates; a null or destroyed obj is ignored.
    /// </summary>
    public void SetParticleUnscaleTime(GameObject obj)
    {
        if (!obj)
            return;

        ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            if (!particles[i].gameObject.GetComponent<ParticleIgnoreTimeScale>())
                particles[i].gameObject.AddComponent<ParticleIgnoreTimeScale>();
        }
    }

    /// <summary>
    /// Hero indices 0 to 3 each map to one shooting clip; any other index plays nothing.
    /// </summary>
    public void PlayShootAudio(int playerID)
    {
        switch (playerID)
        {
            case 0: { Data.self.SetPlayEffectAC(blcx_fly_shootClip); break; }
            case 1: { Data.self.SetPlayEffectAC(clx_fly_shootClip); break; }
            case 2: { Data.self.SetPlayEffectAC(lxg_fly_shootClip); break; }
            case 3: { Data.self.SetPlayEffectAC(gbzs_fly_shootClip); break; }
        }
    }
    /// <summary>
    /// Index 3 uses FruitAudioClip[3], so that array needs at least four clips.
    /// </summary>
    public void PlayBuyAudio(int playerID)
    {
        switch (playerID)
        {
            case 0: { Data.self.SetPlaySpeakAC(sound_hero_1Clip); break; }
            case 1: { Data.self.SetPlaySpeakAC(sound_hero_2Clip); break; }
            case 2: { Data.self.SetPlaySpeakAC(sound_hero_3Clip); break; }
            case 3: { Data.self.SetPlaySpeakAC(FruitAudioClip[3]); break; }
        }
    }

    public void PlayAfterBuy()
    {
        Data.self.SetPlayEffectAC(after_gotClip);
    }

    /// <summary>
    /// Only the newest entry is read, by GetCurPage and ShowGift.
    /// </summary>
    [NonSerialized]
    public List<LogUiPos> UiPos = new List<LogUiPos>();
    [NonSerialized]
    public bool isCanCallEvent = true;
    /// <summary>
    /// Gates the Escape handling in Update.
    /// </summary>
    [NonSerialized]
    public bool isCanBack = true;
    private bool curIsMultiTouch = true;

    /// <summary>
    /// Returns a fixed label for the newest UiPos entry, which VIPPanel logs as the origin page;
    /// null when the trail is empty and an empty string for values not listed.
    /// </summary>
    public string GetCurPage()
    {
        if (UiPos.Count <= 0) { return null; }

        LogUiPos last = UiPos[UiPos.Count - 1];
        string ret = string.Empty;

        switch (last)
        {
            case LogUiPos.start:
                ret = "开始界面";
                break;

            case LogUiPos.selectRole:
                ret = "选人界面";
                break;

            case LogUiPos.weaponUp:
                ret = "武器升级界面";
                break;

            case LogUiPos.selectCapter:
                ret = "选关界面";
                break;

            case LogUiPos.gamePause:
                ret = "暂停界面";
                break;

            case LogUiPos.dead:
                ret = "死亡界面";
                break;

            case LogUiPos.gamePanel:
                ret = "游戏界面";
                break;

            case LogUiPos.pet:
                ret = "宠物界面";
                break;

            case LogUiPos.shopPanel:
                ret = "商店界面";
                break;

            case LogUiPos.WinPanel:
                ret = "胜利界面";
                break;
        }

        return ret;
    }

    /// <summary>
    /// Passes isStart to the GiftController on the panel matching the newest UiPos entry; an empty
    /// trail or the pause entry does nothing. Each listed panel needs a GiftController, otherwise
    /// GetComponent returns null and the call throws.
    /// </summary>
    public void ShowGift(bool isStart = true)
    {
        if (UiPos.Count <= 0) { return; }

        LogUiPos last = UiPos[UiPos.Count - 1];

        switch (last)
        {
            case LogUiPos.start:
                startPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.selectRole:
                roleSelectPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.weaponUp:
                weaponSelectPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.selectCapter:
                CapterPanelTF.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.gamePause:
                break;

            case LogUiPos.dead:
                deadTop.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.gamePanel:
                gamePanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.pet:
                petSelectPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.shopPanel:
                mallCenter.GetComponent<GiftController>().ShowGifts(isStart);
                break;

            case LogUiPos.WinPanel:
                GameWinPanelTF.GetComponent<GiftController>().ShowGifts(isStart);
                break;
        }
    }
}
