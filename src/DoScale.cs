/*
 * Pulses an object's scale between its Awake size and that size times scale, repeating until
 * disabled.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 教学手指点击效果：启用时在原大小和 scale 倍之间来回缩放，停用时停止并恢复原大小。不受暂停影响。
/// </summary>
public class DoScale : MonoBehaviour
{
    public float scale;
    public float time;

    private Vector3 oriScale;

    void Awake()
    {
        oriScale = transform.localScale;
    }

    void OnEnable()
    {
        transform.localScale = oriScale;
        // Yoyo loops go out and back, e.g. scale 1.2 on a unit size swings between 1 and 1.2, each
        // half taking time seconds.
        transform.DOScale(oriScale * scale, time).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }

    void OnDisable()
    {
        transform.DOKill();
        transform.localScale = oriScale;
    }
}
