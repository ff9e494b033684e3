// Stand-in for the billing SDK's Java class that Payment calls: it answers every purchase "unpaid" unless a test sets answerPaid.
using com.unity3d.player;
using UnityEngine;

namespace com.quatanex.billingsdk.api
{
    public static class BillingSDKAPI
    {
        // Only a test's own code sets this; the game, its scenes and its start never do.
        public static bool answerPaid;

        public static void pay(int sdkId)
        {
            string answer = answerPaid ? "paid" : "unpaid";
            Debug.Log("BillingSDKAPI.pay " + sdkId + " " + answer);
            UnityPlayer.UnitySendMessage("Payment", "OnPayResult", answer);
        }
    }
}
