// Stand-in for the operator SDK's Java class that Payment and AldeniaManager call: user id, channel, pay type, carrier, network, activity UI and exit.
using System.IO;
using UnityEngine;

namespace com.quatanex.operatorsdk.api
{
    public static class OperatorSDKAPI
    {
        // Only a test's own code clears this, to play a phone without internet.
        public static bool hasInternet = true;

        public static void init(object activity) { Debug.Log("OperatorSDKAPI.init " + activity); }

        // Made on the first call and kept in the save folder.
        public static string getUserId()
        {
            string file = Path.Combine(Application.persistentDataPath, "OperatorUserId.txt");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, new System.Random().Next(10000000, 100000000).ToString());
            }
            return File.ReadAllText(file);
        }

        public static string getChannel() { return "quatanex"; }
        public static string getPayType() { return "SMS"; }
        public static bool isCT() { return false; }
        public static bool isHaveInternet() { return hasInternet; }
        public static void setMobileNet() { Debug.Log("OperatorSDKAPI.setMobileNet"); }

        public static void setActivityUI(int type, int dayPayRmb, int allPayRmb, int chapter, string items)
        {
            Debug.Log("OperatorSDKAPI.setActivityUI " + type + " " + dayPayRmb + " " + allPayRmb + " " + chapter + " " + items);
        }

        public static void getActivityUI() { Debug.Log("OperatorSDKAPI.getActivityUI"); }

        public static void exit()
        {
            Debug.Log("OperatorSDKAPI.exit");
            Application.Quit();
        }
    }
}
