/*
 * Loops a RectTransform from the anchored position captured in Awake to that position plus offset,
 * jumping back to the start on each loop.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 教学手指拖动效果：启用时从原位置移动 offset 并不断重复，停用时停止并回到原位置。不受暂停影响。
/// </summary>
public class DoMoveRect : MonoBehaviour
{
    public Vector3 offset;
    public float time;

    private RectTransform rectTF;
    private Vector3 oriPos;

    void Awake()
    {
        rectTF = GetComponent<RectTransform>();
        oriPos = rectTF.anchoredPosition3D;
    }

    void OnEnable()
    {
        // Resetting to the rest pose first makes every enable start the same path, even if it was
        // disabled mid-move.
        rectTF.anchoredPosition3D = oriPos;
        // Loops of -1 repeat without end, and SetUpdate(true) runs the tween on unscaled time, so
        // it keeps moving when the time scale is zero.
        rectTF.DOAnchorPos3D(oriPos + offset, time).SetLoops(-1, LoopType.Restart).SetUpdate(true);
    }

    void OnDisable()
    {
        rectTF.DOKill();
        rectTF.anchoredPosition3D = oriPos;
    }
}
