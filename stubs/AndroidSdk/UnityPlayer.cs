// Stand-in for Unity's Android player class (com.unity3d.player.UnityPlayer): the current activity, and messages back to the game's objects.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static readonly object currentActivity = "UnityPlayerActivity";

        // Delivered on the main thread on a later frame, as on the phone.
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.Post(0, () =>
            {
                GameObject target = GameObject.Find(gameObjectName);
                if (target == null) Debug.LogError("UnitySendMessage: no object " + gameObjectName);
                else target.SendMessage(methodName, message);
            });
        }
    }
}
