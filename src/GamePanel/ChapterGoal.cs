/*
 * Shows the current chapter's objective in the game panel and refreshes it every frame. OnEnable
 * caches the chapter for Data.self.curChapterI, hides every part and shows the container.
 * CheckGoal then switches on the chapter type, turns on the matching parts and writes the progress
 * counter or countdown. FinishCheck hides the whole container.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePanel
{
    public class ChapterGoal : MonoBehaviour
    {

        public Transform allTF;
        public Transform killBoss;
        public Transform reachEnd;
        public Transform killEnemy;
        public Transform wave;
        public Transform limitTimeTF;
        public Text goal;

        public Text m;
        public Text colon;
        public Text s;


        ChapterMgr.Chapter curChapter;

        void OnEnable()
        {
            // Read once per enable, so a chapter change only shows after the panel is enabled
            // again.
            curChapter = ChapterMgr.self.mainChapters[Data.self.curChapterI];
            HideAll();
            allTF.gameObject.SetActive(true);
        }

        void HideAll()
        {
            killBoss.gameObject.SetActive(false);
            reachEnd.gameObject.SetActive(false);
            killEnemy.gameObject.SetActive(false);
            wave.gameObject.SetActive(false);
            limitTimeTF.gameObject.SetActive(false);
            goal.gameObject.SetActive(false);
            m.gameObject.SetActive(false);
            colon.gameObject.SetActive(false);
            s.gameObject.SetActive(false);
        }

        void Update()
        {
            CheckGoal();
        }

        void CheckGoal()
        {
            // Parts are only switched on here, never off; they are cleared only by HideAll in
            // OnEnable.
            switch (curChapter.chapterType)
            {
                case ChapterMgr.ChapterType.Normal:
                    // A normal chapter asks for the boss kill when it has a boss and for reaching
                    // the end otherwise.
                    if (curChapter.isBoss)
                    {
                        killBoss.gameObject.SetActive(true);
                    }
                    else
                    {
                        reachEnd.gameObject.SetActive(true);
                    }
                    break;
                case ChapterMgr.ChapterType.KillAssignNumEnemy:
                    killEnemy.gameObject.SetActive(true);
                    goal.gameObject.SetActive(true);
                    // For example, 7 kills toward 20 reads "(7/20)".
                    goal.text = "(" + Data.self.curKillEnemyNum + "/" + curChapter.assignNum + ")";
                    break;

                case ChapterMgr.ChapterType.KillAssignWave:
                    wave.gameObject.SetActive(true);
                    goal.gameObject.SetActive(true);
                    goal.text = "(" + Data.self.curWaveI + "/" + curChapter.assignWave + ")";
                    break;

                case ChapterMgr.ChapterType.LimitTime:
                    limitTimeTF.gameObject.SetActive(true);
                    m.gameObject.SetActive(true);
                    colon.gameObject.SetActive(true);
                    s.gameObject.SetActive(true);
                    // The casts below truncate, so 59.9 s reads as 59 s.
                    float remainTime = UiMgr.Self.curRemainGameTime;
                    // Minutes are zero-padded to two digits, e.g. 125 s gives "02" and 600 s "10".
                    string minutesStr = (int)remainTime / 60 >= 10 ? ((int)remainTime / 60).ToString() : "0" + ((int)remainTime / 60).ToString();
                    // Seconds are padded the same way, so 125 s shows "(02" and "05)" around the
                    // colon text.
                    string secondsStr = (int)remainTime % 60 >= 10 ? ((int)remainTime % 60).ToString() : "0" + ((int)remainTime % 60).ToString();
                    // Without this, -5 s would give 0 minutes and -5 % 60 = -5 seconds, which is
                    // padded to "0-5".
                    if (remainTime <= 0)
                    {
                        minutesStr = "00";
                        secondsStr = "00";
                    }
                    m.text = "(" + minutesStr;
                    s.text = secondsStr + ")";

                    break;
            }
        }

        public void FinishCheck()
        {
            allTF.gameObject.SetActive(false);
        }
    }
}
