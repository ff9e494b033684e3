using UnityEngine;

/// <summary>
/// Bridge to the analytics SDK: each call sends one record (a page change, a charge or a spend).
/// Kept across scenes.
/// </summary>
public class Logment : MonoBehaviour
{
    public static Logment self;

    private AndroidJavaClass analyticsSdk;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        analyticsSdk = new AndroidJavaClass("com.quatanex.analyticssdk.api.AnalyticsSDKAPI");
    }

    public void setPageGoto(PageLog log)
    {
        analyticsSdk.CallStatic("pageGoto", (int)log.type, log.OriPage, log.GoalPage, log.remark);
    }

    public void setCharge(ChargeLog log)
    {
        analyticsSdk.CallStatic("charge", log.sdkId, log.type);
    }

    public void setConsumeLog(ConsumeLog log)
    {
        analyticsSdk.CallStatic("consume", log.itemID, log.capterLevel, log.capterMaxLevel, log.ConsumeCardNum,
            log.consumeDiamond, log.consumeItem, log.uiPos);
    }
}

/// <summary>
/// A page change: from OriPage to GoalPage, remark = the player's id.
/// </summary>
public class PageLog
{
    public uint type;
    public string OriPage;
    public string GoalPage;
    public string remark;
}

/// <summary>
/// A paid purchase: the product's sdkId and its kind (0 pack or bag, 1 weapon or pet, 50 one-key hero).
/// </summary>
public class ChargeLog
{
    public int sdkId;
    public int type;

    public ChargeLog(int sdkId, int type)
    {
        this.sdkId = sdkId;
        this.type = type;
    }
}

/// <summary>
/// A spend of coins or diamonds. consumeItem holds the details joined by "_".
/// </summary>
public class ConsumeLog
{
    public int itemID;
    public int capterLevel;
    public int capterMaxLevel;
    public int ConsumeCardNum;
    public int consumeDiamond;
    public string consumeItem;
    public int uiPos;

    public ConsumeLog()
    {
    }

    /// <summary>
    /// consumeWay: 1 diamonds, 2 coins; consumeNum: the amount spent; operateType: what was done
    /// (1 buy, 3 upgrade, 4 level up, ...); operateId and operateNum: the item it was done to and its new level or count.
    /// </summary>
    public ConsumeLog(int itemID, int consumeWay, int consumeNum, int operateType, int operateId, int operateNum)
    {
        this.itemID = itemID;
        if (consumeWay == 1)
            consumeDiamond = consumeNum;
        consumeItem = itemID + "_" + consumeWay + "_" + consumeNum + "_" + operateType + "_" + operateId + "_" + operateNum;
    }
}
