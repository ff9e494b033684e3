using UnityEngine;

/// <summary>
/// 挂在特效上的动画速度曲线：复活时 Player 按 Revive 动画的进度取值作为 Animator 的速度。
/// </summary>
public class ChangeAnimatorCurve : MonoBehaviour
{
    public AnimationCurve animationCurve;
}
