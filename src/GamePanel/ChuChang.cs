/*
 * Intro panel shown when a level starts. It shows the selected character's model and name image.
 * After yanchishijian seconds it calls Player.self.SetGameStartShowRobot. isSetShowRobot records
 * whether that delayed call has run, so OnDisable makes the call only if it hasn't.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePanel
{
    public class ChuChang : MonoBehaviour
    {
        public Transform[] guoBaos;

        public RawImage guoBaoName;
        public Texture[] names;

        public float yanchishijian;
        bool isSetShowRobot;

        void OnEnable()
        {
            isSetShowRobot = false;
            HideAllGuoBao();
            // Only indices 0 to 2 get a model, but names is indexed with no such bound and must
            // cover curPlayerI.
            if (Data.self.curPlayerI < 3)
            {
                guoBaos[Data.self.curPlayerI].gameObject.SetActive(true);
            }
            guoBaoName.texture = names[Data.self.curPlayerI];
            Tool.SetCoroutine(this, () =>
            {
                isSetShowRobot = true;
                if (Player.self != null)
                {
                    Player.self.SetGameStartShowRobot();
                }
            }, yanchishijian);
        }


        void OnDisable()
        {
            if (Player.self != null)
            {
                // Disabling before the delay ends still sends the start-robot call.
                if (!isSetShowRobot)
                {
                    Player.self.SetGameStartShowRobot();
                }
            }
            HideAllGuoBao();
        }

        void HideAllGuoBao()
        {
            for (int i = 0; i < guoBaos.Length; i++)
            {
                guoBaos[i].gameObject.SetActive(false);
            }
        }
    }
}
