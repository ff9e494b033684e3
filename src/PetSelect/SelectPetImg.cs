/*
 * A row of pet head buttons, one child per pet, in the same order as MidPetCtl's avatars. Clicking
 * a head selects that pet through showAvatar. Update polls the selection to raise the matching
 * head and show its highlight, which is the head's first child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace PetSelect
{

    public class SelectPetImg : MonoBehaviour
    {
        int curPetI = -1, childCount;
        Button[] HeadBtns;
        Transform[] HeadImg;
        Vector3[] InitPoss;
        public int TopPosY;
        public float moveTime;
        // Use this for initialization
        void Start()
        {
            // Each child must have a Button whose first child is the head image. That image's
            // starting anchored position is stored so InitAllHeadImg can put it back, and the
            // child index travels with the click as its parameter.
            childCount = transform.childCount;
            HeadBtns = new Button[childCount];
            HeadImg = new Transform[childCount];
            InitPoss = new Vector3[childCount];
            for (int i = 0; i < childCount; ++i)
            {
                int index = i;
                HeadBtns[index] = transform.GetChild(index).GetComponent<Button>();
                HeadImg[index] = HeadBtns[index].transform.GetChild(0);
                InitPoss[index] = HeadImg[index].GetComponent<RectTransform>().anchoredPosition3D;
                EventTriggerListener.Get(HeadBtns[index].gameObject).SetEventHandle(EnumTouchEventType.OnClick, SelectPet, index);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (curPetI != UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum)
            {
                ShowOneImg();
            }
        }
        void SelectPet(GameObject _listener, object _args, params object[] _params)
        {
            int index = (int)_params[0];
            UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(index);
        }

        void InitAllHeadImg()
        {
            for (int i = 0; i < childCount; ++i)
            {
                // Stops a raise still running and resets every head to its layout position before
                // raising one, so only one head is ever up.
                HeadImg[i].GetComponent<RectTransform>().DOKill();
                HeadImg[i].GetComponent<RectTransform>().anchoredPosition3D = InitPoss[i];
                HeadImg[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        void ShowOneImg()
        {
            curPetI = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            InitAllHeadImg();
            // The raise tweens local y to TopPosY and ignores Time.timeScale through
            // SetUpdate(true).
            HeadImg[curPetI].GetComponent<RectTransform>().DOLocalMoveY(TopPosY, moveTime).SetUpdate(true);
            HeadImg[curPetI].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
