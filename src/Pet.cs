/*
 * A single instance, set in Awake, with its model hidden at first. Each frame it eases toward an
 * offset behind the player that is mirrored along z by the player's facing, and copies the
 * player's rotation.
 */
using System;
using UnityEngine;

/// <summary>
/// 出战的宠物：跟在主角身后；buffs 和 passiveSkill 是它给主角的加成（Player.SetInitAttribute 读取），
/// 复活类被动在进入章节时加到 VIP 复活次数上（ChapterMgr）。
/// </summary>
public class Pet : MonoBehaviour
{
    public static Pet self;

    /// <summary>
    /// 被动技能：数值为 baseNum + addNumWithLevel × 宠物等级。
    /// </summary>
    [Serializable]
    public class PassiveSkill
    {
        public enum Type
        {
            CoinAttach,         //每次拾取金币额外增加
            CritDamageMultiple, //暴击伤害倍率
            HurtMultiple,       //受伤倍率
            RecoverHp,          //每秒回血
            Revive              //复活次数
        }
        public Type type;
        public float baseNum;
        public float addNumWithLevel;
    }

    public Buff[] buffs;
    public PassiveSkill passiveSkill;

    public Transform bodyTF;        //宠物模型
    public Vector3 followOffset;    //主角朝右时相对主角的位置，朝左时z取反
    public float followSpeed = 5f;

    private Transform thisTF;

    void Awake()
    {
        self = this;
        thisTF = transform;
        SetShowBody(false);
    }

    public void SetShowBody(bool isShow)
    {
        bodyTF.gameObject.SetActive(isShow);
    }

    void Update()
    {
        if (Player.self == null)
        {
            return;
        }
        Vector3 target = Player.self.myTF.position + new Vector3(followOffset.x, followOffset.y, Player.self.isLookRight ? followOffset.z : -followOffset.z);
        // Lerp covers a fraction of the gap each frame. With followSpeed 5 and a 0.02 s step, 10%
        // of the distance is closed per frame.
        thisTF.position = Vector3.Lerp(thisTF.position, target, followSpeed * Tool.deltaTime);
        thisTF.rotation = Player.self.myTF.rotation;
    }
}
