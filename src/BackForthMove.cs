/*
 * Slides the object out by moveX and back, each leg taking moveTm. The action from SetAction runs
 * at the far point, so content changes while the panel is off to the side.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 属性面板换内容时的动画：向旁边滑出 moveX，到头时调用 SetAction 给的刷新，再滑回原处。
/// 不受暂停影响。
/// </summary>
public class BackForthMove : MonoBehaviour
{
    public float moveX;
    public float moveTm;

    private Action action;
    private bool isInit;
    private float oriX;

    public void SetAction(Action action)
    {
        this.action = action;
    }

    public void Move()
    {
        // oriX is taken only on the first Move, so a call made mid-slide still returns to the true
        // rest position.
        if (!isInit)
        {
            isInit = true;
            oriX = transform.localPosition.x;
        }
        // Kills the running tween and snaps home before starting, so rapid calls always restart
        // from rest.
        transform.DOKill();
        transform.localPosition = new Vector3(oriX, transform.localPosition.y, transform.localPosition.z);
        // SetUpdate(true) runs both legs on unscaled time, so a pause does not freeze the slide.
        transform.DOLocalMoveX(oriX + moveX, moveTm).SetUpdate(true).OnComplete(() =>
        {
            if (action != null)
                action();
            transform.DOLocalMoveX(oriX, moveTm).SetUpdate(true);
        });
    }
}
