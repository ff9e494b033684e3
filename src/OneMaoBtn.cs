/*
 * Mall button for the MaoPanel bundle. A click opens it while unbought; once bought, each frame
 * shows the Buied marker while the mall is open and hides the button otherwise.
 */
using UnityEngine;

public class OneMaoBtn : MonoBehaviour
{
    public GameObject Buied;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick
			, OpenMaoPanel);
    }

    void Update()
    {
        if (Data.self.saveYiMao)
        {
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                if (Buied && !Buied.activeSelf)
                    Buied.SetActive(true);
            }
            else
                gameObject.SetActive(false);
        }
        else
        {
            if (Buied && Buied.activeSelf)
                Buied.SetActive(false);
        }
    }

    private void OpenMaoPanel(GameObject _listener, object _args, params object[] _params)
    {
        if (!Data.self.saveYiMao)
            UiMgr.Self.maoPanel.openPanel(false);
    }
}
