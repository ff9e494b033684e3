// Stand-ins for the channel SDKs' Java classes (Baidu, AnZhi, 360) that BaiduInit, AnZhi and SanLiuLing call: each call is logged.
using UnityEngine;

namespace com.quatanex.baidusdk.api
{
    public static class BaiDuSDKAPI
    {
        public static void init(object activity, bool flag) { Debug.Log("BaiDuSDKAPI.init " + activity + " " + flag); }
        public static void gamePause() { Debug.Log("BaiDuSDKAPI.gamePause"); }
    }
}

namespace com.quatanex.anzhisdk
{
    public static class AnZhiSDK
    {
        public static void init(object activity) { Debug.Log("AnZhiSDK.init " + activity); }
        public static void login() { Debug.Log("AnZhiSDK.login"); }
    }
}

namespace com.dorteza.sdk360.api
{
    public static class SDK360API
    {
        public static void init(object activity) { Debug.Log("SDK360API.init " + activity); }
        public static void isLandScapeLogin(bool landscape) { Debug.Log("SDK360API.isLandScapeLogin " + landscape); }
    }
}
