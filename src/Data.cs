/*
 * Keeps one shared store, reached through Data.self, holding the save record, per-run counters and
 * tables filled in the scene. SetLoadData fills every save field from PlayerPrefs, and SetSaveData
 * writes them back under the same key names, so a new field needs matching keys in both. Spending
 * methods change memory only; callers persist with SetSaveData. Sound playback, debuff lookup,
 * buff sums, logging and the pet-upgrade hint all read these fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 数据中心：存档（PlayerPrefs 读写）、本局状态、游戏配置表，以及花费、音效、对象池等公共服务。
/// 放在 "LoadUI" 场景的最前面，Awake 时读档，UiMgr 等在自己的 Awake 里就会用到。
/// </summary>
public class Data : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. A second Data's Awake would replace it.
    /// </summary>
    public static Data self;

    /// <summary>
    /// 碎片种类，值即 saveSuiPian 的格子号（也是 GameRewardPanel.img_SP、SPPanel.spInform 的下标）：
    /// 香橙礼包给 XC、CM（2、4 格），小果礼包给 XG、PT（0、6 格）
    /// </summary>
    public enum Temp_SP
    {
        /// <summary>
        /// Values step by two, so cells 1, 3 and 5 of the seven-cell saveSuiPian have no name here.
        /// </summary>
        XG = 0,
        XC = 2,
        CM = 4,
        PT = 6
    }

    /// <summary>
    /// 一种生物的 debuff 效果表
    /// </summary>
    [Serializable]
    public class BiontDebuffEffects
    {
        /// <summary>
        /// getDebuffEffects returns the first entry with a matching type.
        /// </summary>
        public BiontType type;
        public DebuffEffect[] effects;
    }

    #region 配置（场景里填写）

    public Player[] players;                //英雄预制体，下标即英雄号
    public Pet[] pets;                      //宠物预制体，下标即宠物号
    public WeaponGroup[] PianQianWeapon;    //关卡里可拾取的武器预制体 [英雄].weapon[武器]
    /// <summary>
    /// Besides sizing saveMissions, this sets the last index that GetMaxUnlockChapterI allows.
    /// </summary>
    public int chapterNum;                  //主线章节数，与 ChapterMgr.mainChapters 等长（saveMissions 的长度）
    public BiontDebuffEffects[] biontDebuffs;

    public int playerLayer;
    public int sceneLayer;
    public LayerMask sceneLayerMask;
    public LayerMask enemyLayerMask;
    public LayerMask triggerLayerMask;

    public Build build;
    public BuildType buildType;
    public int minNeedUpdateChapterI;       //从这一章起需要先下载更新包
    public int willUpdateVersion;           //更新包版本
    public string UpdateAddress;            //更新包地址

    public GameObject GoldCoinObj;
    public AudioClip springAC;
    public AudioSource bgAS;                //背景音乐
    public AudioSource effectAS;            //音效
    public AudioSource speakAS;             //语音

    public ObjectPool objectPool;
    public ObjectPool uiPool;

    #endregion

    #region 存档

    [NonSerialized] public SavePlayer[] _savePlayers;
    /// <summary>
    /// The obscured types convert to and from int implicitly, which is how they pass through
    /// PlayerPrefs.
    /// </summary>
    [NonSerialized] public ObscuredInt saveCoin;
    [NonSerialized] public ObscuredInt saveDiamond;
    [NonSerialized] public ObscuredInt savePetFood;
    /// <summary>
    /// Starts at 20 on a new save; CapterTF treats 20, or 40 with saveIsVip3, as full.
    /// </summary>
    [NonSerialized] public int saveStrength;                    //体力
    /// <summary>
    /// Whole seconds from DateTime ticks divided by 10,000,000. This count is far above int range,
    /// so it is stored as a string.
    /// </summary>
    [NonSerialized] public ObscuredString saveStrengthAddTm;    //上次恢复体力的时间（秒）
    [NonSerialized] public ObscuredInt savePassChapterI;        //已通过的最大章节，-1 为一章未过
    [NonSerialized] public ObscuredInt[] saveMissions;          //每章的星数
    [NonSerialized] public ObscuredInt[] saveSuiPian;           //每格碎片的数量
    [NonSerialized] public ObscuredInt[] savePetLevels;         //每只宠物的等级，0 为未拥有
    [NonSerialized] public ObscuredInt savePetI;                //出战的宠物，-1 为没有
    [NonSerialized] public ObscuredInt saveUpdateVersion;
    [NonSerialized] public bool saveIsVip3;
    [NonSerialized] public int saveGotVipAwardDay;              //领取 VIP 每日奖励的日子（年*1000+DayOfYear）
    [NonSerialized] public bool saveYiMao;
    [NonSerialized] public bool saveBuyThLib;
    [NonSerialized] public bool saveBuyCzLib;
    [NonSerialized] public bool saveWeaponBag;
    [NonSerialized] public ObscuredBool saveXiangchengBag;
    [NonSerialized] public bool saveXiaoguoBag;
    [NonSerialized] public bool savePetBag;
    [NonSerialized] public bool saveSuperbigBag;
    [NonSerialized] public bool saveIsWeaponUnlock;
    [NonSerialized] public bool saveIsFirstPassThreeCapter;
    [NonSerialized] public bool saveIsPlayerUp;
    [NonSerialized] public bool saveIsTeachWeaponSelect;
    [NonSerialized] public bool saveIsFirstBuyWeapon;
    [NonSerialized] public bool saveIsFirstDead;
    [NonSerialized] public bool saveIsShowNewChapter;
    [NonSerialized] public int savePayNum;
    [NonSerialized] public int saveDayPayRmbNum;
    [NonSerialized] public int saveAllPayRmbNum;
    [NonSerialized] public int saveBeStrongNum;

    #endregion

    #region 本局状态

    [NonSerialized] public int curPlayerI;
    /// <summary>
    /// -1 means no pet; ChapterMgr copies savePetI into it at each chapter start.
    /// </summary>
    [NonSerialized] public int curPetI = -1;
    [NonSerialized] public int curChapterI;
    [NonSerialized] public GameMode curGameMode;
    [NonSerialized] public ChapterMode curChapterMode;
    [NonSerialized] public bool isCurNew;                       //当前英雄是否用新皮肤
    [NonSerialized] public bool isVipReward;
    [NonSerialized] public bool isGameOver;
    [NonSerialized] public bool isGameWin;
    [NonSerialized] public int curComboNum;
    [NonSerialized] public int curMaxComboNum;
    [NonSerialized] public int curKillEnemyNum;
    [NonSerialized] public int curCoinGetNum;
    [NonSerialized] public int curReviveNum;
    /// <summary>
    /// Set at chapter start: one for VIP plus any from a revive pet.
    /// </summary>
    [NonSerialized] public int curVipReviveNum;
    [NonSerialized] public int curWaveI;
    [NonSerialized] public int curAttackModeEnemyNum;
    [NonSerialized] public List<Biont> curAttackModeEnemyBionts = new List<Biont>();

    #endregion

    void Awake()
    {
        self = this;
        // Survives scene loads, so save and run state carry from the UI scenes into chapter
        // scenes.
        DontDestroyOnLoad(gameObject);
        // Needs players, pets and chapterNum filled in, because the loaded array sizes come from
        // them.
        SetLoadData();
    }

    #region 读写数据

    /// <summary>
    /// 每个值一个键，键名即字段名；数组加下标（saveMissions0），英雄与武器按字段路径
    /// （_savePlayers0.level、_savePlayers0.saveWeapons1.isHave）
    /// </summary>
    public void SetSaveData()
    {
        PlayerPrefs.SetInt("saveCoin", saveCoin);
        PlayerPrefs.SetInt("saveDiamond", saveDiamond);
        PlayerPrefs.SetInt("savePetFood", savePetFood);
        PlayerPrefs.SetInt("saveStrength", saveStrength);
        PlayerPrefs.SetString("saveStrengthAddTm", saveStrengthAddTm);
        PlayerPrefs.SetInt("savePassChapterI", savePassChapterI);
        PlayerPrefs.SetInt("savePetI", savePetI);
        PlayerPrefs.SetInt("saveUpdateVersion", saveUpdateVersion);
        // Booleans are stored as 1 or 0, and SetLoadData treats only 1 as true.
        PlayerPrefs.SetInt("saveIsVip3", saveIsVip3 ? 1 : 0);
        PlayerPrefs.SetInt("saveGotVipAwardDay", saveGotVipAwardDay);
        PlayerPrefs.SetInt("saveYiMao", saveYiMao ? 1 : 0);
        PlayerPrefs.SetInt("saveBuyThLib", saveBuyThLib ? 1 : 0);
        PlayerPrefs.SetInt("saveBuyCzLib", saveBuyCzLib ? 1 : 0);
        PlayerPrefs.SetInt("saveWeaponBag", saveWeaponBag ? 1 : 0);
        PlayerPrefs.SetInt("saveXiangchengBag", saveXiangchengBag ? 1 : 0);
        PlayerPrefs.SetInt("saveXiaoguoBag", saveXiaoguoBag ? 1 : 0);
        PlayerPrefs.SetInt("savePetBag", savePetBag ? 1 : 0);
        PlayerPrefs.SetInt("saveSuperbigBag", saveSuperbigBag ? 1 : 0);
        PlayerPrefs.SetInt("saveIsWeaponUnlock", saveIsWeaponUnlock ? 1 : 0);
        PlayerPrefs.SetInt("saveIsFirstPassThreeCapter", saveIsFirstPassThreeCapter ? 1 : 0);
        PlayerPrefs.SetInt("saveIsPlayerUp", saveIsPlayerUp ? 1 : 0);
        PlayerPrefs.SetInt("saveIsTeachWeaponSelect", saveIsTeachWeaponSelect ? 1 : 0);
        PlayerPrefs.SetInt("saveIsFirstBuyWeapon", saveIsFirstBuyWeapon ? 1 : 0);
        PlayerPrefs.SetInt("saveIsFirstDead", saveIsFirstDead ? 1 : 0);
        PlayerPrefs.SetInt("saveIsShowNewChapter", saveIsShowNewChapter ? 1 : 0);
        PlayerPrefs.SetInt("savePayNum", savePayNum);
        PlayerPrefs.SetInt("saveDayPayRmbNum", saveDayPayRmbNum);
        PlayerPrefs.SetInt("saveAllPayRmbNum", saveAllPayRmbNum);
        PlayerPrefs.SetInt("saveBeStrongNum", saveBeStrongNum);

        // Bounds are the in-memory lengths, so after a size change only that many cells are
        // written. Keys beyond them stay in PlayerPrefs untouched.
        for (int i = 0; i < saveMissions.Length; i++)
        {
            PlayerPrefs.SetInt("saveMissions" + i, saveMissions[i]);
        }
        for (int i = 0; i < saveSuiPian.Length; i++)
        {
            PlayerPrefs.SetInt("saveSuiPian" + i, saveSuiPian[i]);
        }
        for (int i = 0; i < savePetLevels.Length; i++)
        {
            PlayerPrefs.SetInt("savePetLevels" + i, savePetLevels[i]);
        }
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            // Example: hero 1, weapon 2 gives keys such as _savePlayers1.saveWeapons2.isHave.
            string key = "_savePlayers" + i + ".";
            SavePlayer player = _savePlayers[i];
            PlayerPrefs.SetInt(key + "level", player.level);
            PlayerPrefs.SetInt(key + "weaponI", player.weaponI);
            PlayerPrefs.SetInt(key + "isBuySkin", player.isBuySkin ? 1 : 0);
            PlayerPrefs.SetInt(key + "isHaveWing", player.isHaveWing ? 1 : 0);
            for (int j = 0; j < player.saveWeapons.Length; j++)
            {
                string weaponKey = key + "saveWeapons" + j + ".";
                SaveWeapon weapon = player.saveWeapons[j];
                PlayerPrefs.SetInt(weaponKey + "isHave", weapon.isHave ? 1 : 0);
                PlayerPrefs.SetInt(weaponKey + "isTempUse", weapon.isTempUse ? 1 : 0);
                PlayerPrefs.SetInt(weaponKey + "weaponLevel", weapon.weaponLevel);
                PlayerPrefs.SetInt(weaponKey + "weaponStageI", weapon.weaponStageI);
            }
        }
    }

    /// <summary>
    /// 读档。没有的键取新档的值：英雄 0 已拥有（1 级，装备并拥有武器 0），其余英雄 0 级；
    /// 武器都从 1 级起；体力满 20；一章未过；没有出战宠物
    /// </summary>
    public void SetLoadData()
    {
        // Each default is the new-save value, so a missing key and a fresh install read the same.
        saveCoin = PlayerPrefs.GetInt("saveCoin", 0);
        saveDiamond = PlayerPrefs.GetInt("saveDiamond", 0);
        savePetFood = PlayerPrefs.GetInt("savePetFood", 0);
        saveStrength = PlayerPrefs.GetInt("saveStrength", 20);
        // Defaults to the current time, so a new save starts its strength timer now.
        saveStrengthAddTm = PlayerPrefs.GetString("saveStrengthAddTm", (DateTime.Now.Ticks / 10000000).ToString());
        savePassChapterI = PlayerPrefs.GetInt("savePassChapterI", -1);
        savePetI = PlayerPrefs.GetInt("savePetI", -1);
        saveUpdateVersion = PlayerPrefs.GetInt("saveUpdateVersion", 0);
        saveIsVip3 = PlayerPrefs.GetInt("saveIsVip3", 0) == 1;
        saveGotVipAwardDay = PlayerPrefs.GetInt("saveGotVipAwardDay", 0);
        saveYiMao = PlayerPrefs.GetInt("saveYiMao", 0) == 1;
        saveBuyThLib = PlayerPrefs.GetInt("saveBuyThLib", 0) == 1;
        saveBuyCzLib = PlayerPrefs.GetInt("saveBuyCzLib", 0) == 1;
        saveWeaponBag = PlayerPrefs.GetInt("saveWeaponBag", 0) == 1;
        saveXiangchengBag = PlayerPrefs.GetInt("saveXiangchengBag", 0) == 1;
        saveXiaoguoBag = PlayerPrefs.GetInt("saveXiaoguoBag", 0) == 1;
        savePetBag = PlayerPrefs.GetInt("savePetBag", 0) == 1;
        saveSuperbigBag = PlayerPrefs.GetInt("saveSuperbigBag", 0) == 1;
        saveIsWeaponUnlock = PlayerPrefs.GetInt("saveIsWeaponUnlock", 0) == 1;
        saveIsFirstPassThreeCapter = PlayerPrefs.GetInt("saveIsFirstPassThreeCapter", 0) == 1;
        saveIsPlayerUp = PlayerPrefs.GetInt("saveIsPlayerUp", 0) == 1;
        saveIsTeachWeaponSelect = PlayerPrefs.GetInt("saveIsTeachWeaponSelect", 0) == 1;
        saveIsFirstBuyWeapon = PlayerPrefs.GetInt("saveIsFirstBuyWeapon", 0) == 1;
        saveIsFirstDead = PlayerPrefs.GetInt("saveIsFirstDead", 0) == 1;
        saveIsShowNewChapter = PlayerPrefs.GetInt("saveIsShowNewChapter", 0) == 1;
        savePayNum = PlayerPrefs.GetInt("savePayNum", 0);
        saveDayPayRmbNum = PlayerPrefs.GetInt("saveDayPayRmbNum", 0);
        saveAllPayRmbNum = PlayerPrefs.GetInt("saveAllPayRmbNum", 0);
        saveBeStrongNum = PlayerPrefs.GetInt("saveBeStrongNum", 0);

        // Sized from chapterNum, not from stored data: extra stored chapters are ignored and
        // missing ones read 0 stars.
        saveMissions = new ObscuredInt[chapterNum];
        for (int i = 0; i < saveMissions.Length; i++)
        {
            saveMissions[i] = PlayerPrefs.GetInt("saveMissions" + i, 0);
        }
        // 碎片共 7 格（SuiPianCtrl 的进度按 7 计）
        saveSuiPian = new ObscuredInt[7];
        for (int i = 0; i < saveSuiPian.Length; i++)
        {
            saveSuiPian[i] = PlayerPrefs.GetInt("saveSuiPian" + i, 0);
        }
        // One level per pet prefab. 0 means not owned, which is also what a newly added pet reads.
        savePetLevels = new ObscuredInt[pets.Length];
        for (int i = 0; i < savePetLevels.Length; i++)
        {
            savePetLevels[i] = PlayerPrefs.GetInt("savePetLevels" + i, 0);
        }
        _savePlayers = new SavePlayer[players.Length];
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            string key = "_savePlayers" + i + ".";
            SavePlayer player = new SavePlayer();
            // Only hero 0 defaults to level 1, so a new save owns exactly that hero.
            player.level = PlayerPrefs.GetInt(key + "level", i == 0 ? 1 : 0);
            player.weaponI = PlayerPrefs.GetInt(key + "weaponI", 0);
            player.isBuySkin = PlayerPrefs.GetInt(key + "isBuySkin", 0) == 1;
            player.isHaveWing = PlayerPrefs.GetInt(key + "isHaveWing", 0) == 1;
            // The weapon count follows the hero prefab's weapons array.
            player.saveWeapons = new SaveWeapon[players[i].weapons.Length];
            for (int j = 0; j < player.saveWeapons.Length; j++)
            {
                string weaponKey = key + "saveWeapons" + j + ".";
                SaveWeapon weapon = new SaveWeapon();
                // Only hero 0's weapon 0 starts owned, matching the weaponI default of 0.
                weapon.isHave = PlayerPrefs.GetInt(weaponKey + "isHave", i == 0 && j == 0 ? 1 : 0) == 1;
                weapon.isTempUse = PlayerPrefs.GetInt(weaponKey + "isTempUse", 0) == 1;
                // 武器 1 级为初始等级（升级花费表从 1 级起）
                weapon.weaponLevel = PlayerPrefs.GetInt(weaponKey + "weaponLevel", 1);
                weapon.weaponStageI = PlayerPrefs.GetInt(weaponKey + "weaponStageI", 0);
                player.saveWeapons[j] = weapon;
            }
            _savePlayers[i] = player;
        }
    }

    #endregion

    #region 花费

    /// <summary>金币够才扣，返回是否扣了（调用方自己存档）</summary>
    public bool SetUseCoin(int coin)
    {
        // Example: with 100 coins, a cost of 120 returns false and leaves 100; a cost of 100
        // leaves 0 and returns true.
        if (saveCoin < coin)
        {
            return false;
        }
        saveCoin -= coin;
        return true;
    }

    /// <summary>钻石够才扣，返回是否扣了（调用方自己存档）</summary>
    public bool SetUseDiamond(int diamond)
    {
        if (saveDiamond < diamond)
        {
            return false;
        }
        saveDiamond -= diamond;
        return true;
    }

    /// <summary>
    /// 宠物升级：金币和宠物粮都够才一起扣，返回 0；宠物粮不够返回 2，金币不够返回 1，都不扣
    /// </summary>
    public int SetUsePetFood(int coin, int petFood)
    {
        // Pet food is checked first, so when both are short the result is 2.
        if (savePetFood < petFood)
        {
            return 2;
        }
        if (saveCoin < coin)
        {
            return 1;
        }
        saveCoin -= coin;
        savePetFood -= petFood;
        return 0;
    }

    /// <summary>碎片格 type 加一片，并用奖励界面弹出这块碎片（调用方自己存档）</summary>
    public void addSP(Temp_SP type)
    {
        // The enum value is the cell, so PT adds to cell 6. The reward panel is set before it is
        // shown.
        saveSuiPian[(int)type]++;
        UiMgr.Self.gamerewardPanel.setSuiPianReward(type);
        UiMgr.Self.gamerewardPanel.gameObject.SetActive(true);
    }

    #endregion

    #region 声音

    public void SetPlayBgAC(AudioClip clip)
    {
        bgAS.clip = clip;
        // Background music always loops until another clip replaces it.
        bgAS.loop = true;
        bgAS.Play();
    }

    public void SetPlayEffectAC(AudioClip clip)
    {
        // PlayOneShot lets effects overlap on one source without changing its clip.
        effectAS.PlayOneShot(clip);
    }

    /// <summary>语音同时只播一句：先停掉正在说的</summary>
    public void SetPlaySpeakAC(AudioClip clip)
    {
        speakAS.Stop();
        speakAS.clip = clip;
        speakAS.Play();
    }

    #endregion

    /// <summary>
    /// 已解锁的最大章节号：已通过的下一章，最多到最后一章
    /// </summary>
    public int GetMaxUnlockChapterI()
    {
        // Example: with 10 chapters, savePassChapterI -1 gives 0, and 9 gives min(10, 9) = 9.
        return Mathf.Min(savePassChapterI + 1, saveMissions.Length - 1);
    }

    /// <summary>
    /// buffs 中 type 类属性在 level 级时的总和：每个 numBase + level * numAddWithLevel
    /// </summary>
    public float GetBuffTotalNum(Buff[] buffs, Buff.Type type, int level)
    {
        float total = 0;
        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].type == type)
            {
                // Example: two matching buffs with numBase 5 and numAddWithLevel 2 at level 3 give
                // 11 each, 22 in total; other types add nothing.
                total += buffs[i].numBase + level * buffs[i].numAddWithLevel;
            }
        }
        return total;
    }

    /// <summary>type 类生物的 debuff 效果表，表里没有这类生物时为空</summary>
    public DebuffEffect[] getDebuffEffects(BiontType type)
    {
        for (int i = 0; i < biontDebuffs.Length; i++)
        {
            if (biontDebuffs[i].type == type)
            {
                // Returns the table's own array, not a copy, so a caller that writes into it
                // changes the table.
                return biontDebuffs[i].effects;
            }
        }
        // Never null: a type not in the table gets a new empty array.
        return new DebuffEffect[0];
    }

    /// <summary>
    /// 本局结束的记录：从游戏界面到结算界面，备注 用户id_章节_复活次数_本局金币
    /// </summary>
    public void SetDeathLog()
    {
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = "游戏界面";
        log.GoalPage = UiMgr.Self.GetCurPage();
        // Example: chapter index 2, one revive and 250 coins give the remark uid_3_1_250.
        log.remark = UiMgr.Self.uId + "_" + (curChapterI + 1) + "_" + curReviveNum + "_" + curCoinGetNum;
        Logment.self.setPageGoto(log);
    }

    /// <summary>
    /// 宠物按钮上的提示：有已拥有、未满级、而且手上的金币和宠物粮够升一级的宠物时显示
    /// </summary>
    public void showPetTip(Transform tf)
    {
        bool isCanUp = false;
        for (int i = 0; i < savePetLevels.Length; i++)
        {
            int level = savePetLevels[i];
            upPetNeedCost cost = UiMgr.Self.upPetCost[i];
            // The coin need grows linearly and the food need geometrically. With petFoodBase 10
            // and costCliff 1.5, level 3 needs (int)(10 × 2.25) = 22 food. Level 0 pets are
            // skipped as not owned.
            if (level > 0 && level < cost.maxLevel
                && saveCoin >= cost.coinBase + level * cost.coinAddWithLevel
                && savePetFood >= (int)((float)cost.petFoodBase * Mathf.Pow(cost.costCliff, level - 1)))
            {
                isCanUp = true;
                break;
            }
        }
        // The hint shows if any single pet qualifies; the loop stops at the first one.
        tf.gameObject.SetActive(isCanUp);
    }
}

/// <summary>
/// 一个英雄的存档：等级（0 为未拥有）、装备的武器、是否买了新皮肤、是否有翅膀、各武器的存档
/// </summary>
[Serializable]
public class SavePlayer
{
    public ObscuredInt level;
    public ObscuredInt weaponI;
    public ObscuredBool isBuySkin;
    public bool isHaveWing;
    /// <summary>
    /// SetLoadData sets its length from the hero prefab's weapons.
    /// </summary>
    public SaveWeapon[] saveWeapons;
}

/// <summary>
/// 一把武器的存档：是否拥有、是否试用中、等级、阶段（特效档次）
/// </summary>
[Serializable]
public class SaveWeapon
{
    public ObscuredBool isHave;
    public ObscuredBool isTempUse;
    public ObscuredInt weaponLevel;
    public int weaponStageI;
}

/// <summary>
/// 包的设置：isWWW 为需要下载更新包的版本
/// </summary>
[Serializable]
public class Build
{
    public bool isWWW;
}

/// <summary>
/// 一个英雄在关卡里可拾取的各武器预制体
/// </summary>
[Serializable]
public class WeaponGroup
{
    public GameObject[] weapon;
}
