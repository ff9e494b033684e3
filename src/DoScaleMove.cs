/*
 * Flies and scales an object toward a target in one shot each time it is enabled, on unscaled
 * time.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 武器解锁动画的最后一段：启用时飞向 target 的位置并缩放到 endScale，停用时停止。不受暂停影响。
/// </summary>
public class DoScaleMove : MonoBehaviour
{
    public Transform target;
    public Vector3 endScale;
    public float time;

    void OnEnable()
    {
        // The target position is read once here, so a target that moves afterward is not followed.
        transform.DOMove(target.position, time).SetUpdate(true);
        transform.DOScale(endScale, time).SetUpdate(true);
    }

    void OnDisable()
    {
        transform.DOKill();
    }
}
