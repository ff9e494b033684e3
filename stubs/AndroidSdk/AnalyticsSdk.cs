// Stand-in for the analytics SDK's Java class that Logment calls: one log line a record.
using UnityEngine;

namespace com.quatanex.analyticssdk.api
{
    public static class AnalyticsSDKAPI
    {
        public static void pageGoto(int type, string oriPage, string goalPage, string remark)
        {
            Debug.Log("AnalyticsSDKAPI.pageGoto type=" + type + " from=" + oriPage + " to=" + goalPage + " remark=" + remark);
        }

        public static void charge(int sdkId, int type)
        {
            Debug.Log("AnalyticsSDKAPI.charge sdkId=" + sdkId + " type=" + type);
        }

        public static void consume(int itemID, int capterLevel, int capterMaxLevel, int consumeCardNum, int consumeDiamond, string consumeItem, int uiPos)
        {
            Debug.Log("AnalyticsSDKAPI.consume itemID=" + itemID + " capterLevel=" + capterLevel + " capterMaxLevel=" + capterMaxLevel
                + " cardNum=" + consumeCardNum + " diamond=" + consumeDiamond + " item=" + consumeItem + " uiPos=" + uiPos);
        }
    }
}
