/*
 * Each frame, Update drives chase and attack against Player.self. This stops while the enemy is
 * dead, while the player is missing or dead, after the game ends, and during hit stun.
 * SetReceiveAttack applies damage, knockback and stun, spawns effects and damage numbers, and may
 * call SetDead. SetDead counts the kill, reports a boss kill, and later recycles the object
 * through Pool. curHp, the attack cooldown, the stun timer and attack-mode registration are all
 * reset in OnEnable, so pooled reuse starts fresh.
 */
using System;
using UnityEngine;

/// <summary>
/// 普通敌人：主角在 findDistance 内时走向主角（关卡沿 z 轴），进入攻击距离后每 attackCd 秒攻击一次，
/// 附带自身的 debuff。受击掉血、被击退并增加主角连击；血量为 0 时死亡，计入击杀数，
/// deadTime 秒后回到对象池。攻击模式下登记在 Data.curAttackModeEnemyBionts 中（自动战斗与无尽模式用）。
/// bossIndex 不小于 0 的是本章的第 bossIndex 个 Boss。
/// </summary>
public class NormalEnemy : Biont
{
    [NonSerialized]
    public Rigidbody thisRigidbody;

    public int maxHp;
    public float moveSpeed;
    public float findDistance;      //主角在此z距离内才开始行动
    public float attackDistance;    //攻击距离
    public float attackCd;          //攻击间隔
    public int attack;              //攻击力
    public Vector3 attackForce;     //攻击时给主角的力（y向上，z朝攻击方向）
    public DeBuff deBuff;           //攻击附带的debuff
    public float hurtTime;          //受击硬直时间，结束后停下击退
    public float deadTime;          //死亡后多久回收
    public int bossIndex = -1;
    public HurtEffect[] hurtEffects;    //按受创类型的受击特效
    public GameObject hurtNumObj;   //伤害数字（UINumber）
    public GameObject critNumObj;   //暴击伤害数字（UINumber）

    [NonSerialized]
    public int curHp;
    private float curAttackCd;
    private float curHurtTm;

    void Awake()
    {
        myTF = transform;
        thisRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        curHp = maxHp;
        isDead = false;
        curDebuffType = DeBuff.Null;
        curAttackCd = 0;
        curHurtTm = 0;
        if (Data.self.curGameMode == GameMode.Attack)
        {
            Data.self.curAttackModeEnemyBionts.Add(this);
            Data.self.curAttackModeEnemyNum++;
        }
    }

    void OnDisable()
    {
        RemoveFromAttackMode();
    }

    private void RemoveFromAttackMode()
    {
        // List.Remove returns true only if the enemy was present. After SetDead removes it, the
        // later OnDisable removes nothing and the count is decremented only once.
        if (Data.self.curAttackModeEnemyBionts.Remove(this))
        {
            Data.self.curAttackModeEnemyNum--;
        }
    }

    void Update()
    {
        if (isDead || Player.self == null || Player.self.isDead || Data.self.isGameWin || Data.self.isGameOver)
        {
            return;
        }
        // The cooldown keeps ticking during hit stun, so an enemy can attack right after the stun
        // ends.
        if (curAttackCd > 0)
        {
            curAttackCd -= Tool.deltaTime;
        }
        // While stunned, the enemy neither moves nor attacks. On the frame the timer crosses zero,
        // the velocity is zeroed to end the knockback slide.
        if (curHurtTm > 0)
        {
            curHurtTm -= Tool.deltaTime;
            if (curHurtTm <= 0)
            {
                thisRigidbody.velocity = Vector3.zero;
            }
            return;
        }
        Vector3 distanceV3 = Player.self.myTF.position - myTF.position;
        if (Mathf.Abs(distanceV3.z) > findDistance)
        {
            return;
        }
        // Faces +z when the player is ahead or level, and is rotated 180° otherwise, so
        // Translate(forward) always steps toward the player.
        myTF.eulerAngles = distanceV3.z >= 0 ? Vector3.zero : new Vector3(0, 180, 0);
        if (Mathf.Abs(distanceV3.z) > attackDistance)
        {
            myTF.Translate(Vector3.forward * moveSpeed * Tool.deltaTime);
        }
        else if (curAttackCd <= 0 && Mathf.Abs(distanceV3.y) <= attackDistance)
        {
            curAttackCd = attackCd;
            // The z force takes the sign of the gap, so it pushes the player away from the enemy.
            // A gap of exactly 0 gives Mathf.Sign 1, which pushes toward +z.
            Player.self.SetReceiveAttack(attack, new Vector3(0, attackForce.y, Mathf.Sign(distanceV3.z) * attackForce.z), false, hurtEffectType.Normal, deBuff);
        }
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType = hurtEffectType.Normal, DeBuff deBuff = DeBuff.Null)
    {
        // Dead enemies and non-positive damage are ignored, so neither a combo nor effects are
        // produced.
        if (isDead || attack <= 0)
        {
            return;
        }
        curHp -= attack;
        thisRigidbody.AddForce(force, ForceMode.Impulse);
        // Each hit restarts the full stun, so repeated hits keep the enemy stunned.
        curHurtTm = hurtTime;
        Player.self.SetAddCombo();
        for (int i = 0; i < hurtEffects.Length; i++)
        {
            if (hurtEffects[i].hurtType == hurtType)
            {
                for (int j = 0; j < hurtEffects[i].effects.Length; j++)
                {
                    Data.self.objectPool.SetSpawn(hurtEffects[i].effects[j], myTF.position, Quaternion.identity);
                }
            }
        }
        Data.self.uiPool.SetSpawn(isCrit ? critNumObj : hurtNumObj, myTF.position, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
        if (curHp <= 0)
        {
            SetDead();
        }
    }

    private void SetDead()
    {
        isDead = true;
        Data.self.curKillEnemyNum++;
        RemoveFromAttackMode();
        if (bossIndex >= 0)
        {
            UiMgr.Self.gamePanel.SetKillBoss(bossIndex);
        }
        // The body stays visible for deadTime seconds and is then hidden for reuse, or destroyed
        // if no pool spawned it.
        Tool.SetCoroutine(this, () =>
        {
            Pool.SetRecycleOrDestroy(gameObject);
        }, deadTime);
    }
}
