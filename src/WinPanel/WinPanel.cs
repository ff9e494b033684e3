/*
 * Drives the victory screen. OnEnable updates chapter progress and the stats text, then showStar
 * reveals the panel in timed steps: fruit clones walk in and dance, the stats and buttons appear,
 * and popups may open. Both exit buttons load the Clear scene before deactivating this panel. Its
 * OnDisable then restores the children, fruit positions and UI stack for the next win.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WinPanel
{
	public class WinPanel : MonoBehaviour
	{
		/// <summary>
		/// Set only when this chapter index exceeds the saved passed index on enable. It is read by
		/// ShowXC and reset in OnDisable.
		/// </summary>
		[System.NonSerialized]
		public bool IsFirstAchieve;

		public Transform win;

		public Transform DataTF;

		public Transform dropedThings;

		public Transform[] FruitPos;

		public Transform Fruits;

		public GameObject goNextBtn;

		public Transform becomeStrong;

		public BagsCtl bagsCtl;

		public Text HpText;

		public Text HitText;

		public AudioClip starBomb;

		public AudioClip Dance;

		public SG_PET_Bags sg_petbagsTF;

		public Transform zheDang;

		/// <summary>
		/// Design-time anchored positions of the three fruit slots. They are captured in Awake and
		/// restored in OnDisable after the tweens move the slots.
		/// </summary>
		private Vector3[] InitPos = new Vector3[3];

		/// <summary>
		/// Set when ShowXC or SetTemUse opens a popup, which suppresses the gift popup at the end
		/// of showStar.
		/// </summary>
		private bool showform;

		public float MoveTm;

		private Transform[] FruitClones = new Transform[3];

		private void Awake()
		{
			EventTriggerListener.Get(becomeStrong.gameObject).SetEventHandle(EnumTouchEventType.OnClick, BecomeStrong);
			EventTriggerListener.Get(goNextBtn).SetEventHandle(EnumTouchEventType.OnClick, goBackCapter);
			GetInitPos();
		}

		private void GetInitPos()
		{
			for (int i = 0; i < InitPos.Length; i++)
			{
				InitPos[i] = FruitPos[i].GetComponent<RectTransform>().anchoredPosition3D;
			}
		}

		private void OnEnable()
		{
			Input.multiTouchEnabled = false;
			UiMgr.Self.gamePanel.gameObject.SetActive(false);
			// Pushes this panel onto the UI stack; OnDisable pops the last entry.
			UiMgr.Self.UiPos.Add(LogUiPos.WinPanel);
			if (TimeScale.GetCurIsPause())
			{
				TimeScale.SetPause(false);
			}
			int curChapterI = Data.self.curChapterI;
			// Must run before the update below, which raises savePassChapterI to curChapterI and
			// would make this comparison false.
			if (curChapterI > Data.self.savePassChapterI)
			{
				IsFirstAchieve = true;
			}
			StartCoroutine(showStar());
			float hpRatio = (float)Player.self.curHp / (float)Player.self.maxHp;
			// The cast truncates: 37 of 120 HP is 0.308, shown as 30. A ratio under 0.01 truncates
			// to 0, which is displayed as 1 below.
			int hpPercent = (int)(hpRatio * 100f);
			if (Data.self.savePassChapterI < curChapterI)
			{
				Data.self.saveIsShowNewChapter = true;
				Data.self.savePassChapterI = curChapterI;
				if (Data.self.savePassChapterI == 1)
				{
					Data.self.saveIsWeaponUnlock = true;
				}
			}
			Data.self.SetSaveData();
			HpText.text = ((hpPercent == 0) ? 1 : hpPercent).ToString();
			HitText.text = Data.self.curMaxComboNum.ToString();
			Data.self.SetPlayEffectAC(UiMgr.Self.gameWinAudioClip);
			Data.self.bgAS.Stop();
		}

		private IEnumerator showStar()
		{
			win.gameObject.SetActive(true);
			// The timeline runs in scaled time: win banner at once, fruits at 2 s, stats and
			// buttons at 5.8 s, then the blocker is removed and popups are checked at 6.8 s.
			yield return new WaitForSeconds(2f);
			CloneFruits();
			yield return new WaitForSeconds(3.8f);
			DataTF.gameObject.SetActive(true);
			dropedThings.gameObject.SetActive(true);
			goNextBtn.gameObject.SetActive(true);
			if (Data.self.savePassChapterI > 0)
			{
				becomeStrong.gameObject.SetActive(true);
			}
			if (UiMgr.Self.isShowBtnInWin && Data.self.savePassChapterI > 0)
			{
				bagsCtl.gameObject.SetActive(true);
			}
			if (Data.self.savePassChapterI > 0 && UiMgr.Self.isShowBtnInWin)
			{
				sg_petbagsTF.gameObject.SetActive(true);
			}
			showform = false;
			yield return new WaitForSeconds(1f);
			zheDang.gameObject.SetActive(false);
			ShowXC();
			SetTemUse();
			// Short-circuit order means doubleGift.ShowFreeBag0 is only called when no popup
			// opened and the chapter index is above 1. The gift popup opens only if that call
			// returns false.
			if (!showform && Data.self.curChapterI > 1 && !UiMgr.Self.doubleGift.ShowFreeBag0())
			{
				UiMgr.Self.ShowGift(true);
			}
		}

		private void ShowXC()
		{
			// Proceeds only on the first clear of chapter index 1, when saveXiangchengBag is not
			// yet set and isShowBagsInWin allows it.
			if (Data.self.curChapterI != 1 || !IsFirstAchieve || (bool)Data.self.saveXiangchengBag || !UiMgr.Self.isShowBagsInWin)
			{
				return;
			}
			UiMgr.Self.xcPanel.OpenPanel(false);
			showform = true;
		}

		private void SetTemUse()
		{
			int curPlayerI = Data.self.curPlayerI;
			int weaponIndex = (int)Data.self._savePlayers[curPlayerI].weaponI;
			// A weapon marked for temporary use loses that mark once the level is won, and the
			// change is saved immediately.
			if ((bool)Data.self._savePlayers[curPlayerI].saveWeapons[weaponIndex].isTempUse)
			{
				Data.self._savePlayers[curPlayerI].saveWeapons[weaponIndex].isTempUse = false;
				Data.self.SetSaveData();
				if (UiMgr.Self.isShowLimitInWin)
				{
					showform = true;
					UiMgr.Self.timeLimit.ShowDiamond();
				}
			}
		}

		private void CloneFruits()
		{
			for (int i = 0; i < FruitPos.Length; i++)
			{
				if (FruitClones[i])
				{
					Object.Destroy(FruitClones[i].gameObject);
				}
				FruitClones[i] = Object.Instantiate(UiMgr.Self.FruitPre[i]) as Transform;
				FruitClones[i].SetParent(FruitPos[i], false);
				UiDepth.self.SetChangeRendersDepth(GetComponent<RectTransform>(), FruitClones[i].GetComponentsInChildren<Renderer>());
			}
			// The side fruits face sideways (90 and 270 degrees) while they walk in; their tweens
			// turn them to 180 on arrival.
			FruitPos[1].GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 90f, 0f);
			FruitPos[2].GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 270f, 0f);
			FruitMove();
		}

		private void FruitMove()
		{
			for (int i = 0; i < FruitClones.Length; i++)
			{
				FruitClones[i].GetComponent<UIFruit>().ShowWalk();
			}
			// Slots 1 and 2 tween at the same time. Slot 0 starts only when slot 2 finishes, and
			// the dance begins when slot 0 arrives, so the whole walk takes about two MoveTm.
			FruitPos[1].GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(-180f, -113f, -100f), MoveTm).OnComplete(delegate
			{
				FruitPos[1].GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 180f, 0f);
			});
			FruitPos[2].GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(180f, -113f, -100f), MoveTm).OnComplete(delegate
			{
				FruitPos[2].GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 180f, 0f);
				FruitPos[0].GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(0f, -116f, -100f), MoveTm).OnComplete(delegate
				{
					Data.self.SetPlaySpeakAC(Dance);
					for (int j = 0; j < FruitClones.Length; j++)
					{
						FruitClones[j].GetComponent<UIFruit>().ShowHand(false);
						FruitClones[j].GetComponent<UIFruit>().ShowDance();
					}
				});
			});
		}

		private void OnDisable()
		{
			Input.multiTouchEnabled = true;
			win.gameObject.SetActive(false);
			DataTF.gameObject.SetActive(false);
			dropedThings.gameObject.SetActive(false);
			goNextBtn.gameObject.SetActive(false);
			sg_petbagsTF.gameObject.SetActive(false);
			becomeStrong.gameObject.SetActive(false);
			bagsCtl.gameObject.SetActive(false);
			Fruits.gameObject.SetActive(true);
			zheDang.gameObject.SetActive(true);
			IsFirstAchieve = false;
			// Positions are reset from InitPos so the next win's tweens start from the design
			// layout.
			for (int i = 0; i < InitPos.Length; i++)
			{
				FruitPos[i].GetComponent<RectTransform>().anchoredPosition3D = InitPos[i];
				if (FruitClones[i])
				{
					Object.Destroy(FruitClones[i].gameObject);
				}
			}
			if (UiMgr.Self.UiPos.Count >= 1)
			{
				UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
			}
		}

		private void goBackCapter(GameObject _listener, object _args, params object[] _params)
		{
			StartCoroutine(StartGoBackCapter());
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
		}

		private IEnumerator StartGoBackCapter()
		{
			// Hides all pooled objects before the Clear scene load. This panel is deactivated,
			// running OnDisable, only after the load coroutine finishes.
			Data.self.isGameOver = true;
			UiMgr.Self.loadPanel.gameObject.SetActive(true);
			Data.self.objectPool.SetHideAll();
			Data.self.uiPool.SetHideAll();
			yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
			gameObject.SetActive(false);
			UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
			Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
		}

		public void beStrong()
		{
			UiMgr.Self.strongPanel.gameObject.SetActive(true);
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
		}

		private void BecomeStrong(GameObject _listener, object _args, params object[] _params)
		{
			// Logs the page jump to pet selection, then runs the same load sequence as
			// goBackCapter.
			PageLog pageLog = new PageLog();
			pageLog.type = 2u;
			pageLog.OriPage = "胜利界面";
			pageLog.GoalPage = "宠物选择";
			pageLog.remark = UiMgr.Self.uId;
			Logment.self.setPageGoto(pageLog);
			StartCoroutine(StartGoPetUp());
		}

		private IEnumerator StartGoPetUp()
		{
			Data.self.isGameOver = true;
			Data.self.objectPool.SetHideAll();
			Data.self.uiPool.SetHideAll();
			UiMgr.Self.loadPanel.gameObject.SetActive(true);
			yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
			gameObject.SetActive(false);
			UiMgr.Self.petSelectPanel.gameObject.SetActive(true);
			// A negative saved pet index falls back to avatar 0.
			UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(((int)Data.self.savePetI >= 0) ? ((int)Data.self.savePetI) : 0);
			UiMgr.Self.petSelectPanel.ParentObj = UiMgr.Self.roleSelectPanel.gameObject;
			Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
		}
	}
}
