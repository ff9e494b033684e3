/*
 * Keeps the portrait of the current player raised in a row of head buttons, one per child of this
 * transform. Start caches each child's first child as its portrait, along with its starting
 * anchored position, and registers a click that passes the child index. Update watches
 * Data.self.curPlayerI, and on a change it resets every portrait and raises the selected one to
 * TopPosY over moveTime on unscaled time, showing that portrait's first child.
 */
using UnityEngine;
using DG.Tweening;

namespace RoleSelect
{
public class HeadBtn : MonoBehaviour {

    private int childCount;
    private GameObject[] HeadBtns;
    /// <summary>
    /// Starts at -1, which never equals a player index, so the first Update always draws the raised
    /// portrait.
    /// </summary>
    int curPlayerI=-1;
    private Transform[] HeadImg;
    public int TopPosY;
    private Vector3[] InitPoss;
    public float moveTime;

    void Start()
    {
        childCount = transform.childCount;
        HeadBtns = new GameObject[childCount];
        HeadImg = new Transform[childCount];
        InitPoss = new Vector3[childCount];
        for (int i = 0; i < childCount; i++)
        {
            int index = i;
            HeadBtns[index] = transform.GetChild(index).gameObject;
            HeadImg[index]=HeadBtns[index].transform.GetChild(0);
            InitPoss[index] = HeadImg[index].GetComponent<RectTransform>().anchoredPosition3D;
            // The child index travels with the handler and is read back as _params[0] in
            // SelectPlayer.
            EventTriggerListener.Get(HeadBtns[index]).SetEventHandle(EnumTouchEventType.OnClick, SelectPlayer, index);
        }
    }

    void Update()
    {
        if (curPlayerI != Data.self.curPlayerI)
        {
            ShowOneImg();
        }
    }

    void SelectPlayer(GameObject _listener, object _args, params object[] _params)
    {
        // The portrait is not moved here. It follows in Update once Data.self.curPlayerI differs
        // from the cached index.
        UiMgr.Self.roleSelectPanel.movePlayer.ShowRole((int)_params[0]);
        UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
        UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.TeachMars);
    }

    void InitAllHeadImg()
    {
        for (int i = 0; i < childCount; i++)
        {
            // A raise still running is stopped before the reset, so only the new portrait ends up raised.
            HeadImg[i].GetComponent<RectTransform>().DOKill();
            HeadImg[i].GetComponent<RectTransform>().anchoredPosition3D = InitPoss[i];
            HeadImg[i].GetChild(0).gameObject.SetActive(false);
        }
    }

    void ShowOneImg()
    {
        curPlayerI = Data.self.curPlayerI;
        InitAllHeadImg();
        // curPlayerI must be a valid child index. SetUpdate(true) lets the raise run on unscaled
        // time while the game is paused.
        HeadImg[curPlayerI].GetComponent<RectTransform>().DOLocalMoveY(TopPosY, moveTime, false).SetUpdate(true);
        HeadImg[curPlayerI].GetChild(0).gameObject.SetActive(true);
    }
}
}
