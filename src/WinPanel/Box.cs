/*
 * Victory box reward. On enable it rolls the chapter's win gains, then shows and banks them at
 * once. After one second it triggers the box animation, effect and sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WinPanel
{
	public class Box : MonoBehaviour
	{
		public Transform BoxTF;

		public Transform BoxAwardEffect;

		public Transform getCoinTF;

		public Transform getDiamondTF;

		public Transform getFeatherTF;

		public Transform getPetFoodTF;

		public AudioClip boxAwardAudioClip;

		public Text getCoinText;

		public Text getDiamondText;

		public Text getFeatherText;

		public Text getPetFoodText;

		private int winGetCoin;

		private int winGetDiamond;

		private int winGetPetFood;

		private Animator boxAni;

		private void Awake()
		{
			boxAni = BoxTF.GetComponent<Animator>();
		}

		private void OnEnable()
		{
			showVectoryAward();
		}

		private void showVectoryAward()
		{
			StartCoroutine(showLastAward());
		}

		private IEnumerator showLastAward()
		{
			// Rewards are saved before any animation plays, so they are kept even if the panel
			// closes during the waits.
			showGetAward();
			yield return new WaitForSeconds(1f);
			boxAni.SetTrigger("1");
			BoxAwardEffect.gameObject.SetActive(true);
			Data.self.SetPlayEffectAC(boxAwardAudioClip);
			yield return new WaitForSeconds(2.5f);
		}

		private void showGetAward()
		{
			// Totals reset on every enable, so a type with no gain entry stays at zero and its row
			// is hidden below.
			winGetCoin = 0;
			winGetDiamond = 0;
			winGetPetFood = 0;
			int curChapterI = Data.self.curChapterI;
			int gainCount = ChapterMgr.self.mainChapters[curChapterI].winGains.Length;
			for (int i = 0; i < gainCount; i++)
			{
				// Unity's integer Random.Range excludes the upper bound, so minNum 10 and maxNum
				// 20 yield 10 to 19. If minNum equals maxNum, the result is minNum.
				int amount = Random.Range(ChapterMgr.self.mainChapters[curChapterI].winGains[i].minNum, ChapterMgr.self.mainChapters[curChapterI].winGains[i].maxNum);
				switch (ChapterMgr.self.mainChapters[curChapterI].winGains[i].thingType)
				{
				case ChapterMgr.Chapter.ThingType.Coin:
					// This assigns rather than adds, so a second entry of the same type replaces
					// the first amount.
					winGetCoin = amount;
					getCoinText.text = winGetCoin.ToString();
					break;
				case ChapterMgr.Chapter.ThingType.Diamond:
					winGetDiamond = amount;
					getDiamondText.text = winGetDiamond.ToString();
					break;
				case ChapterMgr.Chapter.ThingType.PetFood:
					winGetPetFood = amount;
					getPetFoodText.text = winGetPetFood.ToString();
					break;
				}
			}
			getCoinTF.gameObject.SetActive(winGetCoin > 0);
			getDiamondTF.gameObject.SetActive(winGetDiamond > 0);
			getPetFoodTF.gameObject.SetActive(winGetPetFood > 0);
			// Each shown amount is added to the saved totals and persisted in one call.
			Data.self.saveCoin += winGetCoin;
			Data.self.saveDiamond += winGetDiamond;
			Data.self.savePetFood += winGetPetFood;
			Data.self.SetSaveData();
		}

		private void OnDisable()
		{
			gameObject.SetActive(false);
			BoxAwardEffect.gameObject.SetActive(false);
		}
	}
}
