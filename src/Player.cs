/*
 * Drives the player character: Awake picks and hides a body, and Start loads level, weapon, skin
 * and attributes from the save data, then either starts the run or begins attack mode. Each Update
 * refreshes body and head points and wall contact, applies ground and HoldWall rules, and then
 * runs the per-frame checks for buffs, animation-driven state changes, debuffs, strengthening and
 * auto attack. Every state change passes through SetState, which rejects forbidden transitions,
 * and then SetAnimParam, which applies entry side effects and writes the StateI animator integer
 * and curStateType. SetCheckAnimState reads the animator's layer-0 clip name and normalized time
 * to fire hits and to leave a state when its clip ends. The public Set* methods are the input
 * entry points, and they share the Data.self, UiMgr.Self and CameraMgr.self singletons.
 */
using System;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

/// <summary>
/// 玩家
/// </summary>
public class Player : Biont
{
    #region//parameter

    /// <summary>
    /// Assigned in Awake, so other code reaches whichever Player awoke last through this field.
    /// </summary>
    public static Player self;  //主角静态变量
    private Animator _animator;     //动画
    private CapsuleCollider thisCapsuleCollider;    //碰撞盒
    [NonSerialized]
    public Vector3 headV3;
    public Transform SpawnParentTF; //生成物体时的父Transform
    public Transform[] forzenEffectTFs; //冰冻特效的TF
    private Transform curWing;   //当前的翅膀
    [NonSerialized]
    public bool isLookRight = true;     //默认朝向

    /// <summary>
    /// SetAnimParam writes (int)StateEnum to this animator parameter, so inserting or reordering
    /// StateEnum members changes the numbers the animator receives.
    /// </summary>
    private static string stateI_Str = "StateI";

    /// <summary>
    /// 角色状态枚举
    /// </summary>
    public enum StateEnum
    {
        Move,       //移动/静止
        Jump,       //跳斩
        HoldWall,   //滞壁
        Roll,       //翻滚
        Hurt,       //受伤
        Dead,       //死亡
        Attack,     //攻击
        Skill,      //技能
        Celebrate,  //庆祝
        Bump,
        RunAttack,  //奔跑攻击
        FlyModePre,
        FlyMode,    //飞行模式
        OnRope,     //绳索
        OnRopeAttack,//绳索攻击
        Win,        //胜利
        RollLoop,   //关卡3——翻滚回环
        ChangeBody,
        ShowRobot,
        ComeBack,   //巨人击退后返回
        Revive,
        Sprint,     //疾跑,
        Dash,
        HeTi,
        JieTi
    }

    /// <summary>
    /// Indexes this character's record in Data.self._savePlayers and UiMgr.Self.PlayerProperty, and
    /// selects special cases: id 1 and id 3 adjust the skill camera, id 3 with weapon 3 uses plan
    /// 1, and id 3 skips wing and skin setup.
    /// </summary>
    public int id;

    #region//Attribute
    public float moveSpeed;     //移动速度
    public float flySpeed;     //飞行速度
    public float jumpSpeed;     //Y轴跳跃速度
    public float holdWallSpeed;   //滞壁时的速度
    [NonSerialized]
    public int curWeaponAttack; //武器当前的攻击力
    [NonSerialized]
    public float curCritRate;   //当前武器的暴击率

    /// <summary>
    /// 主角属性
    /// </summary>

    /// <summary>
    /// 最大生命
    /// </summary>
    public int maxHpBase;
    /// <summary>
    /// SetInitAttribute computes maxHp as maxHpBase + curLevel × maxHpAddWithLevel, then adds the
    /// pet's MaxHp buff and scales by 1.1 for the new skin.
    /// </summary>
    public int maxHpAddWithLevel;
    public int maxHp;
    /// <summary>
    /// 当前生命
    /// </summary>
    public int curHp;

    //角色当前等级和武器信息
    private int curLevel;   //当前等级
    /// <summary>
    /// Indexes weapons; SetWeapon and SetControlSkill use it, and skill numbers are offset by
    /// (curWeaponI − 1) × 2.
    /// </summary>
    private int curWeaponI; //当前武器i
    /// <summary>
    /// Equals curWeaponI, except that weapon 0 maps to 1, so normalAttackClasses[curAnimatorWeaponI
    /// - 1] is never index −1 and clip names read "Attack1…" for both.
    /// </summary>
    private int curAnimatorWeaponI; //动画层当前使用的武器的i
    private bool isShowWeapen;  //是否显示武器
    private bool isShowJumpEffect;
    #endregion

    /// <summary>
    /// 技能
    /// </summary>
    public Skill[] _Skills;

    //武器数据
    public WeaponClass[] weapons;

    //攻击特效
    public GameObject[] attackEnemyEffectObjs;

    //攻击语句
    public AudioClip[] attackSpeakACs;
    public AudioClip[] attackMissACs;

    //普通攻击相关
    public NormalAttackClass[] normalAttackClasses;
    public AttackClass[] runAttacks;
    //绳索上攻击
    public bool isRobotUse;//巨大使用时，机器人状态绳索攻击方式不同
    public AttackClass[] onRopeAttacks;

    //绊倒的效果
    public GameObject TripEffectObj;

    //普通受击效果
    public GameObject NormalBeAttObj;

    private int curPetI;
    /// <summary>
    /// Counts overlapping scene-layer triggers, so leaving one of two touching ground pieces keeps
    /// isCollideGround true until the last one is left.
    /// </summary>
    private int collideGroundNum;   //碰到地面的数量
    public bool isOnRope;   //角色是否在绳索上

    private bool isAttackFire;  //准备开火
    /// <summary>
    /// Set by SetAnimParam when Attack is requested while an Attack clip already plays;
    /// SetCheckAnimState consumes it at the clip's end to chain the next hit.
    /// </summary>
    private bool isNextAttack;      //是否进入下一个连招攻击
    private bool isNewNextAttack;
    /// <summary>
    /// Used as the RunAttackI animator integer; OnRopeAttack resets it to 0.
    /// </summary>
    private int curAttackI; //当前攻击i
    /// <summary>
    /// Index into the current weapon's attack chain; it also forms the clip name "Attack" + weapon
    /// + index, and setComboInterval resets it to 0 when the combo window expires.
    /// </summary>
    private int curNewAttackI;
    private int curSkillI;  //当前技能i
    /// <summary>
    /// Chosen by SetControlSkill, setFlySkill (7) or setBeStrong (8), and copied into curSkillI
    /// only when SetAnimParam enters Skill.
    /// </summary>
    private int willSkillI; //将要释放的技能i
    /// <summary>
    /// Set by SetReceiveAttack: 1 for a hit whose force.y exceeds SeriousInjuryForce and 0
    /// otherwise; it is copied into curHurtI on entering Hurt, and hurt 1 ends in ComeBack.
    /// </summary>
    private int willHurtI; //将要播放的hurt动画i
    private int curHurtI; //将要播放的hurt动画i
    /// <summary>
    /// Selects clip variants such as "Roll0" or "RunAttack1"; SetWeapon sets it to 1 only for id 3
    /// with weapon 3.
    /// </summary>
    private int curPlanI;   //当前状态方案i
    private bool isSkillFire;   //是否开火释放技能
    private bool isFlySkillFire;

    //当前所在状态
    public StateEnum curStateType;
    [NonSerialized]
    public Rigidbody thisRigidbody; //刚体
    [NonSerialized]
    public float bodyRadius; //角色身体半径
    /// <summary>
    /// The collider center scaled by localScale.x, added to the position in Update for bodyCenterV3
    /// and added twice for headV3.
    /// </summary>
    private Vector3 capsuleColliderCenterV3; //碰撞盒的V3（自身+碰撞盒中心）
    /// <summary>
    /// Saved by GetCapsuleData so that setShowHideZhanJian can restore the center after swapping
    /// its y and z.
    /// </summary>
    private Vector3 oriCapsuleColliderCenterV3;
    /// <summary>
    /// Counts down in SetCheckData from comboNumResetCD; reaching zero clears
    /// Data.self.curComboNum.
    /// </summary>
    private float curComboNumResetCD; //清零连续计数时的cd
    /// <summary>
    /// While true, jump, attack, run attack, skill and movement requests are ignored; ShowRobot,
    /// Win, ChangeBody, JieTi, Frozen and Revive set it, and the matching animation or debuff end
    /// clears it.
    /// </summary>
    public bool IsDisControl;  //控制信号

    private bool isJumpWall;
    /// <summary>
    /// Refilled to 2 on touching ground; a ground jump leaves 1, so exactly one air jump follows,
    /// and a wall jump sets it to 0.
    /// </summary>
    private int curJumpNum; //当前第几次跳跃
    [NonSerialized]
    public bool isKeyBoardControl;

    private int curRollLoopI;   //当前翻滚环i
    private int willRollLoopI;  //将要进入的翻滚环i
    private bool isWaitDead;

    private int curWeaponsLevel;
    private int curWeaponStageI;    //当前武器阶段

    public Transform runTrailTF;
    public Transform runTrailShieldTF;
    public Transform runTrailSmokeTF;
    public Transform SprintEffectTF;
    public GameObject jumpEffect;
    public Transform secondJumpEffect;
    public Transform winEffect;
    public Transform paoKuEffect;
    private bool isShowWinEffect;
    private bool isShowPickUpEffect;
    private bool isPickUp;//是否是从拾取巨神平台上的武器之后的ShowRobot
    private bool isMoveWhenBump;   //碰撞时是否是弹飞
    private bool isRunTrailShowed;
    private float curFlyAttackCd;
    private int FlyAttackNum;
    public bool isAutoAttack;
    public Biont autoAttackTargetBiont;  //自动攻击目标
    [NonSerialized]
    public Tween moveTween;
    [NonSerialized]
    public Transform pathTF;    //主角人走的路
    /// <summary>
    /// Reset to 2 seconds (3 for ZhanShen) whenever an attack chain starts or advances; when
    /// setComboInterval counts it to zero, the chain restarts at its first hit.
    /// </summary>
    public float ComboInterval; //造成了此值秒内攻击则连击

    public Transform beStrongBuffTF;
    /// <summary>
    /// Duration in seconds copied to beStrongTm by setBeStrong; checkBeStrongState counts it down.
    /// </summary>
    public float beStrongBuffTime=60f; //强化Buff
    [NonSerialized]
    public float beStrongTm;    //强化Buff计时
    [NonSerialized]
    public bool isBeStrong;
    /// <summary>
    /// Fraction of the Hurt clip's normalized time after which the trip effect spawns for a heavy
    /// hit.
    /// </summary>
    public float HurtEffectWithAnim=0.6f;   //多少倍动画时间后开启受击特效

    [NonSerialized]
    public bool isNewSkin;     //新皮肤
    public Texture[] skins = new Texture[2];  //0为原皮肤，1为新皮肤
    public Texture[] piFengSkins = new Texture[2];   //披风皮肤
    public Transform wallRaycastPointTF;
    /// <summary>
    /// Overwritten in Start by whether the saved level of this character is above 0.
    /// </summary>
    public bool isStartOwn = true;  //一开始是否拥有该角色，默认为true
    private Vector3 lastPositonV3;
    /// <summary>
    /// Displacement since the previous frame, measured at the end of Update.
    /// </summary>
    public Vector3 curMoveV3;
    public bool isZhanShen; //是否是战神

    #region//战神相关

    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform zhanShenTF;     //战神
    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform zhanjianTF;    //战剑

    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform weaponTF;   //武器TF
    [NonSerialized]
    public bool isRunOrFly; //是否在跑酷或者飞行模式

    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform flySkill;      //飞行技能
    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform comingEffect;
    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform skill1tuowei;//战神技能1拖尾
    [KV.VisibilityWithBool("isZhanShen", true)]
    public Transform skill2tuowei;//战神技能2拖尾
    [KV.VisibilityWithBool("isZhanShen", true)]
    public GameObject zhanShenBulletObj;    //飞行开火时额外生成的子弹
    #endregion
    private float ContinueCreatFlyBulletTm;
    private bool isCreatNewFlyBullet;
    private int creatFlyBulletNum;

    public GameObject CoinEffectObj;
    /// <summary>
    /// A received force whose y exceeds this value selects hurt animation 1, which shows the trip
    /// effect and returns through ComeBack.
    /// </summary>
    public float SeriousInjuryForce;   //造成重伤的力阈值
    public AudioClip beStrongAudio;

    /// <summary>
    /// Centre of the hit sphere in AttackDetection, moved 0.2 units along z against the facing
    /// direction.
    /// </summary>
    private Vector3 RevisedAttackPoint;

    /// <summary>
    /// 飞行模式
    /// </summary>
    public FlyMode _flyMode;

    //当前被攻击倍率
    private int curAttackAttach;
    //当前受伤倍率
    private float curHurtMultiple;
    //当前暴击倍率
    private float curCritDamageMultiple;

    private float oriThisCapsuleColliderHeight;
    //回血点数
    private int curRecoverHpNum;
    //回血冷却时间
    private float curRecoverHpCdTime;
    //获得金币数量
    private int curCoinAttach;

    /// <summary>
    /// One-shot flags: the trip effect spawns once per heavy hit, and the normal hit effect spawns
    /// once until the Hurt clip ends.
    /// </summary>
    private bool showTripEffect;
    private bool showNormalBeAtt;

    //主体TF数组，类型包括：巨大和小人
    public Transform[] bodyTFs;
    public Transform piFeng;

    //身体是否显示
    private bool isBodyShow;

    // 当前材质
    private Material curMaterial;

    #region//与二合一系统有关

    public GameObject heTiCamera;
    public AudioClip heTiAudio;
    public float jieTiAboveGround;

    public GameObject showJullyCamera;
    public GameObject showRobotCamera;
    public GameObject winCamera;

    //当前显示的body
    private Transform curBody;

    #endregion

    //机器人和巨神人
    public Transform robotTF;
    public Transform jullyTF;
    //是否是机器人状态
    private bool isCurRobot;

    //左右朝向
    public Vector3 leftRotation;
    public Vector3 rightRotation;

    //Buff相关

    public GameObject PropEffectObj;

    #region//获得的道具类型，比如：转换金币、暂时磁铁、恢复生命、临时护盾
    //缩放货币的buff
    private float convertCoinBuffTime = 10f;
    private float curConvertCoinBuffTime;
    private float convertCoinBuffRadius = 6f;
    public GameObject RecoverHpEffectObj;
    //磁铁buff
    private float magnetBuffTime = 10f;
    private float curMagnetBuffTime;
    public Transform magnetBuffEffectTF;
    private float magnetBuffRadius = 5f;
    //护盾
    [NonSerialized]
    public float shieldBuffTime = 8f;
    [NonSerialized]
    public float curShieldBuffTime;
    public Transform shieldBuffEffectTF;

    public GameObject propOverEffectObj;
    #endregion

    //复活
    public GameObject ReviveEffectObj;
    public AudioClip reviveAC;
    private bool isPlayRevieAC;

    #region//关于Debuff

    /// <summary>
    /// Remaining seconds of the current debuff; setDebuff refreshes it on every application,
    /// including repeats of the same type.
    /// </summary>
    private float DebuffTm;
    private GameObject DebuffTFObj;
    private GameObject debuffObj;
    /// <summary>
    /// HP lost per Firing tick, rolled once when Firing starts; ReducingTm and ReducingIntervalTm
    /// time the ticks.
    /// </summary>
    private int FireReducingValue;
    /// <summary>
    /// Fraction added to incoming damage while the Arp debuff is active; for example 0.5 turns a 20
    /// hit into 30.
    /// </summary>
    private float ArpReducingValue;
    private float ReducingTm;
    private float ReducingIntervalTm;
    private DebuffEffect[] thisDebuffEffects;

    #endregion

    public AudioClip moveAudio;
    /// <summary>
    /// isPlaying blocks a new move sound until moveAudioLength, set to the clip length, has counted
    /// down to zero.
    /// </summary>
    private bool isPlaying;
    private float moveAudioLength;

    /// <summary>
    /// Seconds without a new SetAddCombo before the global combo count is cleared.
    /// </summary>
    private float comboNumResetCD = 5f; //清零连续计数的cd，单位：秒

    /// <summary>
    /// Local positions for runTrailShieldTF: index 0 for the robot body and 1 for the other body.
    /// </summary>
    public Vector3[] runTrailShieldPos=new Vector3[2];

    /// <summary>
    /// Index 0 is the default wing and index 1 the new-skin wing; SetWing hides both and keeps the
    /// one to show in curWing.
    /// </summary>
    public Transform[] wings = new Transform[2];

    /// <summary>
    /// Capsule center, radius and height per body: index 0 for robot and 1 for jully, applied by
    /// SetDataAfterChangeBody.
    /// </summary>
    public Vector3[] capsuleCenters=new Vector3[2];
    public float[] capsuleRadius=new float[2];
    public float[] capsuleHeights=new float[2];

    //被机器人拾取时的音频
    public AudioClip[] colliderSpringAC;
    #endregion

    #region//defined Method

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // self is set before anything else, because the Data, UI and pet code reach the player
        // through it.
        self = this;
        myTF = transform;
        thisRigidbody = GetComponent<Rigidbody>();
        thisCapsuleCollider = GetComponent<CapsuleCollider>();

        // The body comes from the current chapter: robot unless the chapter sets isJullyStart, and
        // ZhanShen is always robot; it stays hidden until ShowRobot reveals it.
        SetBody(!ChapterMgr.self.mainChapters[Data.self.curChapterI].isJullyStart);
        SetShowBody(false);
        // Gravity stays off until SetGameStartShowRobot or the end of HeTi turns it on.
        thisRigidbody.useGravity = false;

        isNewSkin = Data.self.isCurNew;
    }

    /// <summary>
    /// 设置body
    /// </summary>
    void SetBody(bool isToRobot)
    {
        // For the ordinary character the body not chosen is deactivated; ZhanShen takes the robot
        // branch without touching jullyTF.
        if (!isZhanShen)
        {
            if (isToRobot)
            {
                jullyTF.gameObject.SetActive(false);
                
                
                curBody = robotTF;
                isCurRobot = true;
                SetDataAfterChangeBody(true);
            }
            else
            {
                robotTF.gameObject.SetActive(false);
                
                curBody = jullyTF;
                isCurRobot = false;
                SetDataAfterChangeBody(false);
            }
        }
        else
        {
            curBody = robotTF;
            isCurRobot = true;
            SetDataAfterChangeBody(true);
        }
    }

    private void SetDataAfterChangeBody(bool isToRobot)
    {
        // Copies the capsule dimensions for the chosen body and takes the Animator from the body's
        // parent chain. SetAnimator then pushes PlanI and WeaponI to that animator, and
        // GetCapsuleData recomputes the derived values from the collider fields written here, so
        // the order matters.
        if (isToRobot)
        {
            thisCapsuleCollider.center = capsuleCenters[0];
            thisCapsuleCollider.radius = capsuleRadius[0];
            thisCapsuleCollider.height = capsuleHeights[0];
            _animator = robotTF.GetComponentInParent<Animator>();
        }
        else
        {
            thisCapsuleCollider.center = capsuleCenters[1];
            thisCapsuleCollider.radius = capsuleRadius[1];
            thisCapsuleCollider.height = capsuleHeights[1];
            _animator = jullyTF.GetComponentInParent<Animator>();
        }
        SetAnimator();
        GetCapsuleData();
    }

    private void GetCapsuleData()
    {
        // World-scale radius: for example a collider radius of 0.5 at localScale.z 2 gives 1; it
        // feeds the wall ray length, the hit sphere and the dash overlap.
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.z;//身体的半径
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;//碰撞盒中心
        oriCapsuleColliderCenterV3 = capsuleColliderCenterV3;
        // setCapsuleColliderHeight restores this height when leaving Fly mode, which sets height
        // 1.
        oriThisCapsuleColliderHeight = thisCapsuleCollider.height;
    }

    #region//初始化

    /// <summary>
    /// 初始化数据
    /// </summary>
    void Start()
    {
        //设置一开始是否拥有主角
        isStartOwn = Data.self._savePlayers[id].level > 0;
        SetInit();
        // Single chapters start the opening dialogue and the run; any other mode goes straight to
        // attack through the game panel.
        if (Data.self.curChapterMode == ChapterMode.Single)
        {
            StartGame();
        }
        else
        {
            //当方案2的时候，主角设定为一直处于攻击状态
            UiMgr.Self.gamePanel.StartAttack();
        }
    }

    private void StartGame()
    {
        UiMgr.Self.dialogueTF.setPlayerDialogue(UiMgr.DialogueEnum.StartDia);
        UiMgr.Self.gamePanel.SetBeginRun();
    }

    /// <summary>
    /// 初始化切换至编辑模式时的数据 or开始时的初始数据
    /// </summary>
    public void SetInit()
    {
        // Shared by Start and SetRevive. The debuff is cleared before SetState(Move) so that a
        // Frozen debuff cannot block it, and on revive the state is Dead, which SetState lets
        // leave only to Move.
        IsDisControl = false;
        isDead = false;
        curDebuffType = DeBuff.Null;
        lastPositonV3 = myTF.position;
        SetState(StateEnum.Move);
        curPetI = Data.self.savePetI;
        //初始化武器
        SetWeapon(Data.self._savePlayers[id].weaponI, Data.self._savePlayers[id].saveWeapons[Data.self._savePlayers[id].weaponI].weaponLevel, Data.self._savePlayers[id].saveWeapons[Data.self._savePlayers[id].weaponI].weaponStageI);
        SetWing();
        SetSkin();
        setCapsuleColliderHeight();
        //初始化属性
        SetInitAttribute();
        isBeStrong = false;
        isShowWinEffect = false;
        isShowPickUpEffect = false;
        isPickUp = false;
        isMoveWhenBump = false;
        beStrongTm = 0;
        beStrongBuffTF.gameObject.SetActive(false);
        //初始化生命
        curHp = maxHp;
        // id 3 has no curWing, so this step is skipped for it.
        if (curWing)
        { curWing.gameObject.SetActive(IsCanShowWing()); }
    }

    /// <summary>
    /// 获取当前材质
    /// </summary>
    private void GetCurMaterial()
    {
        // Stage 0 uses NormalMaterial and any higher stage uses UpgradeMaterial; RelieveFrozen and
        // SetWeaponEffects assign this material.
        if (curWeaponStageI < 1)
        {
            curMaterial = weapons[curWeaponI].NormalMaterial;
        }
        else
        {
            curMaterial = weapons[curWeaponI].UpgradeMaterial;
        }
    }

    /// <summary>
    /// 设置角色是否显示
    /// </summary>
    /// <param name="isShow"></param>
    private void SetShowBody(bool isShow)
    {
        isBodyShow = isShow;
        curBody.gameObject.SetActive(isShow);
    }
    #endregion

    #region//更新

    void Update()
    {
        // For example a scaled center of (0,1,0) puts bodyCenterV3 1 unit and headV3 2 units above
        // the position.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        headV3 = bodyCenterV3 + capsuleColliderCenterV3;
        
        // Two forward rays of length 0.3 + bodyRadius against scene geometry, one from head height
        // and one from wallRaycastPointTF; either hit counts as wall contact.
        if (Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask) || Physics.Raycast(wallRaycastPointTF.position, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask))
        {
            isCollideWall = true;
        }
        else
        {
            isCollideWall = false;
        }

        if (IsDisControl)
        { isJumpWall = false; }
        //判断是否在地面上，如果在地面上，滞壁状态消失
        if (isCollideGround)
        {
            // Landing ends HoldWall, and clears the wall-jump lock unless a Roll from that jump is
            // still playing.
            if (curStateType == StateEnum.HoldWall)
            {
                SetState(StateEnum.Move);
            }
            if (curStateType != StateEnum.Roll)
            {
                isJumpWall = false;
            }
        }
        //如果没就地面，判断是否在空中的停止滞壁
        else
        {
            // In the air, touching a wall while not rising starts HoldWall, which then holds the
            // vertical speed at holdWallSpeed.
            if (isCollideWall && thisRigidbody.velocity.y <= 0)
            {
                if (curStateType != StateEnum.HoldWall) { SetState(StateEnum.HoldWall); }
            }
        }
        
        // Keyboard shortcuts run only in the Windows editor.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            SetCheckKeyboard();
        }
        if (curStateType != StateEnum.FlyMode) { SetShadow(); }

        SetCheckData();
        SetCheckAnimState();
        setCheckCurDebuff();
        checkBeStrongState();
        // Auto attack exists only in Attack mode and is switched on whenever the UI's auto fight
        // is on.
        if (Data.self.curGameMode != GameMode.Attack) { isAutoAttack = false; }
        if (Data.self.curGameMode == GameMode.Fly) { SetFlyModeMove(); }
        if (Data.self.curGameMode == GameMode.Attack && UiMgr.Self.IsAutoFight && !isAutoAttack) { isAutoAttack = true; }
        // In Runner mode ZhanShen damages overlapping enemies every frame, not only while dashing.
        if (isZhanShen && Data.self.curGameMode == GameMode.Runner)
        { setDashAttack(); }
        // Death or a hidden game panel drops auto attack and its target.
        if (curStateType == StateEnum.Dead || !UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            isAutoAttack = false;
            autoAttackTargetBiont = null;
        }
        else { if (isAutoAttack) { SetCheckAutoAttack(); } }

        checkMoveAudio();

        // Measured after all other work, so it includes this frame's translations.
        curMoveV3 = myTF.position - lastPositonV3;
        lastPositonV3 = myTF.position;
    }

    public void SetFlyModeMove()
    {
        // Nothing moves while the game is paused with timeScale 0.
        if (Time.timeScale == 0)
        { return; }
        var tempPos = CameraMgr.self.thisCamera.ScreenToViewportPoint(Input.mousePosition);
        //if y < 0.1  or y>0.9
        if (tempPos.y < 0.1f || tempPos.y > 0.9f || tempPos.x > 0.8f)
        { return; }
        var rayDirV3 = CameraMgr.self.thisCamera.ScreenPointToRay(Input.mousePosition).direction;
        // The ray is flattened to the x-y plane before its angle to the camera's forward is
        // measured.
        rayDirV3.z = 0;
        tempPos = myTF.position;
        var cameraV3 = CameraMgr.self.thisTF.position;
        // Height = camera y − center y + (camera x − player x) × sign(ray y) × tan(angle); for
        // example a 10-unit x distance, 45° and an upward ray put the player 10 units above camera
        // y minus the center offset.
        tempPos.y = cameraV3.y - capsuleColliderCenterV3.y + (CameraMgr.self.thisTF.position.x - myTF.position.x) * Mathf.Sign(rayDirV3.y) * Mathf.Tan(Tool.GetAngleToRadian(Vector3.Angle(CameraMgr.self.thisTF.forward, rayDirV3)));
        myTF.position = tempPos;
    }

    #region//属性

    private void SetInitAttribute()
    {
        // For example base 100, 10 per level and level 5 give 150; with the new skin that becomes
        // 165.
        maxHp = maxHpBase + curLevel * maxHpAddWithLevel;
        curAttackAttach = 0;
        curHurtMultiple = 1;
        curCritDamageMultiple = 1.5f;
        curRecoverHpNum = 0;
        curCoinAttach = 0;

        // A negative pet index means no pet, so the pet buffs and the passive are skipped.
        if (curPetI >= 0)
        {
            Pet pet = Data.self.pets[curPetI];
            // Both pet buffs are truncated to int before being added.
            curAttackAttach += (int)Data.self.GetBuffTotalNum(pet.buffs, Buff.Type.Attack, Data.self.savePetLevels[curPetI]);
            maxHp += (int)Data.self.GetBuffTotalNum(pet.buffs, Buff.Type.MaxHp, Data.self.savePetLevels[curPetI]);
            SetAttributeWithPetPassiveSkill(pet.passiveSkill.type, pet.passiveSkill.baseNum + pet.passiveSkill.addNumWithLevel * Data.self.savePetLevels[curPetI]);
        }
        if(isNewSkin)
        {
            maxHp =(int) (maxHp*1.1f);
        }
    }

    /// <summary>
    /// 宠物的被动技
    /// </summary>
    private void SetAttributeWithPetPassiveSkill(Pet.PassiveSkill.Type type, float num)
    {
        // HurtMultiple multiplies the incoming-damage factor, CritDamageMultiple replaces the 1.5
        // crit factor, and RecoverHp and CoinAttach add truncated integers.
        switch (type)
        {
            case Pet.PassiveSkill.Type.HurtMultiple:
                curHurtMultiple *= num;
                break;
            case Pet.PassiveSkill.Type.CritDamageMultiple:
                curCritDamageMultiple = num;
                break;
            case Pet.PassiveSkill.Type.RecoverHp:
                curRecoverHpNum += (int)num;
                break;
            case Pet.PassiveSkill.Type.CoinAttach:
                curCoinAttach += (int)num;
                break;
        }
    }
    #endregion

    /// <summary>
    /// 进入地面触发
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Only the first of several overlapping ground triggers sets grounded and refills the two
        // jumps.
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            if (collideGroundNum == 0)
            {
                isCollideGround = true;
                curJumpNum = 2;
            }
            collideGroundNum++;
        }
    }

    /// <summary>
    /// 离开地面触发
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            // Grounded clears only when the last overlapping scene trigger is left.
            collideGroundNum--;
            if (collideGroundNum == 0)
            {
                isCollideGround = false;
            }
        }
    }

    private void showRunTrailEffect()
    {
        // ZhanShen never uses the run trail.
        if (isZhanShen)
        {
            return;
        }
        // Trails run in Runner mode while controllable and outside isRunOrFly, or during
        // FlyModePre; runTrailTF shows only in moving, jumping, attacking or bump states.
        if ((Data.self.curGameMode == GameMode.Runner && !IsDisControl && !isRunOrFly) || curStateType == StateEnum.FlyModePre)
        {
            if (curStateType == StateEnum.Move || curStateType == StateEnum.RunAttack || curStateType == StateEnum.Jump || curStateType == StateEnum.Bump || curStateType == StateEnum.FlyModePre)
            {
                if (!isRunTrailShowed)
                {
                    runTrailTF.gameObject.SetActive(true);
                    isRunTrailShowed = true;
                }
            }
            else if (isRunTrailShowed)
            {
                runTrailTF.gameObject.SetActive(false);
                isRunTrailShowed = false;
            }

            if (isRunTrailShowed)
            {
                // While the trail shows, the robot gets ground smoke and the other body gets
                // paoKuEffect, each only while grounded.
                if (isCurRobot)
                {
                    runTrailSmokeTF.gameObject.SetActive(isCollideGround);
                    if (paoKuEffect != null) paoKuEffect.gameObject.SetActive(false);
                }
                else
                {
                    runTrailSmokeTF.gameObject.SetActive(false);
                    if (paoKuEffect != null) paoKuEffect.gameObject.SetActive(isCollideGround);
                }
            }
        }
        else
        {
            // Outside the trail conditions every trail piece is switched off.
            if (isRunTrailShowed)
            {
                runTrailTF.gameObject.SetActive(false);
                if (paoKuEffect != null)
                { paoKuEffect.gameObject.SetActive(false); }
                isRunTrailShowed = false;
            }
            if (runTrailSmokeTF.gameObject.activeSelf) { runTrailSmokeTF.gameObject.SetActive(false); }
            if (paoKuEffect != null && paoKuEffect.gameObject.activeSelf) { paoKuEffect.gameObject.SetActive(false); }
        }

        // The main trail stays visible only on the robot body; on the other body it is hidden
        // again each frame.
        if (runTrailTF.gameObject.activeSelf && !isCurRobot)
        {
            runTrailTF.gameObject.SetActive(false);
            isRunTrailShowed = false;
        }

    }

    /// <summary>
    /// 设置冲刺的效果
    /// </summary>
    /// <param name="isShow"></param>
    private void setShowDashEffect(bool isShow)
    {
        // Places the shield trail at the offset stored for the current body before toggling it.
        runTrailShieldTF.localPosition = isCurRobot ? runTrailShieldPos[0] : runTrailShieldPos[1];
        runTrailShieldTF.gameObject.SetActive(isShow);
    }
    /// <summary>
    /// 检测角色的数据
    /// </summary>
    private void SetCheckData()
    {
        // The combo count survives while hits arrive within comboNumResetCD seconds of each other.
        if (curComboNumResetCD > 0)
        {
            curComboNumResetCD -= Tool.deltaTime;
            if (curComboNumResetCD <= 0)
            {
                Data.self.curComboNum = 0;
            }
        }
        // Each frame of the convert-coin buff swaps silver coins in range for pooled gold coins,
        // keeping their movement flags; on the frame the timer drops to zero or below, the end
        // effect spawns once.
        if (curConvertCoinBuffTime > 0)
        {
            curConvertCoinBuffTime -= Tool.deltaTime;
            if (curConvertCoinBuffTime > 0)
            {
                Collider[] cols = Physics.OverlapSphere(myTF.position, convertCoinBuffRadius, Data.self.triggerLayerMask);
                for (int i = 0; i < cols.Length; i++)
                {
                       
                    if (cols[i].CompareTag("Coin") && cols[i].GetComponent<Coin>()._coinEnum == Coin.CoinEnum.SilverCoin)
                    {
                        Data.self.objectPool.SetSpawn(CoinEffectObj, cols[i].transform.position, Quaternion.identity);
                        Coin coin = Data.self.objectPool.SetSpawn(Data.self.GoldCoinObj, cols[i].transform.position, Quaternion.identity).GetComponent<Coin>();
                        if (cols[i].GetComponent<Coin>().IsCanCoinMove || cols[i].GetComponent<Coin>().stayForMove)
                        {
                            coin.IsCanCoinMove = true;
                        }
                        cols[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF);
            }
        }
        // While active, coins in range start moving toward the player each frame; at expiry the
        // magnet effect hides and the end effect spawns.
        if (curMagnetBuffTime > 0)
        {
            curMagnetBuffTime -= Tool.deltaTime;
            if (curMagnetBuffTime > 0)
            {
                Collider[] cols = Physics.OverlapSphere(myTF.position, magnetBuffRadius, Data.self.triggerLayerMask);
                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].CompareTag("Coin"))
                    {
                        cols[i].GetComponent<Coin>().SetCoinMove();
                    }
                }
            }
            else
            {
                magnetBuffEffectTF.gameObject.SetActive(false);
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF);
            }
               
        }
        // The shield only counts down here; SetReceiveAttack reads curShieldBuffTime to ignore
        // hits.
        if (curShieldBuffTime > 0)
        {
            curShieldBuffTime -= Tool.deltaTime;
            if (curShieldBuffTime <= 0)
            {
                shieldBuffEffectTF.gameObject.SetActive(false);
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF);
            }
        }

        //跑酷的尾随特效
        showRunTrailEffect();

        

        //设置恢复生命
        if (curRecoverHpNum > 0)
        {
            // The int overload of SetRecoverHp runs, so the heal is a flat amount capped at maxHp
            // and spawns no effect.
            if (curRecoverHpCdTime <= Tool.time)
            {
                SetRecoverHp(curRecoverHpNum);
                curRecoverHpCdTime = Tool.time + 1f;
            }
            
        }
    }
    #region//detectwithKeyboard
    /// <summary>
    /// WIN下检测按键
    /// </summary>
    private void SetCheckKeyboard()
    {
        // A and D move only in Attack mode; Space jumps only outside it, and J maps to a normal
        // attack or a run attack depending on the mode.
        if (Data.self.curGameMode == GameMode.Attack)
        {
            if (Input.GetKey(KeyCode.D))
            {
                isKeyBoardControl = true;
                SetControlMove(true, true);
            }
            else if (Input.GetKey(KeyCode.A))
            {
                isKeyBoardControl = true;
                SetControlMove(true, false);
            }
            else
            {
                isKeyBoardControl = false;   
            }
        }
        if (Input.GetKeyDown(KeyCode.Space) && Data.self.curGameMode != GameMode.Attack) { SetControlJump(); }
        if (Input.GetKeyDown(KeyCode.J))
        {
            if (Data.self.curGameMode == GameMode.Attack)
            {
                SetControlAttack();
            }
            else
            {
                SetControlRunAttack();
            }
        }
        // Escape moves the player to the object named StartPoint and stops its velocity.
        if (Input.GetKeyDown(KeyCode.Escape)) { myTF.position = GameObject.Find("StartPoint").transform.position; thisRigidbody.velocity = Vector3.zero; }
        // Keys 1–3 request skills 0–2, which SetControlSkill maps to the weapon's skill numbers.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetControlSkill(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2)) { SetControlSkill(1); }
        else if (Input.GetKeyDown(KeyCode.Alpha3)) { SetControlSkill(2); }
    }
    #endregion

    #endregion
    #region//动态切换状态

    /// <summary>
    /// 检测动画状态信息
    /// </summary>
    private void SetCheckAnimState()
    {
        // The combo window counts down before the state checks, so an attack that ends this frame
        // sees the expired window.
        setComboInterval();
        // This snapshot of layer 0 is also read by SetAnimParam's Attack case when the next attack
        // is queued.
        curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType)
        {
            case StateEnum.Roll:
                // Roll returns to OnRope or Move once "Roll"+plan has played through, through
                // SetAnimParam and without SetState's filters.
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Roll" + curPlanI.ToString()))
                {
                    if (isOnRope)
                    {
                        SetAnimParam(StateEnum.OnRope);
                    }
                    else
                    {
                        SetAnimParam(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.HoldWall:
                // HoldWall overrides the vertical velocity every frame, keeping the horizontal
                // parts.
                Vector3 v3_HoldWall = thisRigidbody.velocity;
                v3_HoldWall.y = holdWallSpeed;
                thisRigidbody.velocity = v3_HoldWall;
                if (!isCollideWall)
                {
                    SetAnimParam(StateEnum.Move);
                }
                break;
            case StateEnum.Attack:
                // The clip name joins weapon and chain index, for example weapon 2 and step 1 give
                // "Attack21"; the animator speed follows the step's curve at the current
                // normalized time.
                if (curAnimatorStateInfo.IsName("Attack" + curAnimatorWeaponI + curNewAttackI))
                {
                    _animator.speed = normalAttackClasses[curAnimatorWeaponI - 1].attackClasses[curNewAttackI].attackAnimSpeed.Evaluate(curAnimatorStateInfo.normalizedTime);
                    if (isAttackFire)
                    {
                        // The hit is applied once, when the clip passes FireWithAima, after
                        // stopping the body so that the self forces in SetAttackToEnemy start from
                        // rest.
                        if (curAnimatorStateInfo.normalizedTime >= normalAttackClasses[curAnimatorWeaponI - 1].attackClasses[curNewAttackI].FireWithAima)
                        {
                            isAttackFire = false;
                            thisRigidbody.velocity = Vector3.zero;
                            SetAttackToEnemy(normalAttackClasses[curAnimatorWeaponI - 1].attackClasses, curNewAttackI);
                        }
                    }
                    else
                    {
                        if (curAnimatorStateInfo.normalizedTime >= 1)
                        {
                            // A queued tap plays the next step and renews the combo window; at the
                            // last step the chain resets to 0 and returns to Move.
                            if (isNewNextAttack)
                            {
                                //是否二次攻击
                                if (curNewAttackI + 1 < normalAttackClasses[curAnimatorWeaponI - 1].attackClasses.Length)
                                {
                                    isAttackFire = true;
                                    curNewAttackI++;
                                    _animator.SetInteger("AttackI", curNewAttackI);
                                    ComboInterval = isZhanShen ? 3f : 2f;
                                }
                                else
                                {
                                    curNewAttackI = 0;
                                    SetAnimParam(StateEnum.Move);
                                }
                                isNewNextAttack = false;
                            }
                            else
                            {
                                // Without a queued tap the index still advances, so a tap within
                                // ComboInterval continues the chain; for a 3-step chain step 2
                                // wraps to 0.
                                if (curNewAttackI + 1 >= normalAttackClasses[curAnimatorWeaponI - 1].attackClasses.Length)
                                {
                                    curNewAttackI = 0;
                                }
                                else
                                {
                                    curNewAttackI++;
                                }
                                SetAnimParam(StateEnum.Move);
                                
                            }
                        }
                    }
                }
                break;
            case StateEnum.RunAttack:
                // Fires once at FireWithAima of the current plan's run attack, then at clip end
                // stops the body and returns to OnRope or Move.
                if (isAttackFire && curAnimatorStateInfo.normalizedTime >= runAttacks[curPlanI].FireWithAima && curAnimatorStateInfo.IsName("RunAttack" + curPlanI))
                {
                    isAttackFire = false;
                    SetAttackToEnemy(runAttacks, curPlanI);
                }
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("RunAttack" + curPlanI))
                {
                    thisRigidbody.velocity = Vector3.zero;
                    if (isOnRope)
                    {
                        SetState(StateEnum.OnRope);
                    }
                    else
                    {
                        SetAnimParam(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.OnRopeAttack:
                // The rope attack's hit uses onRopeAttacks[0], with its timing read from
                // runAttacks[0].FireWithAima.
                if (isAttackFire && curAnimatorStateInfo.normalizedTime >= runAttacks[0].FireWithAima && curAnimatorStateInfo.IsName("OnRopeAttack"))
                {
                    isAttackFire = false;
                    SetAttackToEnemy(onRopeAttacks,0);
                }
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("OnRopeAttack"))
                {
                    thisRigidbody.velocity = Vector3.zero;
                    SetAnimParam(StateEnum.OnRope);
                }
                break;
            // The skill object is activated on the first frame in the clip; the state ends when
            // that object is found inactive, going to FlyMode in Fly mode and to Move otherwise.
            case StateEnum.Skill:
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI))
                {
                    _animator.speed = _Skills[curSkillI].SkillAnimSpeed.Evaluate(curAnimatorStateInfo.normalizedTime);
                    if (isSkillFire)
                    {
                        isSkillFire = false;
                        _Skills[curSkillI].gameObject.SetActive(true);
                    }
                    else
                    {
                        if (_Skills[curSkillI].gameObject.activeSelf == false)
                        {
                            if (Data.self.curGameMode == GameMode.Fly)
                            {
                                SetAnimParam(StateEnum.FlyMode);
                            }
                            else
                            {
                                SetAnimParam(StateEnum.Move);
                            }
                            // Skills that raised the skill camera depth on entry (id 1 skill 2, id
                            // 3 skills 5 and 6) lower it here, and id 3 also hides both skill
                            // trails.
                            if (id == 1)
                            {
                                if (curSkillI == 2)
                                { CameraMgr.self.SetSkillCameraDepth(false); }
                            }
                            else if (id == 3)
                            {
                                if (curSkillI == 5 || curSkillI == 6)
                                {
                                    CameraMgr.self.SetSkillCameraDepth(false);
                                }
                                if (skill1tuowei.gameObject.activeSelf)
                                {
                                    skill1tuowei.gameObject.SetActive(false);
                                }
                                if (skill2tuowei.gameObject.activeSelf)
                                {
                                    skill2tuowei.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    // Auto-moving skills push forward every frame unless a wall is ahead.
                    if (_Skills[curSkillI].isAutoMove && !isCollideWall)
                    {
                        myTF.Translate(Vector3.forward * _Skills[curSkillI].moveSpeed * Tool.deltaTime);
                    }
                }

                break;
            case StateEnum.Hurt:
                if (curAnimatorStateInfo.IsName("Hurt" + curHurtI))
                {
                    // The trip effect spawns once a heavy hurt passes HurtEffectWithAnim of its
                    // clip.
                    if (curAnimatorStateInfo.normalizedTime >= HurtEffectWithAnim && showTripEffect) { setTripEffect(); }
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        // Heavy hurt 1 continues into ComeBack; other hurts return to Move, and in
                        // both cases the normal hit effect can spawn again.
                        if (curHurtI == 1)
                        {
                            SetAnimParam(StateEnum.ComeBack);
                        }
                        else
                        {
                            SetState(StateEnum.Move);
                        }
                        showNormalBeAtt = false;
                    }
                }

                break;
            case StateEnum.Bump:
                if (curAnimatorStateInfo.IsName("Bump" + curPlanI))
                {
                    // After JieTi, the non-robot body rises at 50 units per second during the
                    // first half of the Bump clip.
                    if (curAnimatorStateInfo.normalizedTime <= 0.5f && !isCurRobot && isMoveWhenBump)
                    {
                        myTF.Translate(Vector3.up * 50 * Time.deltaTime);
                    }
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetAnimParam(StateEnum.Move);
                        IsDisControl = false;
                        isMoveWhenBump = false;
                    }
                }
                break;
            case StateEnum.RollLoop:
                if (!IsDisControl) { SetState(StateEnum.Jump); }
                break;
            case StateEnum.OnRope:
                if (!isOnRope) { SetState(StateEnum.Jump); }
                break;
            case StateEnum.Dead:
                // When the Dead clip ends, a remaining VIP revive is consumed and SetRevive runs
                // at once; otherwise the death panel opens.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead"))
                {
                    isWaitDead = false;
                    if (Data.self.curVipReviveNum > 0)
                    {
                        Data.self.curVipReviveNum--;
                        UiMgr.Self.gamePanel.SetVipRelive();
                        SetRevive();
                    }
                    else
                    {
                        UiMgr.Self.deadTop.gameObject.SetActive(true);
                    }
                }
                break;
            case StateEnum.Win:
                if (curAnimatorStateInfo.IsName("Win"))
                {
                    // The win effect is shown once; when the clip ends the win camera hands back
                    // to the main camera and the win panel opens once.
                    if (!isShowWinEffect)
                    {
                        isShowWinEffect = true;
                        winEffect.gameObject.SetActive(true);
                    }
                    if (curAnimatorStateInfo.normalizedTime >= 1 && !UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
                    {
                        winCamera.gameObject.SetActive(false);
                        CameraMgr.self.gameObject.SetActive(true);
                        UiMgr.Self.GameWinPanelTF.gameObject.SetActive(true);
                    }
                }
                break;
            case StateEnum.ShowRobot:
                if (curAnimatorStateInfo.IsName("ShowRobot"))
                {
                    // The body, and the pet if present, appear at 1% of ShowRobot; jully switches
                    // to its showcase camera and ZhanShen plays its entry effect with the sword
                    // hidden.
                    if (!isBodyShow && curAnimatorStateInfo.normalizedTime >= 0.01f)
                    {
                        if (!isCurRobot && showJullyCamera != null && !showJullyCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(false); showJullyCamera.SetActive(true); }
                        if (Pet.self != null) { Pet.self.SetShowBody(true); }
                        SetShowBody(true);
                        if (isZhanShen)
                        {
                            comingEffect.gameObject.SetActive(true);
                            setShowHideZhanJian(false);
                        }
                    }
                    // A ShowRobot started by SetShowRobot shows the win effect once for the
                    // pickup.
                    if (isPickUp)
                    {
                        isPickUp = false;
                        if (!isShowPickUpEffect)
                        {
                            isShowPickUpEffect = true;
                            winEffect.gameObject.SetActive(true);
                        }
                    }
                    // At the end of ShowRobot the showcase camera is closed, control returns, and
                    // the state goes to Move.
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        if (isCurRobot)
                        {
                            if (showRobotCamera != null && showRobotCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(true); showRobotCamera.SetActive(false); UiMgr.Self.gamePanel.ShowChuChang(false); }
                        }
                        else
                        {
                            if (showJullyCamera != null && showJullyCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(true); showJullyCamera.SetActive(false);  UiMgr.Self.gamePanel.ShowChuChang(false); }
                        }
                        IsDisControl = false;
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.ComeBack:
                if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("ComeBack"))
                {
                    SetState(StateEnum.Move);
                }
                break;
            case StateEnum.Revive:
                if (curAnimatorStateInfo.IsName("Revive"))
                {
                    // The Revive speed follows the curve on ReviveEffectObj; the sound and the
                    // shield come once at 45%, and the state changes only on a later frame once
                    // the clip ends.
                    _animator.speed = ReviveEffectObj.GetComponent<ChangeAnimatorCurve>().animationCurve.Evaluate(curAnimatorStateInfo.normalizedTime);
                    if (curAnimatorStateInfo.normalizedTime >= 0.45f && !isPlayRevieAC)
                    {
                        isPlayRevieAC = true;
                        Data.self.SetPlayEffectAC(reviveAC);
                        SetShieldBuff();
                    }
                    else if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        IsDisControl = false;
                        if (Data.self.curGameMode == GameMode.Fly)
                        {
                            SetState(StateEnum.FlyMode);
                            if (isZhanShen)
                            {
                                setShowHideZhanJian(true);
                                _flyMode.impactWaveTF.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            SetState(StateEnum.Move);
                        }
                    }
                }

                break;
            case StateEnum.Sprint:
                if (curAnimatorStateInfo.IsName("Sprint" + curPlanI))
                {
                    // Sprint moves at three times moveSpeed until its clip finishes.
                    myTF.Translate(Vector3.forward * moveSpeed * 3f * Tool.deltaTime);
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.Dash:
                if (curAnimatorStateInfo.IsName("Dash" + curPlanI))
                {
                    // Dash damages overlapping enemies each frame and ends once IsDisControl has
                    // been cleared.
                    setDashAttack();
                    if (!IsDisControl)
                    {
                        SetState(StateEnum.Move);
                        setShowDashEffect(false);
                    }
                }
                break;
            case StateEnum.FlyMode:
                if (curAnimatorStateInfo.IsName("FlyMode" + curPlanI))
                {
                    SetFireFlyAttack();
                }
                break;
            case StateEnum.Jump:
                if (curAnimatorStateInfo.IsName("Jump" + curPlanI) && curAnimatorStateInfo.normalizedTime >= 1)
                {
                    SetState(StateEnum.Move);
                }
                break;
            case StateEnum.ChangeBody:
                // At 80% of ChangeBody the body swaps, the player shifts 2 along z and 1.6 up with
                // gravity off, and HeTi follows.
                if (curAnimatorStateInfo.IsName("ChangeBody") && curAnimatorStateInfo.normalizedTime >= 0.8f)
                {
                    SetBody(!isCurRobot);
                    SetShowBody(true);
                    SetState(StateEnum.HeTi);
                    Tool.SetPositionZ(myTF, myTF.position.z + 2f);
                    Tool.SetPositionY(myTF, myTF.position.y + 1.6f);
                    thisRigidbody.useGravity = false;
                }
                break;
            case StateEnum.HeTi:
                // When HeTi ends the main and UI cameras, input and background music return,
                // gravity is restored, and ShowRobot presents the new body.
                if (curAnimatorStateInfo.IsName("HeTi") && curAnimatorStateInfo.normalizedTime >= 1)
                {
                    CameraMgr.self.gameObject.SetActive(true);
                    UiMgr.Self.eventSystem.gameObject.SetActive(true);
                    UiMgr.Self.UICamera.gameObject.SetActive(true);
                    heTiCamera.gameObject.SetActive(false);

                    Data.self.SetPlayBgAC(UiMgr.Self.gameBgAudioClip);
                    thisRigidbody.useGravity = true;
                    SetState(StateEnum.ShowRobot);
                }
                break;
            case StateEnum.JieTi:
                // At 90% of JieTi the body swaps back and a rising Bump follows with gravity on.
                if (curAnimatorStateInfo.IsName("JieTi") && curAnimatorStateInfo.normalizedTime >= 0.9f)
                {
                    SetBody(!isCurRobot);
                    SetShowBody(true);
                    isMoveWhenBump = true;
                    thisRigidbody.useGravity = true;
                    SetState(StateEnum.Bump);
                }
                break;
        }
    }

    /// <summary>
    /// 设置动画角色状态
    /// </summary>
    private void SetAnimParam(StateEnum stateEnum)
    {
        // Applies the entry side effects of the target state and then writes StateI and
        // curStateType; SetCheckAnimState calls it directly when a clip ends, skipping SetState's
        // transition filters.
        switch (stateEnum)
        {

            case StateEnum.Attack:
                // Entering Attack arms the hit and restarts the combo window at the current chain
                // index; asking again during the playing clip only queues the next step.
                if (curStateType != StateEnum.Attack)
                {
                    isAttackFire = true;
                    isNewNextAttack = false;
                    _animator.SetInteger("AttackI", curNewAttackI);
                    ComboInterval = isZhanShen ? 3f : 2f;
                }
                else
                {
                    if (curAnimatorStateInfo.IsName("Attack" + curAnimatorWeaponI + curNewAttackI))
                    {
                        isNewNextAttack = true;
                    }
                }
                break;
            case StateEnum.RunAttack:
                // On the ground a repeated run attack during RunAttack is ignored; in the air each
                // request re-arms the hit.
                if (!isCollideGround || curStateType != StateEnum.RunAttack)
                {
                    isAttackFire = true;
                    _animator.SetInteger("RunAttackI", curAttackI);
                }
                break;
            case StateEnum.OnRopeAttack:
                if (curStateType != StateEnum.OnRopeAttack)
                {
                    isAttackFire = true;
                    curAttackI = 0;
                }
                break;
            case StateEnum.HoldWall:
                thisRigidbody.velocity = Vector3.zero;
                break;
            case StateEnum.Skill:
                // The chosen skill becomes current here; for id 1 and id 3 some skills raise the
                // skill camera depth, which the Skill exit lowers again.
                isSkillFire = true;
                curSkillI = willSkillI;
                if (id == 1)
                {
                    if (curSkillI == 2)
                    { CameraMgr.self.SetSkillCameraDepth(true); }
                }
                else if (id == 3)
                {
                    if (curSkillI == 5)
                    {
                        skill1tuowei.gameObject.SetActive(true);
                        CameraMgr.self.SetSkillCameraDepth(true);
                    }
                    else if (curSkillI == 6)
                    {
                        skill2tuowei.gameObject.SetActive(true);
                        CameraMgr.self.SetSkillCameraDepth(true);
                    }
                }
                _animator.SetInteger("SkillI", curSkillI);
                break;
            case StateEnum.RollLoop:
                // The loop index is committed and sent to the animator, letting SetRollLoopState
                // tell a repeated request from a new loop.
                curRollLoopI = willRollLoopI;
                _animator.SetInteger("RollLoopI", curRollLoopI);
                break;
            case StateEnum.Win:
                // Winning turns the character to face right.
                SetSelfRotation(true);
                break;
			case StateEnum.Hurt:
                // When Hurt is entered while already in Hurt, the clip restarts from time 0.
                curHurtI = willHurtI;
                _animator.SetInteger("HurtI", curHurtI);
                if (curStateType == StateEnum.Hurt)
                {
                    _animator.Play("Hurt" + curHurtI, 0, 0);
                }
                break;
        }
        if (stateEnum != StateEnum.Skill || stateEnum != StateEnum.Attack)
        {
            _animator.speed = 1;
        }
        // Any state other than Attack drops a queued follow-up attack.
        if (stateEnum != StateEnum.Attack) { isNewNextAttack = false; }
        if (stateEnum != StateEnum.ShowRobot)//如果要切换的状态不是ShowRobot，则showRobot摄像机要关闭
        {
            if (isCurRobot)
            {
                if (showRobotCamera != null && showRobotCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(true); showRobotCamera.SetActive(false);  UiMgr.Self.gamePanel.ShowChuChang(false); }
            }
            else
            {
                if (showJullyCamera != null && showJullyCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(true); showJullyCamera.SetActive(false);  UiMgr.Self.gamePanel.ShowChuChang(false); }
            }
        }
        _animator.SetInteger(stateI_Str, (int)stateEnum);
        curStateType = stateEnum;
    }

    public void SetState(StateEnum stateEnum)
    {
        // Frozen allows only Dead, a pending death allows only Win, and Win is never left.
        if (curDebuffType == DeBuff.Forzen && stateEnum != StateEnum.Dead) { return; }
        if (isWaitDead && stateEnum != StateEnum.Win) { return; }
        if (curStateType == StateEnum.Win) { return; }
        // Rules keyed on the current state; for example during Attack a Hurt is accepted only when
        // willHurtI is 1, so light hits do not interrupt a swing.
        switch (curStateType)
        {
            // Skill can be left through SetState only for Dead; its normal end goes through
            // SetAnimParam.
            case StateEnum.Skill: if (stateEnum != StateEnum.Dead) { return; } break;
            case StateEnum.HoldWall: if (stateEnum == StateEnum.Attack || stateEnum == StateEnum.RunAttack) { return; } break;
            case StateEnum.Hurt: if (stateEnum == StateEnum.Attack || stateEnum == StateEnum.Hurt) { return; } break;
            case StateEnum.RollLoop: if (stateEnum == StateEnum.HoldWall) { return; } break;
            // Dead accepts only Move, which is how SetInit brings the character back on revive.
            case StateEnum.Dead: if (stateEnum != StateEnum.Move) { return; } break;
            case StateEnum.Attack: if (stateEnum == StateEnum.HoldWall || (stateEnum == StateEnum.Hurt&& willHurtI!=1)) { return; } break;
            case StateEnum.ComeBack: if (stateEnum == StateEnum.Hurt) { return; } break;
            case StateEnum.Sprint:if (stateEnum == StateEnum.Hurt && willHurtI != 1) { return; }break;
            // ShowRobot accepts only Move, RollLoop and Dash, so input cannot cut the presentation
            // short.
            case StateEnum.ShowRobot:
                switch (stateEnum)
                {
                    case StateEnum.Move:
                    case StateEnum.RollLoop:
                    case StateEnum.Dash:
                        break;
                    default:
                        return;
                }
                break;
            case StateEnum.Revive:
                switch (stateEnum)
                {
                    case StateEnum.Move:
                    case StateEnum.FlyMode:
                        break;
                    default:
                        return;
                }
                break;
            case StateEnum.ChangeBody:
                switch (stateEnum)
                {
                    case StateEnum.Move:
                    case StateEnum.HeTi:
                        break;
                    default:
                        return;
                }
                break;
            // HeTi leads only to ShowRobot and JieTi only to Bump, keeping each body-change
            // sequence in order.
            case StateEnum.HeTi:
                if (stateEnum != StateEnum.ShowRobot)
                {
                    return;
                }
                break;
            case StateEnum.JieTi:
                if (stateEnum != StateEnum.Bump)
                {
                    return;
                }
                break;
        }
        SetAnimParam(stateEnum);
    }

    private void setComboInterval()
    {
        // When the window expires, the next attack starts from the first step of the chain.
        if (ComboInterval > 0)
        {
            ComboInterval -= Tool.deltaTime;
            if (ComboInterval <= 0)
            {
                if (curNewAttackI > 0) { curNewAttackI = 0; }
            }
        }
    }
    #endregion
    #region//公共方法

    public void SetAddCombo()
    {
        // Raises the global combo count, records a new maximum for the task check, and restarts
        // the reset timer.
        Data.self.curComboNum++;
        if (Data.self.curMaxComboNum < Data.self.curComboNum)
        {
            Data.self.curMaxComboNum = Data.self.curComboNum;
            UiMgr.Self.gamePanel.taskShow.SetCheckDoubleHit();
        }
        curComboNumResetCD = comboNumResetCD;
    }

    public void SetAddCoin(int num)
    {
        // The saved total gains num, while the per-run count gains num + curCoinAttach; for
        // example 5 with an attach of 2 adds 5 and 7.
        Data.self.saveCoin += num;
        Data.self.curCoinGetNum += num+curCoinAttach;
        Data.self.objectPool.SetSpawn(CoinEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF);
    }

    /// <summary>
    /// 设置跳跃数量
    /// </summary>
    public void SetJumpNum(int jumpNum)
    {
        curJumpNum = jumpNum;
    }
    #endregion

    #endregion

    #region//状态切换控制操作

    /// <summary>
    /// 设置并检测编辑模式下的键盘操作（滑动操作）
    /// </summary>
    public void SetControlMove(bool isMove, bool isRight)
    {
        //特殊状态不可移动
        if (isJumpWall || isOnRope || curStateType == StateEnum.Hurt ||curStateType== StateEnum.FlyMode || curStateType == StateEnum.Dead || curStateType == StateEnum.Dash || curStateType == StateEnum.ChangeBody || curStateType == StateEnum.Sprint || curStateType == StateEnum.ComeBack) { return; }
        if (isMove && !IsDisControl)
        {
            // During an attack, input only turns the character.
            if (curStateType == StateEnum.Attack)
            {
                SetSelfRotation(isRight);
            }
            else if (curStateType == StateEnum.Skill)
            {
                // During a skill, the character turns and moves at the skill's speed only when the
                // skill has a speed and does not move itself.
                if (_Skills[curSkillI].moveSpeed > 0)
                {
                    if (isZhanShen)//战神第二个技能为悬浮状态，无gravity，故禁止使用Autpmove
                    { if (curSkillI == 2) { _Skills[curSkillI].isAutoMove = false;  }}
                    if (!_Skills[curSkillI].isAutoMove)
                    {
                        SetSelfRotation(isRight);
                        if (!isCollideWall)
                        {
                            myTF.Translate(Vector3.forward * _Skills[curSkillI].moveSpeed * Tool.deltaTime);
                        }
                    }
                }
            }
            else
            {
                // Facing changes only on the ground, so a jump keeps its direction.
                if (isCollideGround) { SetSelfRotation(isRight); }
                if (!isCollideWall)
                {
                    // Attack mode and isRunOrFly move at moveSpeed with the move sound; any other
                    // mode moves at flySpeed with a faster run blend (1 for ZhanShen) and no
                    // sound.
                    if (Data.self.curGameMode == GameMode.Attack)
                    {
                        _animator.SetFloat("Forward", 1);
                        myTF.Translate(Vector3.forward * moveSpeed * Tool.deltaTime);
                        playMoveAudio();
                    }
                    else if (isRunOrFly)
                    {
                        _animator.SetFloat("Forward", 1);
                        myTF.Translate(Vector3.forward * moveSpeed * Tool.deltaTime);
                        playMoveAudio();
                    }
                    else
                    {
                        
                        if (!isZhanShen)
                        {
                            _animator.SetFloat("Forward", 1.5f);
                        }
                        else
                        {
                            _animator.SetFloat("Forward", 1);
                        }
                        myTF.Translate(Vector3.forward * flySpeed * Tool.deltaTime);
                            
                    }
                }
                else
                {
                    _animator.SetFloat("Forward", 0);
                }
            }
        }
        else
        {
            // With no input the run blend returns to 0, except while auto attack steers, unless
            // frozen.
            if (!isAutoAttack || curDebuffType == DeBuff.Forzen)
            {

                _animator.SetFloat("Forward", 0);
            }
        }
    }

    /// <summary>
    /// 设置朝向
    /// </summary>
    private void SetSelfRotation(bool isRight)
    {
        // Acts only when the facing changes: the root yaw becomes 0 or 180, and robotTF's parent
        // takes leftRotation when turning right and rightRotation when turning left.
        if (isRight)
        {
            if (!isLookRight)
            {

                myTF.eulerAngles = Vector3.zero;
                robotTF.parent.localEulerAngles = leftRotation;
                isLookRight = true;
            }
        }
        else
        {
            if (isLookRight)
            {
                myTF.eulerAngles = new Vector3(0, 180, 0);

                robotTF.parent.localEulerAngles = rightRotation;
                isLookRight = false;
            }
        }
    }

    /// <summary>
    /// 设置操作状态：点击时的控制跳斩操作（点击操作）
    /// </summary>
    public void SetControlJump()
    {
        if (IsDisControl || curStateType == StateEnum.Bump || curStateType == StateEnum.Skill || curStateType == StateEnum.Dead || curStateType==StateEnum.Sprint || curStateType == StateEnum.Dash || isOnRope) { return; }
        // A ground jump uses one of the two jumps, sets the vertical speed to jumpSpeed, and
        // spawns the jump effect at the shadow.
        if (isCollideGround)
        {
            curJumpNum -= 1;
            Vector3 v3 = thisRigidbody.velocity;
            v3.y = jumpSpeed;
            thisRigidbody.velocity = v3;

            SetState(StateEnum.Jump);
            Data.self.objectPool.SetSpawn(jumpEffect, shadowTF.position, Quaternion.identity);
        }
        else if (isCollideWall)
        {
            // A wall jump flips the facing and adds a velocity change of (forward × 0.5 + up) ×
            // 20, that is 10 away from the wall and 20 up; isJumpWall then blocks movement until
            // landing.
            curJumpNum = 0;
            if (isLookRight)
            {
                isLookRight = false;
                myTF.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            else
            {
                myTF.rotation = Quaternion.Euler(Vector3.zero);
                isLookRight = true;
            }
            Vector3 v3 = myTF.forward * 0.5f;
            v3.y += 1f;
            thisRigidbody.AddForce(v3 * 20, ForceMode.VelocityChange);
            SetState(StateEnum.Roll);
            isJumpWall = true;
        }
        else if (curJumpNum > 0)
        {
            curJumpNum -= 1;
            Vector3 v3 = thisRigidbody.velocity;
            v3.y = jumpSpeed;
            thisRigidbody.velocity = v3;

            SetState(StateEnum.Roll);
            secondJumpEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设定操作：点击攻击
    /// </summary>
    public void SetControlAttack()
    {
        // A request while a follow-up is already queued is dropped, so one extra tap per clip
        // counts.
        if (IsDisControl || curStateType == StateEnum.Dead || curStateType == StateEnum.Skill || curStateType == StateEnum.Sprint || isNewNextAttack) { return; }
        SetState(StateEnum.Attack);
    }

    public void OverAttack()
    {
        isNewNextAttack = false;
    }

    /// <summary>
    /// 根据当前攻击距离判断是否自动攻击
    /// </summary>
    private void SetCheckAutoAttack()
    {
        // Auto attack acts only from Move and not while frozen.
        if (curStateType != StateEnum.Move || curDebuffType == DeBuff.Forzen) { return; }
        if (checkEnemyAroundMyTF())
        {
            // Casts the first skill whose cooldown is not above zero; if every skill is cooling
            // down, the check on the last index falls back to a normal attack, and an empty list
            // does nothing.
            for (int i = 0; i < UiMgr.Self.gamePanel.skillIsInCD.Count; i++)
            {
                if (UiMgr.Self.gamePanel.skillIsInCD[i] <= 0)
                {
                    UiMgr.Self.gamePanel.SetReleaseSkills(gameObject, null, new object[] { i });
                    break;
                }
                if (i == UiMgr.Self.gamePanel.skillIsInCD.Count - 1)
                {
                    SetControlAttack();
                }
            }
        }
        else
        {
            // With no enemy in reach along z, the nearest enemy whose x-y offset is within reach
            // becomes the target; if there is none, auto attack turns off.
            autoAttackTargetBiont = GetAttackModeMinDistanceWithEnemyInAttackDistance();
            if (autoAttackTargetBiont == null)
            {
                isAutoAttack = false;
                return;
            }
            Vector3 targetV3 = autoAttackTargetBiont.myTF.position;
            // The character walks toward the target along z.
            if (targetV3.z - myTF.position.z > 0) { SetControlMove(true, true); } else { SetControlMove(true, false); }
        }
        
    }

    /// <summary>
    /// 设定操作：奔跑时的攻击
    /// </summary>
    public void SetControlRunAttack()
    {
        if (IsDisControl || curStateType == StateEnum.Bump || curStateType == StateEnum.Dead || curStateType==StateEnum.Dash ) { return; }
        // On a rope with gravity off the rope attack plays; otherwise a run attack plays.
        if (isOnRope && !thisRigidbody.useGravity)
        {
            SetState(StateEnum.OnRopeAttack);
        }
        else
        {
            SetState(StateEnum.RunAttack);
        }
    }

    public void SetFireFlyAttack()
    {
        // After the cooldown a burst of continueNum shots starts, spaced continueTm apart; for
        // example 3 shots at 0.1 seconds fire 0.1, 0.2 and 0.3 seconds after the start, followed
        // by a 0.5-second cooldown.
        curFlyAttackCd -= Tool.deltaTime;
        if (curFlyAttackCd <= 0 && !isCreatNewFlyBullet)
        {
            isCreatNewFlyBullet = true;
            creatFlyBulletNum = 0;
            ContinueCreatFlyBulletTm = Tool.time;
        }

        if (isCreatNewFlyBullet)
        {
            if (creatFlyBulletNum < _flyMode.continueNum)
            {
                if (Tool.time >= ContinueCreatFlyBulletTm + _flyMode.continueTm)
                {
                    UiMgr.Self.PlayShootAudio(Data.self.curPlayerI);
                    // Each shot spawns at body center + forward + creatPoints[n], turned by
                    // AddRotateV3[n], so both arrays need at least continueNum entries.
                    Data.self.objectPool.SetSpawn(_flyMode.bulletObj, bodyCenterV3 + myTF.forward + _flyMode.creatPoints[creatFlyBulletNum],  myTF.rotation * Quaternion.Euler( _flyMode.AddRotateV3[creatFlyBulletNum]));
                    if (isZhanShen && creatFlyBulletNum == 0)//主角进行开火01与开火02动画时，会额外生成一个子弹，且无伤害
                    {
                        Data.self.objectPool.SetSpawn(zhanShenBulletObj, bodyCenterV3 + myTF.forward + new Vector3(0, 1.4f, 2f), Quaternion.identity);
                    }
                    creatFlyBulletNum++;
                    ContinueCreatFlyBulletTm = Tool.time;
                }
            }
            else
            {
                curFlyAttackCd = 0.5f;
                isCreatNewFlyBullet = false;
            }
        }
    }

    /// <summary>
    /// 设置操作：技能
    /// </summary>
    public bool SetControlSkill(int skillI)
    {
        // Returns false only for these early checks; once past them it returns true whether or not
        // SetState accepts Skill.
        if (IsDisControl || curStateType == StateEnum.Skill || curStateType == StateEnum.Dead || curDebuffType == DeBuff.Forzen) { return false; }
        // With weapon 0 only skill 0 sets willSkillI; any other index keeps the previous
        // willSkillI.
        if (curWeaponI <= 0)
        {
            if (skillI == 0)
            {
                willSkillI = 0;
            }
        }
        else
        {
            // With weapon ≥ 1, skill 0 stays 0 and others become skillI + (weapon − 1) × 2; for
            // example weapon 2 maps skills 1 and 2 to 3 and 4.
            willSkillI = skillI != 0 ? skillI + (curWeaponI - 1) * 2 : skillI;
        }
        SetState(StateEnum.Skill);
        return true;
    }

    public void setFlySkill()
    {
        // Skill 7 is the flight skill; it goes through SetState, so the current state can refuse
        // it.
        willSkillI = 7;
        SetState(StateEnum.Skill);
    }

    #endregion

    #region//受到攻击后操作
    public bool GetIsCrit(bool isTwice)
    {
        // Doubled crit chance is capped at 1; for example 0.3 becomes 0.6 and 0.6 becomes 1.
        float tempCritRate = curCritRate;
        if (isTwice)
        { tempCritRate = tempCritRate * 2 >= 1 ? 1 : tempCritRate * 2; }
        return tempCritRate > UnityEngine.Random.Range(0f, 1f);
    }

    private int getRealAttack(int attack)
    {

        // The attack multiplier is 1.5 when strengthened, 1.6 when strengthened with the new skin,
        // 1.1 with the new skin alone, and 1 otherwise; for example 40 becomes 64 at 1.6.
        float tempAdd=1f;
        if (isBeStrong)
        {
            //新皮肤增加攻击力
            if (isNewSkin)
            {
                tempAdd += 0.6f;
            }
            else
            {
                tempAdd += 0.5f;
            }
        }
        else
        {
            //新皮肤增加攻击力
            if (isNewSkin)
            {
                tempAdd += 0.1f;
            }
        }
        return(int)(attack * tempAdd);
    }
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff)
    {
        // Hits are ignored during skills, win, dash, body change and revive, under a shield, at 0
        // HP or below, and when attack ≤ 0.
        if (curStateType == StateEnum.Skill || curStateType==StateEnum.Win  || curShieldBuffTime > 0|| curHp<=0 ||attack <=0 || curStateType==StateEnum.Dash || curStateType==StateEnum.ChangeBody || curStateType==StateEnum.Revive) { return; }
        // The knockback impulse is applied before any damage check, so it lands even when no HP is
        // lost.
        thisRigidbody.AddForce(force, ForceMode.Impulse);
        if (isBeStrong)
        {
            // Strengthening halves the incoming attack before the Arp debuff raises it.
            attack =(int) (attack * 0.5f);
        }
        if (curDebuffType == DeBuff.Arp)
        {
            attack += (int)(attack * ArpReducingValue);
        }

        if (Data.self.savePassChapterI >= 0)
        {
            // HP drops only when savePassChapterI ≥ 0, by attack × curHurtMultiple truncated; for
            // example 30 at 0.8 costs 24.
            curHp -= (int)(attack * curHurtMultiple);
            UiMgr.Self.gamePanel.taskShow.CheckHp();
        }

        setNormalBeAtt();
        if (curHp > 0)
        {
            if (Data.self.curGameMode == GameMode.Attack)
            {
                // Debuffs and hurt reactions apply only in Attack mode, and only the robot body,
                // neither frozen nor strengthened, plays Hurt.
                if (deBuff != DeBuff.Null && curStateType != StateEnum.Skill)
                {
                    setDebuff(deBuff);
                }
                willHurtI = force.y > SeriousInjuryForce ? 1 : 0;
                showTripEffect = willHurtI == 1;
                if (curDebuffType != DeBuff.Forzen && !isBeStrong && isCurRobot)
                {
                    SetState(StateEnum.Hurt); 
                }
            }
        }
        else
        {
            setDead();
        }
        UiMgr.Self.gamePanel.setBeAttack();
        UiMgr.Self.gamePanel.taskShow.SetBeAttack();
    }

    private void setDead()
    {
        // isWaitDead is set after SetState(Dead), because SetState refuses everything but Win
        // while it is true.
        isDead = true;
        SetState(StateEnum.Dead);
        isWaitDead = true;
        // A ZhanShen dying in Fly mode puts its sword away and hides the impact wave.
        if (isZhanShen && Data.self.curGameMode == GameMode.Fly)
        {
            setShowHideZhanJian(false);
            _flyMode.impactWaveTF.gameObject.SetActive(false);
        }
        UiMgr.Self.gamePanel.taskShow.FinishCheckTask();
    }
    public void SetReceiveForce(Vector3 force)
    {
        thisRigidbody.AddForce(force,ForceMode.Impulse);
    }
    #endregion

    #region//设置武器

    /// <summary>
    /// 设置武器
    /// </summary>
    /// <param name="weaponI"></param>
    public void SetWeapon(int weaponI, int weaponLevel, int weaponStageI)
    {
        // In chapter index 1, before savePassChapterI reaches 1, a fixed loadout is used: level 20
        // with weapon 1 at level 3, stage 1.
        if (Data.self.curChapterI == 1)
        {
            if (Data.self.savePassChapterI >= 1)
            {
                curLevel = Data.self._savePlayers[id].level;
                curWeaponI = weaponI;
                curWeaponsLevel = weaponLevel;
                curWeaponStageI = weaponStageI;
            }
            //当新手教程第一次使用机器人时
            else
            {
                curLevel = 20;
                curWeaponI = 1;
                curWeaponsLevel = 3;
                curWeaponStageI = 1;
            }
        }
        else
        {
            curLevel = Data.self._savePlayers[id].level;
            curWeaponI = weaponI;
            curWeaponsLevel = weaponLevel;
            curWeaponStageI = weaponStageI;
        }
        // materials[1] needs at least two materials on each weapon-1 renderer. Renderer.materials
        // returns instances, so writing the texture changes those renderers.
        if (curWeaponI == 1&&isNewSkin)
        {
            for (int i = 0; i < weapons[1].TFs.Length; i++)
            {
                Material[] materials = weapons[1].TFs[i].GetComponent<Renderer>().materials;
                materials[1].mainTexture=skins[1];
            }
        }

        // Weapon 0 shares the animator layers of weapon 1.
        curAnimatorWeaponI = curWeaponI == 0 ? 1 : curWeaponI;
        if (id == 3 && curWeaponI == 3)
        {
            curPlanI = 1;
        }
        else
        {
            curPlanI = 0;
        }
        // The animator parameters and curMaterial are updated before SetWeaponEffects, which
        // assigns curMaterial.
        SetAnimator();
        GetCurMaterial();
        // Every weapon model and effect is hidden before only the current weapon's models are
        // shown.
        for (int w = 0; w < weapons.Length; w++)
        {
            for (int j = 0; j < weapons[w].TFs.Length; j++)
            {
                weapons[w].TFs[j].gameObject.SetActive(false);
            }
            for (int i = 0; i < weapons[w].WeaponEffects.Length; i++)
            {
                for (int k = 0; k < weapons[w].WeaponEffects[i].weaponEffects.Length; k++)
                {
                    weapons[w].WeaponEffects[i].weaponEffects[k].gameObject.SetActive(false);
                }
            }
        }
        for (int i = 0; i < weapons[curWeaponI].TFs.Length; i++)
        {
            weapons[curWeaponI].TFs[i].gameObject.SetActive(true);
        }
        SetWeaponEffects();
        curWeaponAttack = weapons[curWeaponI].attackBase + weapons[curWeaponI].attackAddWithLevel * curWeaponsLevel + curLevel * 2;
        // For example a base of 0.1 with 0.02 per level at weapon level 5 gives 0.2.
        curCritRate = weapons[curWeaponI].critRateBase + weapons[curWeaponI].critRateAddWithLevel * curWeaponsLevel;
    }

    /// <summary>
    /// 为动画设置参数信息
    /// </summary>
    private void SetAnimator()
    {
        _animator.SetInteger("PlanI", curPlanI);
        _animator.SetInteger("WeaponI", curAnimatorWeaponI);
    }

    /// <summary>
    /// 首先是切换武器材质球，如果当前武器为0阶段材质球，则没有特效，反之有特效
    /// </summary>
    private void SetWeaponEffects()
    {
        // Stage 0 uses the plain material (with the new-skin texture on weapon 1) and no offset
        // animation; stage 1 adds the offset animation; stage 2 also shows WeaponEffects[0]; other
        // stages change nothing.
        switch (curWeaponStageI)
        {
            case 0:
                //0阶段使用0阶段
                for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
                {
                    weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = curMaterial;
                    if (isNewSkin&&curWeaponI==1)
                    {
                        weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material.mainTexture = skins[1];
                    }
                    weapons[curWeaponI].TFs[j].GetComponent<ChangeMaterialOffest>().enabled=false;
                }
                break;
            case 1:
                for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
                {
                    weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = curMaterial;
                    weapons[curWeaponI].TFs[j].GetComponent<ChangeMaterialOffest>().enabled = true;
                }
                break;
            case 2:
                for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
                {
                    weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = curMaterial;
                    weapons[curWeaponI].TFs[j].GetComponent<ChangeMaterialOffest>().enabled = true;
                }
                if (weapons[curWeaponI].WeaponEffects.Length > 0)
                {
                    for (int w = 0; w < weapons[curWeaponI].WeaponEffects[0].weaponEffects.Length; w++)
                    {
                        weapons[curWeaponI].WeaponEffects[0].weaponEffects[w].gameObject.SetActive(true);
                    }
                }
                break;
        }
    }
    #endregion
    #region//设置装备
    /// <summary>
    /// 设置翅膀状态
    /// </summary>
    private void SetWing()
    {
        // id 3 has no wing; the others hide both wings and keep the one matching the skin, which
        // SetInit or setBeStrong shows.
        if (id == 3)
        {
            curWing = null;
            return;
        }
        for (int i = 0; i < wings.Length; i++)
        {
            wings[i].gameObject.SetActive(false);
        }
        curWing = isNewSkin ? wings[1] : wings[0];
    }

    /// <summary>
    /// 设置皮肤状态
    /// </summary>
    private void SetSkin()
    {
        // id 3 keeps its textures; the others set skin index 0 or 1 on every body renderer and on
        // the cape.
        if (id == 3)
        { return; }
        int skinI = isNewSkin ? 1 : 0;
        for (int i = 0; i < bodyTFs.Length; i++)
        {
            bodyTFs[i].GetComponent<Renderer>().material.mainTexture=skins[skinI];
        }
        piFeng.GetComponent<Renderer>().material.mainTexture = piFengSkins[skinI];
    }
    #endregion
    #region//设置连击
 

    

    #region//杀敌造成

    /// <summary>
    /// 攻击敌人
    /// </summary>
    private void SetAttackToEnemy(AttackClass[] attacks,int index)
    {

        // Self forces are velocity changes along the current facing, so they ignore the body's
        // mass.
        thisRigidbody.AddForce(myTF.forward * attacks[index].selfForceForward, ForceMode.VelocityChange);
        thisRigidbody.AddForce(myTF.up * attacks[index].selfForceUp, ForceMode.VelocityChange);

        for (int i = 0; i < attacks[index].KnifeLightTFs.Length; i++)
        {
            // Knife-light effects appear only on the robot body.
            if (isCurRobot)
            {
                attacks[index].KnifeLightTFs[i].gameObject.SetActive(true);
            }
        }

        //攻击地面物体以保证沾上地面。
        for (int i = 0; i < attacks[index].SelfEffectObjs.Length; i++)
        {
            Vector3 groundV3 = myTF.position;
            RaycastHit hit;
            if (Physics.Raycast(myTF.position, -Vector3.up, out hit, 100f, Data.self.sceneLayerMask))
            {
                groundV3 = hit.point;
            }
            if (isCurRobot)
            {
                Data.self.objectPool.SetSpawn(attacks[index].SelfEffectObjs[i], groundV3, myTF.rotation);
            }
        }

        // With no delay the hit is checked at once; otherwise the check is handed to
        // Tool.SetCoroutine with attackDelay.
        if (attacks[index].attackDelay <= 0)
        {
            AttackDetection(attacks, index);
        }
        else
        {
            Tool.SetCoroutine(this, () =>
            {
                AttackDetection(attacks,index);
            }, attacks[index].attackDelay);
        }
        // A voice line plays with a chance of one in attacks.Length, and only in Attack mode; for
        // a 3-step chain that is one in three.
        int randomVoice = UnityEngine.Random.Range(0, attacks.Length);
        if (randomVoice == 0 && Data.self.curGameMode == GameMode.Attack)
        {
            Data.self.SetPlayEffectAC(attackSpeakACs[UnityEngine.Random.Range(0, attackSpeakACs.Length)]);
        }
    }

    private void AttackDetection(AttackClass[] attacks,int index)
    {
        // A step with Distance ≤ 0 checks nothing and plays no hit or miss sound.
        if (attacks[index].Distance > 0)
        {
            RevisedAttackPoint = isLookRight ? myTF.position - new Vector3(0, 0, 0.2f) : myTF.position + new Vector3(0, 0, 0.2f);
            // Sphere of radius bodyRadius + Distance; only enemies less than 90° from forward are
            // hit.
            Collider[] cols = Physics.OverlapSphere(RevisedAttackPoint, bodyRadius + attacks[index].Distance, Data.self.enemyLayerMask);
            bool isEffect = false;
            for (int i = 0; i < cols.Length; i++)
            {
                Biont enemy = cols[i].GetComponent<Biont>();
                if (Vector3.Angle(enemy.myTF.position - RevisedAttackPoint, myTF.forward) < 90)
                {
                    float enemyOffsetZ;
                    Vector3 hitForceV3;
                    bool isCrit;
                    enemyOffsetZ = enemy.myTF.position.z - myTF.position.z;
                    // Knockback has a fixed y and a z toward the enemy, falling from maxForceZ at
                    // zero offset to minForceZ at Distance; for example max 10, min 2, Distance 4
                    // and an enemy 2 away give 6.
                    hitForceV3 = new Vector3(0, attacks[index].ForceY, Mathf.Sign(enemyOffsetZ) * Mathf.Lerp(attacks[index].maxForceZ, attacks[index].minForceZ, Mathf.Abs(enemyOffsetZ) / attacks[index].Distance));
                    if (Data.self.curGameMode == GameMode.Attack)
                    {
                        // Crits are rolled at double chance against an enemy carrying Arp.
                        isCrit = GetIsCrit(enemy.curDebuffType == DeBuff.Arp);
                        //前端攻击对信息的随机浮动显示，如攻击内容50，防止显示的不为50
                        enemy.SetReceiveAttack(Tool.GetAddRandom(getRealAttack((int)((curWeaponAttack + curAttackAttach) * attacks[index].attackMultiple * (isCrit ? curCritDamageMultiple : 1)))), hitForceV3, isCrit, weapons[curWeaponI].hurtType, DeBuff.Null);
                    }
                    else if (!isCurRobot || (isCurRobot && isRobotUse))
                    {
                        enemy.SetReceiveAttack(1, hitForceV3);
                    }
                    for (int j = 0; j < attackEnemyEffectObjs.Length; j++)
                    {
                        Data.self.objectPool.SetSpawn(attackEnemyEffectObjs[j], enemy.myTF.position, Quaternion.identity);
                    }
                    isEffect = true;
                    if (attacks[index].hitAC != null)
                    { Data.self.SetPlayEffectAC(attacks[index].hitAC); }

                }
            }
            // For id 3 with weapon 3 a whiff plays the step's hit sound; other characters play a
            // random miss clip.
            if (id == 3 && curWeaponI == 3)
            {
                if (!isEffect && attacks[index].hitAC != null)
                { Data.self.SetPlayEffectAC(attacks[index].hitAC); }
            }
            else
            {
                if (!isEffect && attackMissACs.Length > 0)
                {
                    Data.self.SetPlayEffectAC(attackMissACs[UnityEngine.Random.Range(0, attackMissACs.Length)]);
                }
            }
        }
    }
    #endregion
    #region//飞行模式
    /// <summary>
    /// 设定FlyMode状态
    /// </summary>
    /// <param name="isToFlyMode"></param>
    public void SetFlyModeState(bool isToFlyMode)
    {
        // ZhanShen swaps to its sword form before the state change; the collider height, impact
        // wave and shadow then follow the mode.
        if (isZhanShen)
        {
            setShowHideZhanJian(isToFlyMode);
        }
        
        if (isToFlyMode)
        {
            SetState(StateEnum.FlyMode);
        }
        else
        {
            SetState(StateEnum.Move);
        }
        setCapsuleColliderHeight();
        _flyMode.impactWaveTF.gameObject.SetActive(isToFlyMode);
        shadowTF.gameObject.SetActive(!isToFlyMode);
    }

    /// <summary>
    /// 显示隐藏战剑
    /// </summary>
    private void setShowHideZhanJian(bool isFly)
    {
        if (isFly)
        {
            // In sword form the root is pitched to (90,0,0) and the center offset has y and z
            // swapped; leaving it restores the saved offset and zero rotation.
            capsuleColliderCenterV3 = new Vector3(oriCapsuleColliderCenterV3.x, oriCapsuleColliderCenterV3.z, oriCapsuleColliderCenterV3.y);
            myTF.eulerAngles = new Vector3(90, 0, 0);
        }
        else
        {
            capsuleColliderCenterV3 = oriCapsuleColliderCenterV3;
            myTF.eulerAngles = new Vector3(0, 0, 0);
        }

        zhanShenTF.gameObject.SetActive(!isFly);
        zhanjianTF.gameObject.SetActive(isFly);

        weaponTF.gameObject.SetActive(!isFly);
    }
    public void SetMoveState()
    {
        SetState(StateEnum.Move);
        // Forces the run blend to full speed right after returning to Move.
        _animator.SetFloat("Forward", 1);
    }
    #endregion

    #region//绳索设置
    /// <summary>
    /// 设置绳索状态
    /// </summary>
    public void SetOnRopeState(bool isToOnRope)
    {
        // Repeated calls with the same value are ignored; grabbing stops all velocity, and letting
        // go goes to Jump.
        if (isToOnRope == isOnRope) { return; }
        isOnRope = isToOnRope;
        if (isToOnRope)
        {
            SetState(StateEnum.OnRope);
            thisRigidbody.velocity = Vector3.zero;
        }
        else
        {
            SetState(StateEnum.Jump);
        }
    }
    #endregion

    #region//获胜状态
    /// <summary>
    /// 设置获胜状态
    /// </summary>
    public void SetWinState()
    {
        StartCoroutine(StartWinState());
    }

    private IEnumerator StartWinState()
    {
        // The debuff is cleared first so that Frozen cannot block Win.
        UiMgr.Self.gamePanel.taskShow.FinishCheck(true);
        curDebuffType = DeBuff.Null;
        WaitForSeconds tempWFS = new WaitForSeconds(0.1f);
        // Waits in 0.1-second steps while a skill plays, because SetState lets Skill go only to
        // Dead.
        while (curStateType == StateEnum.Skill)
        {
            yield return tempWFS;
        }
        UiMgr.Self.gamePanel.chapterGoal.FinishCheck();
        UiMgr.Self.dialogueTF.setPlayerDialogue(UiMgr.DialogueEnum.EndDia);
        IsDisControl = true;
        // The win camera replaces the main camera; SetCheckAnimState brings the main camera back
        // when the Win clip ends.
        SetState(StateEnum.Win);
        winCamera.gameObject.SetActive(true);
        CameraMgr.self.gameObject.SetActive(false);
    }
    #endregion

    #region//游戏开始时的设置
    /// <summary>
    /// 设置开始状态
    /// </summary>
    public void SetGameStartState()
    {
        // The robot switches to its showcase camera if one exists and is off; otherwise ShowRobot
        // starts right away. Jully only switches the camera. Both lock control.
        if (isCurRobot)
        {
            if (showRobotCamera != null && !showRobotCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(false); showRobotCamera.SetActive(true); UiMgr.Self.gamePanel.ShowChuChang(true); }
            else { SetGameStartShowRobot(); }
        }
        else
        {
            if (showJullyCamera != null && !showJullyCamera.activeSelf) { CameraMgr.self.gameObject.SetActive(false); showJullyCamera.SetActive(true); UiMgr.Self.gamePanel.ShowChuChang(true); }
        }
        IsDisControl = true;
    }

    public void SetGameStartShowRobot()
    {
        // Gravity is enabled here because Awake leaves it off for the hidden start.
        thisRigidbody.useGravity = true;
        isPickUp = false;
        SetState(StateEnum.ShowRobot);
    }

    public void SetShowRobot()
    {
        // Marks the ShowRobot as coming from a pickup, so the win effect is shown during it.
        isPickUp = true;
        IsDisControl = true;
        SetState(StateEnum.ShowRobot);
    }
    #endregion
    #region//RollLoop

    public void SetRollLoopState(bool isRollLoop, int rollLoopI)
    {
        if (isRollLoop)
        {
            // Re-entering the loop already being played is ignored; a Dash in progress loses its
            // effect before the loop starts.
            if (curRollLoopI == rollLoopI && curStateType == StateEnum.RollLoop) { return; }
            if (curStateType == StateEnum.Dash)
            { setShowDashEffect(false); }
            willRollLoopI = rollLoopI;
            SetState(StateEnum.RollLoop);
        }
        else
        {
            // Leaving a roll loop starts a Dash with its shield trail.
            SetState(StateEnum.Dash);
            setShowDashEffect(true);
        }
    }
    private void setDashAttack()
    { 
        // Every enemy collider within bodyRadius takes 1 damage with no force; each is expected to
        // carry a Biont component.
        Collider[] cols = Physics.OverlapSphere(myTF.position, bodyRadius, Data.self.enemyLayerMask);
        foreach (Collider item in cols)
        {
            Biont biont = item.GetComponent<Biont>();
            biont.SetReceiveAttack(1, Vector3.zero);
        }
    }

    #endregion
    #region//物品拾取
    /// <summary>
    /// 设置碰撞状态
    /// </summary>
    public void SetBumpState()
    {
        // Clears the rise flag so that this Bump does not lift the body as a JieTi Bump does.
        isMoveWhenBump = false;
        SetState(StateEnum.Bump);
    }
    #endregion
    #endregion

    #region//道具点
    /// <summary>
    /// 设置缩放货币的buff
    /// </summary>
    public void SetConvertCoinBuff()
    {
        Data.self.objectPool.SetSpawn(PropEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF);
        // Picking the buff up again resets the timer to the full 10 seconds.
        curConvertCoinBuffTime = convertCoinBuffTime;
    }

    /// <summary>
    /// 磁铁buff
    /// </summary>
    public void SetMagnetBuff()
    {
        magnetBuffEffectTF.gameObject.SetActive(true);
        curMagnetBuffTime = magnetBuffTime;
    }

    /// <summary>
    /// 恢复生命
    /// </summary>
    /// <param name="multiple"></param>
    public void SetRecoverHp(float multiple)
    {
        // Heals a fraction of maxHp, capped; for example 0.25 of 200 heals 50.
        Data.self.objectPool.SetSpawn(RecoverHpEffectObj, myTF.position, Quaternion.identity, SpawnParentTF);
        curHp += (int)(maxHp * multiple);
        if (curHp > maxHp) { curHp = maxHp; }
    }
    public void SetRecoverHp(int num)
    {
        // Flat heal capped at maxHp, used by pet regeneration.
        curHp += num;
        if (curHp > maxHp) { curHp = maxHp; }
    }
    /// <summary>
    /// 护盾
    /// </summary>
    public void SetShieldBuff()
    {
        curShieldBuffTime = shieldBuffTime;
        shieldBuffEffectTF.gameObject.SetActive(true);
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void SetRevive()
    {
        // SetInit runs before SetState(Revive) so the state passes Dead → Move first; control is
        // locked after it, and the Revive clip unlocks it.
        Data.self.objectPool.SetSpawn(ReviveEffectObj, shadowTF.position, Quaternion.identity, SpawnParentTF);
        UiMgr.Self.gamePanel.ChangeWeapon(false);
        SetInit();
        RelieveFrozen();
        Data.self.curReviveNum++;
        UiMgr.Self.gamePanel.reSetSkillCd();
        SetSelfRotation(true);
        isPlayRevieAC = false;
        SetState(StateEnum.Revive);
        IsDisControl = true;
    }
    public void SetHp(float ratio)
    {
        // Truncates; for example a ratio of 0.5 with maxHp 155 gives 77.
        curHp = (int)(maxHp * ratio);
    }

    /// <summary>
    /// 设置碰撞体的高度
    /// </summary>
    private void setCapsuleColliderHeight()
    {
        // ZhanShen keeps its height; the others use height 1 in Fly mode and the saved height
        // otherwise.
        if (isZhanShen)
        {
            return;
        }
        if (Data.self.curGameMode == GameMode.Fly)
        {
            thisCapsuleCollider.height = 1;
        }
        else
        {
            thisCapsuleCollider.height = oriThisCapsuleColliderHeight;
        }
    }

    /// <summary>
    /// 设置强化
    /// </summary>
    public void setBeStrong()
    {
        isBeStrong = true;
        beStrongTm = beStrongBuffTime;
        if (curWing != null && !curWing.gameObject.activeSelf)
        { curWing.gameObject.SetActive(true); }
        beStrongBuffTF.gameObject.SetActive(true);

        // Strengthening also casts skill 8 through SetState, so a state that refuses Skill skips
        // only the animation.
        willSkillI = 8;
        SetState(StateEnum.Skill);
        if (beStrongAudio != null)
        {
            Data.self.SetPlayEffectAC(beStrongAudio);
        }
    }

    private void checkBeStrongState()
    {
        if (isBeStrong)
        {
            beStrongTm -= Tool.deltaTime;
            if (beStrongTm <= 0)
            {
                // When strengthening ends, the wing falls back to IsCanShowWing and the buff
                // effect hides.
                isBeStrong = false;
                if (curWing)
                { curWing.gameObject.SetActive(IsCanShowWing()); }
                beStrongBuffTF.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获取攻击模式下距离最近敌人
    /// </summary>
    /// <returns></returns>
    private Biont GetAttackModeMinDistanceWithEnemyInAttackDistance()
    {
        // Picks the closest enemy by full distance among those whose x-y offset, ignoring z, is
        // within bodyRadius plus the first chain step's Distance.
        float minDistance = int.MaxValue;
        Biont returnEnemy = null;
        for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++)
        {
            Biont tempBiont = Data.self.curAttackModeEnemyBionts[i];
            float tempDis = Vector3.Distance(myTF.position, tempBiont.myTF.position);
            if (tempDis < minDistance)
            {
                if (Vector3.Distance(tempBiont.myTF.position, new Vector3(myTF.position.x, myTF.position.y, tempBiont.myTF.position.z)) <= bodyRadius + normalAttackClasses[curAnimatorWeaponI - 1].attackClasses[0].Distance)
                {
                    minDistance = tempDis;
                    returnEnemy = tempBiont;
                }
            }
        }
        return returnEnemy;
    }

    /// <summary>
    /// 检测四周是否有敌人
    /// </summary>
    /// <returns></returns>
    private bool checkEnemyAroundMyTF()
    {
        for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++)
        {
            // Measures only the z gap, turns toward the first enemy found within reach, and
            // reports true.
            if (Vector3.Distance(myTF.position,new Vector3(myTF.position.x,myTF.position.y, Data.self.curAttackModeEnemyBionts[i].myTF.position.z)) <= bodyRadius+ normalAttackClasses[curAnimatorWeaponI - 1].attackClasses[0].Distance)
            {
                SetSelfRotation(Data.self.curAttackModeEnemyBionts[i].myTF.position.z >= myTF.position.z);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 绊倒的特效
    /// </summary>
    private void setTripEffect()
    {
        // Spawns once per heavy hit at the shadow position.
        if (showTripEffect)
        {
            Data.self.objectPool.SetSpawn(TripEffectObj, shadowTF.position, Quaternion.identity, null);
            showTripEffect = false;
        }
    }
    private void setNormalBeAtt()
    {
        if (!showNormalBeAtt)
        {
            Data.self.objectPool.SetSpawn(NormalBeAttObj, bodyCenterV3, Quaternion.identity, null);
            showNormalBeAtt = true;
        }
    }
    /// <summary>
    /// 冲刺
    /// </summary>
    public void setSprintState(int i)
    {
        // Works only from Move. With i 0 for left and 1 for right, pressing against the facing
        // only turns, and pressing along it sprints; for example facing right with i 0 turns left.
        if(curStateType==StateEnum.Sprint||curStateType!=StateEnum.Move)
        { return; }
        if (isLookRight)
        {
            if (i == 0)
            { SetSelfRotation(false); }
            if (i == 1)
            { setSprintState(); }
        }
        else
        {
            if (i == 1)
            { SetSelfRotation(true); }
            if (i == 0)
            { setSprintState(); }
        }
    }


    private void setSprintState()
    {
        // Frozen blocks sprinting before the state change and the effect.
        if (curDebuffType == DeBuff.Forzen) { return; }
        SetState(StateEnum.Sprint);
        SprintEffectTF.gameObject.SetActive(true);
    }


    #region//关于Debuff

    /// <summary>
    /// 设置debuff
    /// </summary>
    /// <param name="debuff"></param>
    private void setDebuff(DeBuff debuff)
    {
        // Looks up the player's debuff settings. Every application refreshes the duration; only a
        // new type replaces the effect object, runs the type-specific setup, and restarts the tick
        // timer.
        thisDebuffEffects = Data.self.getDebuffEffects(BiontType.Player);
        for (int i = 0; i < thisDebuffEffects.Length; i++)
        {
            if (thisDebuffEffects[i].Debuff == debuff)
            {
                DebuffTm = thisDebuffEffects[i].debuffTm;
                if (debuff != curDebuffType)
                {
                    if (DebuffTFObj != null) { Pool.SetRecycleOrDestroy(DebuffTFObj); }
                    debuffObj = thisDebuffEffects[i].effect;
                    switch (debuff)
                    {
                        case DeBuff.Firing:
                            ReducingIntervalTm = thisDebuffEffects[i].intervalTm;
                            // Per-tick fire damage is rolled once; Unity's int Random.Range
                            // excludes the max.
                            FireReducingValue = UnityEngine.Random.Range(thisDebuffEffects[i].reducingNumMin, thisDebuffEffects[i].reducingNumMax);
                            // Firing or Arp replacing Frozen first restores control and materials.
                            if (curDebuffType == DeBuff.Forzen)
                            {
                                RelieveFrozen();
                            }
                            break;
                        case DeBuff.Forzen:
                            for (int j = 0; j < forzenEffectTFs.Length; j++)
                            {
                                forzenEffectTFs[j].gameObject.SetActive(true);
                            }
                            for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
                            {
                                weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = weapons[curWeaponI].ForzenMaterial;
                                weapons[curWeaponI].TFs[j].GetComponent<ChangeMaterialOffest>().enabled = false;
                            }
                            // SetState(Move) runs before curDebuffType becomes Frozen, since
                            // SetState rejects Move while frozen.
                            SetState(StateEnum.Move);
                            IsDisControl = true;
                            break;
                        case DeBuff.Arp:
                            ArpReducingValue = thisDebuffEffects[i].reducingNum;
                            if (curDebuffType == DeBuff.Forzen)
                            {
                                RelieveFrozen();
                            }
                            break;
                    }
                    // The debuff effect spawns beside the body, offset by bodyRadius along x.
                    DebuffTFObj = Data.self.objectPool.SetSpawn(debuffObj, new Vector3(bodyCenterV3.x+ bodyRadius,
                         bodyCenterV3.y, bodyCenterV3.z),
                         Quaternion.identity, SpawnParentTF);
                    curDebuffType = debuff;
                    ReducingTm = Tool.time;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 检测角色当前的debuff状态
    /// </summary>
    private void setCheckCurDebuff()
    {
        switch (curDebuffType)
        {
            case DeBuff.Firing:
                // Firing ticks only while time remains; at expiry its effect is recycled and the
                // type cleared.
                if (DebuffTm > 0)
                {
                    setFireDebuff();
                    DebuffTm -= Tool.deltaTime;
                }
                else
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                break;
            case DeBuff.Forzen:
                // Frozen ends by recycling its effect and restoring control and weapon materials.
                if (DebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    RelieveFrozen();
                    curDebuffType = DeBuff.Null;
                }
                else
                {
                    DebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Arp:
                if (DebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                else
                {
                    DebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Null:
                break;
        }
    }

    private void RelieveFrozen()
    {
        // Restores control even if something else had locked it.
        IsDisControl = false;
        for (int j = 0; j < forzenEffectTFs.Length; j++)
        {
            forzenEffectTFs[j].gameObject.SetActive(false);
        }
        for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
        {
            weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = curMaterial;
            // The offset animation comes back from weapon stage 1 on, as SetWeaponEffects enables it.
            if (curWeaponStageI >= 1)
            {
                weapons[curWeaponI].TFs[j].GetComponent<ChangeMaterialOffest>().enabled = true;
            }
        }
    }

    /// <summary>
    /// 设置火焰debuff具体操作
    /// </summary>
    private void setFireDebuff()
    {
        // Burning deals damage every ReducingIntervalTm; a tick that leaves 0 HP or less kills at
        // once, as a hit does, even when it is the burn's last.
        if (curHp <= 0)
        {
            if (!isDead) { setDead(); }
        }
        else
        {
            if (Tool.time >= ReducingTm + ReducingIntervalTm)
            {
                curHp -= FireReducingValue;
               
                    UiMgr.Self.gamePanel.taskShow.CheckHp();
                
                ReducingTm = Tool.time;
                if (curHp <= 0) { setDead(); }
            }
        }
    }
    #endregion
    #endregion
    /// <summary>
    /// 播放角色进行移动时的音频
    /// </summary>
    private void playMoveAudio()
    {
        // A new move sound starts only after the previous one's length has run out.
        if (isPlaying) { return; }
        Data.self.SetPlayEffectAC(moveAudio);
        isPlaying = true;
        moveAudioLength = moveAudio.length;
    }
    /// <summary>
    /// 检测播放的角色移动时的音频
    /// </summary>
    private void checkMoveAudio()
    {
        if (isPlaying)
        {
            if (moveAudioLength <= 0)
            {
                isPlaying = false;
                moveAudioLength = 0;
            }
            else
            {
                moveAudioLength -= Tool.deltaTime;
            }
        }
    }

    #region//根据状态判断当前是否可拾取主角可携带物品
    public bool IsCanPickUpWeapon()
    {
        // Weapons cannot be picked up during a skill or while hurt.
        if (curStateType == StateEnum.Skill || curStateType == StateEnum.Hurt)
        { return false; }
        return true;
    }


    #endregion

    /// <summary>
    /// 合体/解体
    /// </summary>
    public void SetChangeBody()
    {
        // ZhanShen cannot change body.
        if (isZhanShen)
        {
            return;
        }
        // The jully body starts the ChangeBody cinematic with its own camera, input off and music
        // stopped; the robot lifts by jieTiAboveGround with gravity off and starts JieTi.
        if (!isCurRobot)
        {
            CameraMgr.self.gameObject.SetActive(false);
            UiMgr.Self.eventSystem.gameObject.SetActive(false);
            UiMgr.Self.UICamera.gameObject.SetActive(false);
            heTiCamera.gameObject.SetActive(true);
            Data.self.SetPlaySpeakAC(heTiAudio);
            Data.self.bgAS.Stop();
            SetState(StateEnum.ChangeBody);
        }
        else
        {
            Tool.SetPositionY(myTF, myTF.position.y + jieTiAboveGround);
            thisRigidbody.useGravity = false;
            SetState(StateEnum.JieTi);
        }
        IsDisControl = true;
    }

    /// <summary>
    /// 是否显示翅膀
    /// </summary>
    /// <returns></returns>
    private bool IsCanShowWing()
    {
        // The wing shows with the new skin, a bought wing, or the character at its maximum level.
        if (isNewSkin)
        { return true; }
        if (Data.self._savePlayers[id].isHaveWing)
        { return true; }
        if (Data.self._savePlayers[id].level >= UiMgr.Self.PlayerProperty[id].RoleMaxlevel)
        { return true; }
        return false;
    }
    public void PlayColliderSpringAC()
    {
        // Only the non-robot body plays a random clip, and nothing plays when the list is empty.
        if (!isCurRobot)
        {
            if (colliderSpringAC.Length > 0)
            {
                int randomI = UnityEngine.Random.Range(0, colliderSpringAC.Length);
                Data.self.SetPlaySpeakAC(colliderSpringAC[randomI]);
            }
            else
            { return; }
        }
    }

    /// <summary>
    /// 提起好获取新皮肤
    /// </summary>
    public void SetNewSkin(int playerI)
    {
        // Takes effect only for this character's id and only if its skin was bought.
        if (playerI != id) { return; }
        if (Data.self._savePlayers[id].isBuySkin)
        {
            isNewSkin = Data.self.isCurNew;
        }
    }
    #region//属性结构体
    /// <summary>
    /// 攻击结构体
    /// </summary>
    [System.Serializable]
    public class AttackClass
    {
        [Range(0f, 1f)]
        public float FireWithAima;  //在动画进行多少比重的的点开火    为何不为进行时间
        public float Distance;  //距离
        [UnityEngine.Serialization.FormerlySerializedAs("Move")]
        public float selfForceForward;  //攻击时自身向前的力
        public float selfForceUp;   //攻击时自身向上的力
        /// <summary>
        /// Seconds between the fire point and the hit check; 0 or less checks at once.
        /// </summary>
        public float attackDelay; //判定延迟
        public float ForceY;    //施加的Y力度
        public float minForceZ; //最小Z力度
        public float maxForceZ;//最大Z力度

        /// <summary>
        /// Scales the attack before the crit factor; it defaults to 1.
        /// </summary>
        public float attackMultiple = 1; //攻击倍率

        public Transform[] KnifeLightTFs;   //刀光TF
        public GameObject[] SelfEffectObjs; //踩地特效
        public AudioClip hitAC; //击打音效

        /// <summary>
        /// Evaluated at the clip's normalized time to set the animator speed each frame.
        /// </summary>
        public AnimationCurve attackAnimSpeed; //动画速度     why不直接调整动画节点播放速度
    }
    /// <summary>
    /// 普通攻击结构体
    /// </summary>
    [System.Serializable]
    public class NormalAttackClass
    {
        /// <summary>
        /// One chain per weapon, indexed by curAnimatorWeaponI − 1.
        /// </summary>
        public AttackClass[] attackClasses;
    }

    /// <summary>
    /// 武器结构类
    /// </summary>
    [System.Serializable]
    public class WeaponClass
    {
        public Transform[] TFs; //武器TF
        public Material NormalMaterial; //基础材质球
        public Material UpgradeMaterial;    //升级后材质球
        public Material ForzenMaterial; //冰冻时材质球
        /// <summary>
        /// Only element 0 is shown, at weapon stage 2.
        /// </summary>
        public WeaponEffect[] WeaponEffects;    //存放不同等级武器的特效
        public int maxLevel;
        public int attackBase;  //基础攻击力
        public int attackAddWithLevel;  //升级增加攻击力
        [Range(0f, 1f)]
        public float critRateBase;  //基础暴击率
        [Range(0f, 1f)]
        public float critRateAddWithLevel;  //升级增加暴击率
        public hurtEffectType hurtType; //受创类型
        /// <summary>
        /// 武器存放特效TF的结构体
        /// </summary>
        [System.Serializable]
        public class WeaponEffect
        {
            public Transform[] weaponEffects;
        }
    }

    /// <summary>
    /// 飞行模式结构体
    /// </summary>
    [System.Serializable]
    public class FlyMode
    {
        /// <summary>
        /// 击退波TF
        /// </summary>
        public Transform impactWaveTF;
        public float continueTm;    //持续间隔时间
        /// <summary>
        /// Number of shots in one burst before the 0.5-second cooldown.
        /// </summary>
        public int continueNum; //点击并收枪后以此数字作为发射子弹次数
        /// <summary>
        /// Per-shot offsets from body center + forward, indexed by shot number within the burst.
        /// </summary>
        public Vector3[] creatPoints;   //生成点
        public Vector3[] AddRotateV3;
        public GameObject bulletObj;    //生成的子弹对象
    }
    #endregion
}
