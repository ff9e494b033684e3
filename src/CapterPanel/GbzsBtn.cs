/*
 * Shows either a buy button or an owned mark for hero MechaID.Mars, judged by its saved level
 * being above zero. The button logs a page move before opening UiMgr's gbPanel.
 */
using UnityEngine;

namespace CapterPanel
{
    /// <summary>
    /// 选关界面上的果宝战神（3 号人物）按钮：未拥有时显示按钮，点击打开果宝战神礼包；拥有后显示已拥有标记。
    /// </summary>
    public class GbzsBtn : MonoBehaviour
    {
        public GameObject gbBtn;
        public GameObject haveTF;

        void Awake()
        {
            EventTriggerListener.Get(gbBtn).SetEventHandle(EnumTouchEventType.OnClick, OpenGBPanel);
        }

        /// <summary>按 3 号人物是否拥有显示按钮或已拥有标记</summary>
        public void showGB()
        {
            // Level 0 means not owned, matching the save defaults for every hero but 0.
            bool isHave = Data.self._savePlayers[(int)MechaID.Mars].level > 0;
            gbBtn.SetActive(!isHave);
            haveTF.SetActive(isHave);
        }

        void OpenGBPanel(GameObject _listener, object _args, params object[] _params)
        {
            PageLog log = new PageLog();
            log.type = 2;
            log.OriPage = "选关界面";
            log.GoalPage = "果宝战神合成界面";
            log.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(log);

            UiMgr.Self.gbPanel.gameObject.SetActive(true);
        }
    }
}
