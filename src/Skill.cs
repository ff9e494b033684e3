/*
 * Player enables the skill. OnEnable schedules its first hit and its end from Tool.time. Update
 * triggers hits on schedule and disables the object at endTm, which is how Player learns the skill
 * ended.
 */
using UnityEngine;

/// <summary>
/// 主角技能：Player 在技能动画开始时打开它；它在 firstHitTime 秒起每 hitInterval 秒伤害 distance
/// 范围内的敌人，skillTime 秒后关闭自己，Player 见它关闭即结束技能状态。
/// </summary>
public class Skill : MonoBehaviour
{
    public AnimationCurve SkillAnimSpeed;   //技能动画速度
    public bool isAutoMove;     //技能中自动前进
    public float moveSpeed;     //技能中的移动速度

    public float skillTime;     //技能持续时间
    public float firstHitTime;  //第一次判定的时间
    public float hitInterval;   //判定间隔，不大于0时只判定一次
    public float distance;      //判定半径
    public float attackMultiple = 1;    //攻击倍率（相对主角当前武器攻击力）
    public float forceY;        //击飞力度
    public float forceZ;        //击退力度
    public hurtEffectType hurtType;

    private float endTm;
    private float nextHitTm;

    void OnEnable()
    {
        endTm = Tool.time + skillTime;
        nextHitTm = Tool.time + firstHitTime;
    }

    void Update()
    {
        if (Tool.time >= nextHitTm)
        {
            AttackDetection();
            // Only one hit fires per frame, even if several intervals have passed. For example,
            // with firstHitTime 0.2, hitInterval 0.3 and skillTime 1, hits land at about 0.2, 0.5
            // and 0.8. A non-positive interval pushes the next hit to float.MaxValue, so only one
            // hit happens.
            nextHitTm = hitInterval > 0 ? nextHitTm + hitInterval : float.MaxValue;
        }
        // The hit check runs before the end check, so a hit due on the final frame still lands.
        if (Tool.time >= endTm)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 攻击模式下按主角武器攻击力计算伤害，其他模式每次伤害为1（同普通攻击）。
    /// </summary>
    private void AttackDetection()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, distance, Data.self.enemyLayerMask);
        for (int i = 0; i < cols.Length; i++)
        {
            Biont enemy = cols[i].GetComponent<Biont>();
            // The z knockback takes the sign of the enemy's offset from the skill centre, so
            // targets on either side are pushed outward.
            Vector3 force = new Vector3(0, forceY, Mathf.Sign(enemy.myTF.position.z - transform.position.z) * forceZ);
            if (Data.self.curGameMode == GameMode.Attack)
            {
                // Weapon attack times multiple is truncated to int before Tool.GetAddRandom. Other
                // modes always deal 1.
                enemy.SetReceiveAttack(Tool.GetAddRandom((int)(Player.self.curWeaponAttack * attackMultiple)), force, false, hurtType, DeBuff.Null);
            }
            else
            {
                enemy.SetReceiveAttack(1, force);
            }
        }
    }
}
