/*
 * Failure screen that GamePanel opens when a time-limited chapter runs out. While shown it records
 * the dead UI position and makes the back key act like its back button, and it pops both entries
 * on disable. Going back flags the game over, hides pooled objects, loads the Clear scene and then
 * swaps to role selection.
 */
using System.Collections;
using UnityEngine;

namespace GamePanel
{
    /// <summary>
    /// 挑战失败界面（限时章节超时）：返回按钮经 "Clear" 场景回到选人界面。
    /// </summary>
    public class GameFail : MonoBehaviour
    {
        public GameObject backBtn;

        void Awake()
        {
            EventTriggerListener.Get(backBtn).SetEventHandle(EnumTouchEventType.OnClick, GoBack);
        }

        void OnEnable()
        {
            // Unlike the death screen, this panel does not pause time.
            UiMgr.Self.UiPos.Add(LogUiPos.dead);
            UiMgr.Self.PanelAction.Add(() => { GoBack(gameObject, null); });
        }

        void OnDisable()
        {
            if (UiMgr.Self.UiPos.Count >= 1)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
            if (UiMgr.Self.PanelAction.Count >= 1)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
        }

        void GoBack(GameObject _listener, object _args, params object[] _params)
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            // Running on this object, so the coroutine starts while the panel is still active.
            StartCoroutine(StartGoBack());
        }

        private IEnumerator StartGoBack()
        {
            Data.self.isGameOver = true;
            UiMgr.Self.loadPanel.gameObject.SetActive(true);
            Data.self.objectPool.SetHideAll();
            Data.self.uiPool.SetHideAll();
            // Role selection opens and the game panel hides only after the Clear load completes;
            // this panel hides itself last, which pops its stack entries.
            yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
            Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
            UiMgr.Self.gamePanel.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
