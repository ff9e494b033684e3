/*
 * Places the camera in LateUpdate at the player's position plus an offset, after the player has
 * moved for the frame. The offset is either set at once or blended from its current value to a
 * chosen view over a duration. In Fly mode the height is held while x and z follow. A shake adds
 * random jitter for shakeTime seconds, and the depth can be raised during skills.
 */
using System;
using UnityEngine;

/// <summary>
/// 主摄像机：从侧面跟随主角（视角 cameraViews[i] 为相对主角的偏移），可切换或渐变视角、
/// 在部分技能中提高深度、震屏。飞行模式下不跟随高度（主角高度由指针在屏幕上的位置决定）。
/// </summary>
public class CameraMgr : MonoBehaviour
{
    public static CameraMgr self;

    [NonSerialized]
    public Camera thisCamera;
    [NonSerialized]
    public Transform thisTF;

    public Vector3[] cameraViews;   //各视角相对主角的偏移
    public int startCameraView;     //开始时的视角
    public float skillDepth;        //技能时摄像机的深度（盖过UI）
    public float shakeTime = 0.3f;  //震屏时长
    public float shakeRange = 0.2f; //震屏幅度

    private float oriDepth;
    private Vector3 curOffset;
    private Vector3 fromOffset;
    private Vector3 toOffset;
    private float slerpTm;
    private float slerpDuration;
    private Vector3 followPos;
    private float curShakeTm;

    void Awake()
    {
        self = this;
        thisTF = transform;
        thisCamera = GetComponent<Camera>();
        oriDepth = thisCamera.depth;
        curOffset = cameraViews[startCameraView];
        // Seeds followPos so Fly mode has a height to hold from the first frame.
        followPos = thisTF.position;
    }

    void LateUpdate()
    {
        if (Player.self == null)
        {
            return;
        }
        if (slerpTm < slerpDuration)
        {
            slerpTm += Tool.deltaTime;
            // Vector3.Lerp clamps t, so an overshoot on the last frame lands exactly on toOffset.
            // For example, a duration of 0.5 with 0.2 elapsed puts the offset 40% of the way.
            curOffset = Vector3.Lerp(fromOffset, toOffset, slerpTm / slerpDuration);
        }
        Vector3 target = Player.self.myTF.position + curOffset;
        if (Data.self.curGameMode == GameMode.Fly)
        {
            // followPos.y is the previous frame's height, so the height at the moment Fly mode
            // starts stays fixed.
            target.y = followPos.y;
        }
        // Stored before the shake is added, so jitter never builds up in the followed position.
        followPos = target;
        if (curShakeTm > 0)
        {
            // Uses unscaled time, so a shake still ends while the game is paused.
            curShakeTm -= Time.unscaledDeltaTime;
            target += UnityEngine.Random.insideUnitSphere * shakeRange;
        }
        thisTF.position = target;
    }

    /// <summary>
    /// 立即切换到视角 cameraScale。
    /// </summary>
    public void setCameraView(int cameraScale)
    {
        // Cancels any blend in progress; otherwise LateUpdate would overwrite the new offset.
        slerpDuration = 0;
        curOffset = cameraViews[cameraScale];
    }

    /// <summary>
    /// 在 duration 秒内渐变到视角 cameraView。
    /// </summary>
    public void setCmaeraViewSlerp(int cameraView, float duration)
    {
        fromOffset = curOffset;
        toOffset = cameraViews[cameraView];
        slerpTm = 0;
        slerpDuration = duration;
        // A duration of zero or less skips blending. slerpTm 0 is not below it, so LateUpdate
        // leaves the offset as set here.
        if (duration <= 0)
        {
            curOffset = toOffset;
        }
    }

    public void SetSkillCameraDepth(bool isSkill)
    {
        thisCamera.depth = isSkill ? skillDepth : oriDepth;
    }

    /// <summary>
    /// 场景中的震动（机关触发）。
    /// </summary>
    public void shakeScene()
    {
        curShakeTm = shakeTime;
    }

    /// <summary>
    /// 界面上的震屏（升级成功的星星），同样震动摄像机。
    /// </summary>
    public void shakeScreen()
    {
        shakeScene();
    }
}
