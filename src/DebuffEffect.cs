/*
 * Inspector-filled settings for one debuff type: duration and body effect for all, tick interval
 * and damage range for burning, and an extra damage-taken ratio for armor break.
 */
using System;
using UnityEngine;

/// <summary>
/// 一种 debuff 的效果表：持续时间、身上特效，灼烧的掉血间隔与每次掉血范围，破甲的增伤比例
/// </summary>
[Serializable]
public class DebuffEffect
{
    public DeBuff Debuff;
    public float debuffTm;          //持续时间
    public GameObject effect;       //身上特效
    public float intervalTm;        //灼烧掉血间隔
    public int reducingNumMin;      //灼烧每次掉血最小值
    public int reducingNumMax;      //灼烧每次掉血最大值（不含）
    public float reducingNum;       //破甲：受到伤害增加的比例
}
