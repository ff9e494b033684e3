/*
 * Inspector-filled group of the death screen's button objects and pet bag widget, read by DeadTop.
 */
using System;
using UnityEngine;

/// <summary>
/// 死亡界面上的按钮：复活（购买至尊VIP复活）、我要变强（打开选人界面）、放弃（回到选人界面），
/// 以及人物大礼包/宠物礼包按钮。
/// </summary>
[Serializable]
public class DeadPanel
{
    public GameObject revive;
    public GameObject strong;
    public GameObject giveUp;
    public SG_PET_Bags sg_petbagTF;
}
