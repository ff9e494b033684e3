/*
 * Starts a chapter in a fixed order. It copies the chapter's modes into Data and resets every
 * per-run counter, loads the chapter scene, then starts its music and spawns the hero and pet at
 * the scene's StartPoint. SetLoadMainChapter returns the coroutine, so a caller can yield on it
 * until spawning is done. The object outlives scene loads, so mainChapters stays readable from
 * every scene.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 章节管理（跨场景保留）：章节表 mainChapters，以及进入章节：重置本局数据、载入章节场景、
/// 在场景的 "StartPoint" 处生成主角和出战的宠物。
/// </summary>
public class ChapterMgr : MonoBehaviour
{
    public static ChapterMgr self;

    /// <summary>
    /// 章节目标：普通（到达终点或击败Boss）、击杀指定数量敌人、坚持指定波数、限时。
    /// </summary>
    public enum ChapterType
    {
        Normal,
        KillAssignNumEnemy,
        KillAssignWave,
        LimitTime
    }

    [Serializable]
    public class Chapter
    {
        public enum ThingType
        {
            Coin,
            Diamond,
            PetFood
        }

        /// <summary>
        /// 通关奖励：thingType 在 minNum..maxNum 间随机，isFirstAchive 的为首次通关奖励，achiveMultiple 为获得几率。
        /// </summary>
        [Serializable]
        public class WinGain
        {
            public ThingType thingType;
            public int minNum;
            public int maxNum;
            public bool isFirstAchive;
            public float achiveMultiple;
        }

        public string sceneName;        //章节场景
        public GameMode gameMode;       //游戏模式
        public ChapterMode chapterMode; //方案
        public AudioClip bgAudioClip;   //章节背景音乐
        public bool isJullyStart;       //以巨神开始
        public ChapterType chapterType;
        public bool isBoss;
        public int assignNum;
        public int assignWave;
        public float limitTime;
        public int needCoin;            //重玩Boss关的金币
        public int needPowerNum;        //推荐战力
        public int sweepDiamond;        //扫荡的钻石
        public WinGain[] winGains;
    }

    public Chapter[] mainChapters;
    public int maxEnemyNum;     //攻击模式同时存在的最多敌人数

    void Awake()
    {
        self = this;
        // Kept across loads, because StartLoadMainChapter keeps running after the scene it started
        // in is unloaded.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 进入第 level 章，载入完成（主角已生成）时协程结束。
    /// </summary>
    public Coroutine SetLoadMainChapter(int level)
    {
        return StartCoroutine(StartLoadMainChapter(level));
    }

    private IEnumerator StartLoadMainChapter(int level)
    {
        Data data = Data.self;
        Chapter chapter = mainChapters[level];
        // Reset before the load, so objects in the new scene start from these values.
        data.curChapterI = level;
        data.curGameMode = chapter.gameMode;
        data.curChapterMode = chapter.chapterMode;
        data.curPetI = data.savePetI;
        data.isGameOver = false;
        data.isGameWin = false;
        data.curKillEnemyNum = 0;
        data.curComboNum = 0;
        data.curMaxComboNum = 0;
        data.curWaveI = 0;
        data.curCoinGetNum = 0;
        data.curReviveNum = 0;
        data.curVipReviveNum = data.saveIsVip3 ? 1 : 0;    // 至尊VIP每局自带一次复活
        data.curAttackModeEnemyNum = 0;
        data.curAttackModeEnemyBionts.Clear();
        // 复活类宠物的复活次数
        if (data.curPetI >= 0 && data.pets[data.curPetI].passiveSkill.type == Pet.PassiveSkill.Type.Revive)
        {
            // Example: baseNum 1, addNumWithLevel 0.5 and pet level 3 give 2.5, cut to 2. With VIP
            // the run has 3 revives in all.
            data.curVipReviveNum += (int)(data.pets[data.curPetI].passiveSkill.baseNum + data.pets[data.curPetI].passiveSkill.addNumWithLevel * data.savePetLevels[data.curPetI]);
        }

        // Yielding the async operation waits until the new scene is loaded.
        yield return Application.LoadLevelAsync(chapter.sceneName);

        UiMgr.Self.gameBgAudioClip = chapter.bgAudioClip;
        data.SetPlayBgAC(chapter.bgAudioClip);
        // 无尽模式的场景由 AttackEndlessMgr 自己生成主角和宠物
        if (FindObjectOfType<AttackEndlessMgr>() == null)
        {
            // The scene must contain an object named StartPoint; the hero and pet both spawn on
            // it.
            Vector3 startV3 = GameObject.Find("StartPoint").transform.position;
            // Spawns the prefab at curPlayerI, which is not set here and must already be chosen.
            Instantiate(data.players[data.curPlayerI].gameObject, startV3, Quaternion.identity);
            if (data.curPetI >= 0)
            {
                Instantiate(data.pets[data.curPetI].gameObject, startV3, Quaternion.identity);
            }
        }
    }
}
