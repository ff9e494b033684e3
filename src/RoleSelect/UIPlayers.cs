/*
 * ShowRobot applies a skin texture to every body renderer, then restarts the entrance animation.
 * Update polls the animator until that state has played once and then sets IsStartOver.
 */
using UnityEngine;

/// <summary>
/// 界面里的人物（机甲）模型：ShowRobot 换上当前皮肤并播放出场动画，出场动画播完 IsStartOver 为 true，
/// 之后 ShowPose 摆造型；ShowWeapon 只显示手上的某把武器。
/// </summary>
public class UIPlayers : MonoBehaviour
{
    public Animator animator;
    public GameObject[] weapons;
    public Renderer[] bodys;        //换皮肤的身体
    public Texture[] skins;         //0 经典皮肤，1 新皮肤
    [System.NonSerialized]
    public bool IsCurClassic;       //由选人界面设为 Data.isCurNew：true 时用新皮肤
    [System.NonSerialized]
    public bool IsStartOver;

    void Update()
    {
        if (!IsStartOver)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            // A normalizedTime of 1 or more means the ShowRobot state has finished one full play.
            // After that, polling stops until ShowRobot resets the flag.
            if (info.IsName("ShowRobot") && info.normalizedTime >= 1)
                IsStartOver = true;
        }
    }

    public void ShowWeapon(int weaponI)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            // Only the matching index is shown. An index outside the array, such as -1, hides
            // every weapon.
            weapons[i].SetActive(i == weaponI);
        }
    }

    public void ShowRobot()
    {
        // 没有换皮肤身体的模型（果宝战神）保持原样
        for (int i = 0; i < bodys.Length; i++)
        {
            // Renderer.material gives this renderer its own material instance, so the texture
            // change does not affect other models sharing the asset.
            bodys[i].material.mainTexture = skins[IsCurClassic ? 1 : 0];
        }
        IsStartOver = false;
        animator.Play("ShowRobot");
    }

    public void ShowPose()
    {
        animator.Play("Pose");
    }
}
