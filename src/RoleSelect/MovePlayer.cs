/*
 * Drives the role-select carousel. Awake wires the left and right buttons and clones one model per
 * fighter prefab and one per fruit prefab into their parent slots. OnEnable picks the starting
 * fighter from the saved chapter and the pop-up switch. The buttons, swipe drags, ChangeSkin and
 * outside callers all go through ShowRole, which hides every slot, shows the chosen one, tweens
 * PlayerTF so that slot lands at InitPos, stores the index in Data.self.curPlayerI and plays its
 * voice clip. Update then waits for that model's entry animation to finish before playing its pose
 * once.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace RoleSelect
{
    public class MovePlayer : MonoBehaviour
    {
        public RectTransform PlayerTF;
        /// <summary>
        /// Sized for four fighter models and three fruit models. ClonePlayer fills them by prefab
        /// index, so RolesPre and FruitPre must not be longer than these arrays.
        /// </summary>
        private Transform[] Players = new Transform[4];
        private Transform[] guobaos = new Transform[3];
        public Transform[] PlayerTFs;
        public Transform[] mechaParents;
        public Transform[] guobaoParents;
        public float showMove;
        public float moveTm;
        /// <summary>
        /// Index of the fighter on show, shared by ShowRole, the select handlers, ShowGuoBao,
        /// JudgeSkin and ChangeSkin.
        /// </summary>
        int curPlayerI = 0;
        /// <summary>
        /// Anchored position of PlayerTF taken in Awake; slot i is centred when PlayerTF sits at
        /// InitPos.x - showMove * i.
        /// </summary>
        Vector3 InitPos;
        /// <summary>
        /// Set by ShowRole and cleared by ShowEffect, so the pose plays once per display.
        /// </summary>
        bool IsCanShowEffect;
        [NonSerialized]
        public int PlayerIEnter = 0;

        public GameObject left, right;
        float LastMousePositionX;

        void Awake()
        {
            EventTriggerListener.Get(left).SetEventHandle(EnumTouchEventType.OnClick, selectLeft);
            EventTriggerListener.Get(right).SetEventHandle(EnumTouchEventType.OnClick, selectRight);

            // Must be taken before any ShowRole moves PlayerTF, because every target position is
            // measured from it.
            InitPos = PlayerTF.anchoredPosition3D;

            ClonePlayer();
        }
        void OnEnable()
        {
            // Taken before ShowRole overwrites Data.self.curPlayerI; RoleSelectPanel.OnDisable
            // puts it back while the game panel is open.
            PlayerIEnter = Data.self.curPlayerI;
            if (!UiMgr.Self.IsCanPopUp)
            {
                // With pop-ups off, chapters up to 1 and chapter 4 start on fighter 0, and other
                // chapters start on the saved index. With pop-ups on, chapter 4 starts on 0,
                // chapters up to 1 start on the saved index, and the rest start on
                // GetBestUnLockPlayer.
                if (Data.self.savePassChapterI <= 1 || Data.self.savePassChapterI == 4)
                {
                    ShowRole(0);
                }
                else
                {
                    ShowRole(Data.self.curPlayerI);
                }
            }
            else
            {
                if (Data.self.savePassChapterI == 4)
                {
                    ShowRole(0);
                    return;
                }
                if (Data.self.savePassChapterI <= 1)
                    ShowRole(Data.self.curPlayerI);
                else
                    ShowRole(GetBestUnLockPlayer());
            }
        }
        void ClonePlayer()
        {
            // Model i goes under mechaParents[i], and its renderers, inactive ones included, are
            // handed to UiDepth with the role-select panel's RectTransform.
            for (int i = 0; i < UiMgr.Self.RolesPre.Length; i++)
            {
                Players[i] = Instantiate(UiMgr.Self.RolesPre[i]) as Transform;
                Players[i].SetParent(mechaParents[i], false);

                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), Players[i].GetComponentsInChildren<Renderer>(true));

                // Every model but the last shows weapon 1.
                if (i < UiMgr.Self.RolesPre.Length - 1)
                {
                    Players[i].GetComponent<UIPlayers>().ShowWeapon(1);
                }
            }
            for (int i = 0; i < UiMgr.Self.FruitPre.Length; i++)
            {
                guobaos[i] = Instantiate(UiMgr.Self.FruitPre[i]) as Transform;
                guobaos[i].SetParent(guobaoParents[i], false);
                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), guobaos[i].GetComponentsInChildren<Renderer>(true));
            }
        }

        void Update()
        {
            if (IsCanShowEffect)
            {
                // Polled each frame until the model's IsStartOver turns true.
                if (Players[curPlayerI].GetComponent<UIPlayers>().IsStartOver)
                {
                    ShowEffect();
                }
            }
        }
        void ShowEffect()
        {
            IsCanShowEffect = false;
            Players[curPlayerI].GetComponent<UIPlayers>().ShowPose();
        }
        void selectRight(GameObject _listener, object _args, params object[] _params)
        {
            // Steps to the next index. Past the last one it wraps to 0 and first jumps PlayerTF to
            // InitPos.x + showMove, one slot to the right of slot 0, so the tween in ShowRole
            // slides in from that side.
            int i = curPlayerI;
            PlayerTFs[i].gameObject.SetActive(false);
            i++;
            if (i > PlayerTFs.Length - 1)
            {
                i = 0;
                PlayerTF.anchoredPosition3D = new Vector3(InitPos.x + showMove, 0, -300);
            }

            ShowRole(i);
        }
        void selectLeft(GameObject _listener, object _args, params object[] _params)
        {
            // From index 0 it wraps to the last index and first jumps one slot past it. With 4
            // slots and showMove 500, PlayerTF jumps to InitPos.x - 2000 and then tweens to
            // InitPos.x - 1500.
            int i = curPlayerI;
            PlayerTFs[i].gameObject.SetActive(false);
            i--;
            if (i < 0)
            {
                i = PlayerTFs.Length - 1;
                PlayerTF.anchoredPosition3D = new Vector3(InitPos.x - showMove * PlayerTFs.Length, 0, -300);
            }

            ShowRole(i);
        }
        public void ShowRole(int playerI)
        {
            ShowRole(playerI, true);
        }
        public void ShowRole(int playerI, bool isPlayAudio)
        {
            IsCanShowEffect = true;
            // Skin state is rerolled only when the index changes. Showing the same fighter again
            // keeps isCurNew, and ChangeSkin depends on that.
            if (curPlayerI != playerI)
            {
                curPlayerI = playerI;
                Data.self.isCurNew = JudgeSkin();
            }
            else
            {
                curPlayerI = playerI;
            }

            // While the game panel is open, the in-game Player takes the new index at once.
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                Player.self.SetNewSkin(curPlayerI);
            }

            hidePlayer();
            Players[curPlayerI].GetComponent<UIPlayers>().IsCurClassic = Data.self.isCurNew;
            // Only the first three fighters have a fruit model. It is hidden here, and ShowGuoBao
            // shows it again.
            if (curPlayerI < 3)
            {
                guobaos[curPlayerI].gameObject.SetActive(false);
            }
            PlayerTFs[curPlayerI].gameObject.SetActive(true);

            Players[curPlayerI].GetComponent<UIPlayers>().ShowRobot();

            UiMgr.Self.roleSelectPanel.pro.backForthMove.Move();

            // SetUpdate(true) lets the tween run even when Time.timeScale is 0. With showMove 500
            // and index 2, the target x is InitPos.x - 1000.
            PlayerTF.DOAnchorPos3D(new Vector3(InitPos.x - showMove * curPlayerI, 0, -300), moveTm)
                    .SetEase(Ease.Linear).SetUpdate(true);

            Data.self.curPlayerI = curPlayerI;
            UiMgr.Self.setFightingPower();

            if (isPlayAudio)
            {
                Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
            }
        }
        public void ShowGuoBao()
        {
            if (curPlayerI < 3)
            {
                guobaos[curPlayerI].gameObject.SetActive(true);
                guobaos[curPlayerI].GetComponent<UIFruit>().ShowHand(true);
                guobaos[curPlayerI].GetComponent<UIFruit>().ShowJump();
            }
        }

        #region
        /// <summary>
        /// //皮肤
        /// </summary>
        /// <returns></returns>
        bool JudgeSkin()
        {
            // Returns false before chapter 2, for fighter 3, while the game panel is open, or when
            // the fighter is not owned. An owned fighter with a bought skin always gets true.
            // Otherwise Random.Range(1, 10) yields 1 to 9, and 1 to 6 give true, a 6 in 9 chance.
            if (Data.self.savePassChapterI <= 1)
            {
                return false;
            }
            if (curPlayerI == 3)
                return false;
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                return false;
            }
            if ((int)Data.self._savePlayers[curPlayerI].level <= 0)
                return false;

            if (!Data.self._savePlayers[curPlayerI].isBuySkin)
            {
                int ran = UnityEngine.Random.Range(1, 10);
                if (ran <= 6)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }
        public void ChangeSkin()
        {
            // Flips the flag and shows the same index again, so ShowRole keeps the flipped value
            // instead of rerolling it.
            Data.self.isCurNew = !Data.self.isCurNew;
            ShowRole(curPlayerI, true);
        }
        #endregion
        void hidePlayer()
        {
            for (int i = 0; i < PlayerTFs.Length; i++)
            {
                PlayerTFs[i].gameObject.SetActive(false);
            }

        }

        #region
        public void SetBeginDrag(UnityEngine.EventSystems.BaseEventData baseEventData)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    // With any touch count other than one, the previous start X is kept.
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                LastMousePositionX = Input.mousePosition.x;
            }
        }

        public void SetDrag(UnityEngine.EventSystems.BaseEventData baseEventData)
        {
            float tempX = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    tempX = touch.position.x - LastMousePositionX;


                    // A move of 100 pixels or more counts as one step. The start X resets only
                    // after a step, so a slow swipe builds the distance up over many drag events,
                    // and a fast long swipe still moves only one fighter per event.
                    if (tempX >= 100)
                    {
                        selectLeft(this.gameObject, null);
                    }
                    else if (tempX <= -100)
                    {
                        selectRight(this.gameObject, null);
                    }

                    if (Mathf.Abs(tempX) >= 100)
                        LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                // Same 100-pixel step rule as the touch path, using the mouse X.
                tempX = Input.mousePosition.x - LastMousePositionX;
                if (tempX >= 100)
                {
                    selectLeft(this.gameObject, null);
                }
                else if (tempX <= -100)
                {
                    selectRight(this.gameObject, null);
                }

                if (Mathf.Abs(tempX) >= 100)
                    LastMousePositionX = Input.mousePosition.x;
            }

            // Plays the current fighter's clip on every drag event, whether or not a step
            // happened.
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
        }
        private int GetBestUnLockPlayer()
        {
            // Scans from index 3 down and returns the first fighter whose level is below 1. If all
            // four are at level 1 or above, Random.Range(0, 3) returns 0, 1 or 2.
            for (int i = 3; i >= 0; i--)
            {
                if ((int)Data.self._savePlayers[i].level < 1)
                {
                    return i;
                }
            }
            return UnityEngine.Random.Range(0, 3);
        }
        #endregion
    }
}
