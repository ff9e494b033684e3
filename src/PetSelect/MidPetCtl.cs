/*
 * Shows one pet avatar at a time in a sliding strip and holds the selected index that the other
 * pet-select scripts poll. The left and right buttons and horizontal drags all step that index
 * with wrap-around. Every change goes through showAvatar, which hides the other avatars, tweens
 * the strip to the new offset, refreshes fighting power and plays the pet's voice clip. OnEnable
 * picks the starting pet, and the first display happens in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
namespace PetSelect
{
    public class MidPetCtl : MonoBehaviour
    {
        public RectTransform petFather;
        public Transform[] petAvatar;
        public float showMove;
        public float moveTm;

        [System.NonSerialized]
        public int tempSelectNum;
        int petLevel;
        /// <summary>
        /// False until Start has run, so the first OnEnable, which Unity calls before Start, leaves
        /// the display to Start.
        /// </summary>
        bool IsDoEnable;

        public GameObject left;
        public GameObject right;


        private float LastMousePositionX;
        void Awake()
        {
            EventTriggerListener.Get(left).SetEventHandle(EnumTouchEventType.OnClick, selectLeft);
            EventTriggerListener.Get(right).SetEventHandle(EnumTouchEventType.OnClick, selectRight);
            IsDoEnable = false;
        }

        void Start()
        {
            showAvatar(tempSelectNum);
            IsDoEnable = true;
        }

        void OnEnable()
        {
            // When popups are off, the saved pet is restored and a negative save falls back to 0.
            // Otherwise a random index from 0 to 3 is chosen, since the int overload of
            // Random.Range excludes its upper bound.
            if (!UiMgr.Self.IsCanPopUp)
                tempSelectNum =(int)Data.self.savePetI >= 0 ? (int)Data.self.savePetI : 0;
            else
                tempSelectNum = UnityEngine.Random.Range(0, 4);

            if (IsDoEnable)
            {
                showAvatar(tempSelectNum);
            }

            // A pet that is already owned, with a level above 0, sends the panel straight on
            // through GotoFight.
            if ((int)Data.self.savePetLevels[tempSelectNum] > 0)
            {
                UiMgr.Self.petSelectPanel.fight.GotoFight(this.gameObject, null);
            }
        }

        void selectRight(GameObject _listener, object _args, params object[] _params)
        {
            petAvatar[tempSelectNum].gameObject.SetActive(false);
            tempSelectNum++;
            // Wrapping from the last avatar to 0 first jumps the strip to -showMove, so the tween
            // to 0 in showAvatar slides in from the side instead of running back across every
            // avatar.
            if (tempSelectNum > petAvatar.Length - 1)
            {
                tempSelectNum = 0;
                petFather.localPosition = new Vector3(-showMove, 0, 0);
            }
            showAvatar(tempSelectNum);
        }
        void selectLeft(GameObject _listener, object _args, params object[] _params)
        {
            petAvatar[tempSelectNum].gameObject.SetActive(false);
            tempSelectNum--;
            // This is the mirror of the right wrap. With 4 avatars and showMove 500, the strip
            // jumps to 2000 and then tweens to 1500, the offset of index 3.
            if (tempSelectNum < 0)
            {
                tempSelectNum = petAvatar.Length - 1;
                petFather.localPosition = new Vector3(showMove * petAvatar.Length, 0, 0);
            }
            showAvatar(tempSelectNum);
        }
        public void showAvatar(int petI)
        {
            tempSelectNum = petI;
            hidePetAvatar();
            petAvatar[tempSelectNum].gameObject.SetActive(true);
            UiMgr.Self.petSelectPanel.petProperty.backForthMove.Move();
            // Each index sits at showMove times its index, for example index 2 at 1000 when
            // showMove is 500. SetUpdate(true) keeps the tween running while Time.timeScale is 0.
            petFather.DOLocalMoveX((showMove * tempSelectNum), moveTm).SetUpdate(true);
            UiMgr.Self.setFightingPower();
            Data.self.SetPlaySpeakAC(UiMgr.Self.petAudioClip[petI]);
        }
        void hidePetAvatar()
        {
            for (int i = 0; i < petAvatar.Length; i++)
                petAvatar[i].gameObject.SetActive(false);
        }

        /// <summary>
        /// Records the x where a drag starts. On Android only a single-finger touch counts;
        /// elsewhere the mouse position is used.
        /// </summary>
        public void SetBeginDrag(BaseEventData baseEventData)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                LastMousePositionX = Input.mousePosition.x;
            }
        }

        public void SetDrag(BaseEventData baseEventData)
        {
            float sliderTemp = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 teachPosition = touch.position;
                    sliderTemp = teachPosition.x - LastMousePositionX;

                    // A drag of 100 pixels or more to the right goes to the previous pet, and one
                    // to the left goes to the next. From a start at 300, reaching 420 gives 120
                    // and calls selectLeft.
                    if (sliderTemp >= 100)
                    {
                        selectLeft(this.gameObject, null);
                    }
                    else if (sliderTemp <= -100)
                    {
                        selectRight(this.gameObject, null);
                    }

                    // The reference point is reset only after a swipe, so a slow drag builds the
                    // 100 pixels up over many drag events.
                    if (Mathf.Abs(sliderTemp) >= 100)
                        LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                sliderTemp = Input.mousePosition.x - LastMousePositionX;

                if (sliderTemp >= 100)
                {
                    selectLeft(this.gameObject, null);
                }
                else if (sliderTemp <= -100)
                {
                    selectRight(this.gameObject, null);
                }

                if (Mathf.Abs(sliderTemp) >= 100)
                    LastMousePositionX = Input.mousePosition.x;
            }
        }
    }
}
