// Stand-in for the billing SDK's Java class that Payment calls: it answers every purchase "unpaid" unless a test sets answerPaid.
using com.unity3d.player;
using UnityEngine;

namespace com.quatanex.billingsdk.api
{
    public static class BillingSDKAPI
    {
        // Only a test's own code sets this; the game, its scenes and its start never do.
        public static bool answerPaid;

        // The SDK's payment dialog stays open for a second before it answers.
        public static void pay(int sdkId)
        {
            string answer = answerPaid ? "paid" : "unpaid";
            Debug.Log("BillingSDKAPI.pay " + sdkId + " " + answer);
            Engine.Post(1, () => UnityPlayer.UnitySendMessage("Payment", "OnPayResult", answer));
        }
    }
}
