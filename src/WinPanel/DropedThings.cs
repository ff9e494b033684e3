/*
 * Rolls each of the chapter's win gains against a drop chance and adds successful drops to the
 * saved coin, diamond and pet food totals. It then shows one slot for each type that received
 * anything. Slot and counter indexes are fixed: 0 coin, 1 diamond, 2 pet food.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WinPanel
{
	public class DropedThings : MonoBehaviour
	{
		private int selectLevel;

		/// <summary>
		/// Filled in Awake from the first three children. Each child's second child carries the
		/// count Text.
		/// </summary>
		private Transform[] dropedThings = new Transform[3];

		private Text[] NumText = new Text[3];

		private int[] dropedNum = new int[3];

		private void Awake()
		{
			for (int i = 0; i < 3; i++)
			{
				dropedThings[i] = transform.GetChild(i);
				NumText[i] = dropedThings[i].GetChild(1).GetComponent<Text>();
			}
		}

		private void OnEnable()
		{
			selectLevel = Data.self.curChapterI;
			// Fresh counters each time the panel opens, so totals never carry over between wins.
			dropedNum = new int[3];
			showGetAward();
		}

		private void OnDisable()
		{
			for (int i = 0; i < 3; i++)
			{
				dropedThings[i].gameObject.SetActive(false);
			}
		}

		private void showGetAward()
		{
			int gainCount = ChapterMgr.self.mainChapters[selectLevel].winGains.Length;
			for (int i = 0; i < gainCount; i++)
			{
				int amount = Random.Range(ChapterMgr.self.mainChapters[selectLevel].winGains[i].minNum, ChapterMgr.self.mainChapters[selectLevel].winGains[i].maxNum);
				switch (ChapterMgr.self.mainChapters[selectLevel].winGains[i].thingType)
				{
				case ChapterMgr.Chapter.ThingType.Coin:
					if (JudgeDropThing(i))
					{
						Data.self.saveCoin += amount;
						dropedNum[0] += amount;
					}
					break;
				case ChapterMgr.Chapter.ThingType.Diamond:
					if (JudgeDropThing(i))
					{
						Data.self.saveDiamond += amount;
						dropedNum[1] += amount;
					}
					break;
				case ChapterMgr.Chapter.ThingType.PetFood:
					if (JudgeDropThing(i))
					{
						Data.self.savePetFood += amount;
						dropedNum[2] += amount;
					}
					break;
				}
			}
			Data.self.SetDeathLog();
			Data.self.SetSaveData();
			for (int j = 0; j < 3; j++)
			{
				if (dropedNum[j] > 0)
				{
					dropedThings[j].gameObject.SetActive(true);
					NumText[j].text = dropedNum[j].ToString();
				}
			}
		}

		private bool JudgeDropThing(int i)
		{
			// Random.Range(1, 100) gives 1 to 99. With achiveMultiple 0.5 the threshold is 50, so
			// 50 of 99 rolls succeed, and any multiple of 0.99 or more always drops.
			int roll = Random.Range(1, 100);
			// A first clear forces the drop for entries flagged isFirstAchive, whatever the roll.
			if (UiMgr.Self.GameWinPanelTF.IsFirstAchieve && ChapterMgr.self.mainChapters[selectLevel].winGains[i].isFirstAchive)
			{
				return true;
			}
			if (roll <= ChapterMgr.self.mainChapters[selectLevel].winGains[i].achiveMultiple * 100f)
			{
				return true;
			}
			return false;
		}
	}
}
