/*
 * Animator.Play jumps straight to the named state. The Hand bool is set separately and combines
 * with whichever state is playing.
 */
using UnityEngine;

/// <summary>
/// 界面里的果宝模型：走路、跳、跳舞三个动画状态，举手是独立的 Hand 参数。
/// </summary>
public class UIFruit : MonoBehaviour
{
    public Animator animator;

    public void ShowHand(bool b)
    {
        animator.SetBool("Hand", b);
    }

    public void ShowJump()
    {
        animator.Play("Jump");
    }

    public void ShowWalk()
    {
        animator.Play("Walk");
    }

    public void ShowDance()
    {
        animator.Play("Dance");
    }
}
