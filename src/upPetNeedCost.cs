using System;

/// <summary>
/// 一只宠物的升级花费表（UiMgr.upPetCost）：金币 = coinBase + 等级 * coinAddWithLevel，
/// 宠物粮与钻石 = 基数 * costCliff^(等级 - 1)，等级上限 maxLevel
/// </summary>
[Serializable]
public class upPetNeedCost
{
    public int maxLevel;
    public int coinBase;
    public int coinAddWithLevel;
    public int petFoodBase;
    public int diamondBase;
    public float costCliff;
}
