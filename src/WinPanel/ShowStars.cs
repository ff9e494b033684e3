/*
 * Shows the earned star count on the win panel and keeps the best star count per chapter in save
 * data.
 */
using UnityEngine;

namespace WinPanel
{
	public class ShowStars : MonoBehaviour
	{
		private int starsNum;

		public Transform[] StarTFs;

		private void OnEnable()
		{
			SetStarsShow();
		}

		private void GetStarsNum()
		{
			starsNum = 0;
			int curChapterI = Data.self.curChapterI;
			starsNum = UiMgr.Self.gamePanel.taskShow.starNum;
			if (Data.self.saveMissions[curChapterI] < starsNum)
			{
				Data.self.saveMissions[curChapterI] = starsNum;
			}
			Data.self.SetSaveData();
		}

		private void SetStarsShow()
		{
			GetStarsNum();
			// Only 1 and 2 hide stars; 3 or any other value leaves all three shown. OnDisable
			// re-enables them for the next win.
			switch (starsNum)
			{
			case 1:
				StarTFs[1].gameObject.SetActive(false);
				StarTFs[2].gameObject.SetActive(false);
				break;
			case 2:
				StarTFs[2].gameObject.SetActive(false);
				break;
			}
		}

		private void OnDisable()
		{
			StarTFs[0].gameObject.SetActive(true);
			StarTFs[1].gameObject.SetActive(true);
			StarTFs[2].gameObject.SetActive(true);
		}
	}
}
