/*
 * One-button notice: SetTip writes the text and shows the panel, and the sure button or the back
 * action on UiMgr.Self.PanelAction hides it. The action is pushed on enable and the last entry is
 * popped on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    public Text tipText;
    public GameObject sure;
    void Awake()
    {
        EventTriggerListener.Get(sure).SetEventHandle(EnumTouchEventType.OnClick, closeTip);
    }
    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() => { closeTip(gameObject, null); });
    }
    void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    public void SetTip(string tipStr)
    {
        tipText.text = tipStr;
        gameObject.SetActive(true);
    }
    void closeTip(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
    }
}
