/*
 * Small static helpers: pass-throughs to Unity's Time values, a delayed call run as a coroutine, a
 * ±10% random spread for attack values, degree-to-radian conversion, and setters for one position
 * axis. TimeScale pauses and resumes by setting Time.timeScale to 0 or 1.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 常用工具：时间、延时执行、随机浮动、角度换算、单独设置坐标
/// </summary>
public static class Tool
{
    public static float time
    {
        get { return Time.time; }
    }

    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }

    public static float unscaledTime
    {
        get { return Time.unscaledTime; }
    }

    /// <summary>
    /// 在 mono 上延时 delay 秒后执行 action（isUnscaled 时按真实时间，暂停中也会执行）。
    /// delay 为 0 时也推迟到下一帧。mono 被隐藏或销毁时不再执行。
    /// </summary>
    public static void SetCoroutine(MonoBehaviour mono, Action action, float delay = 0, bool isUnscaled = false)
    {
        mono.StartCoroutine(DelayAction(action, delay, isUnscaled));
    }

    static IEnumerator DelayAction(Action action, float delay, bool isUnscaled)
    {
        if (isUnscaled)
            yield return new WaitForSecondsRealtime(delay);
        else
            yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// 攻击数值上下随机浮动 10%，显示出来的伤害不总是同一个数
    /// </summary>
    public static int GetAddRandom(int attack)
    {
        // Integer division sets the spread, e.g. attack 57 gives range 5 and a result from 52 to
        // 62; the +1 is needed because the int Range excludes its maximum, and attacks below 10
        // come back unchanged.
        int range = attack / 10;
        return attack + UnityEngine.Random.Range(-range, range + 1);
    }

    public static float GetAngleToRadian(float angle)
    {
        return angle * Mathf.Deg2Rad;
    }

    public static void SetPositionY(Transform tf, float y)
    {
        // Transform.position returns a copy, so the changed vector must be assigned back for the
        // move to take effect.
        Vector3 pos = tf.position;
        pos.y = y;
        tf.position = pos;
    }

    public static void SetPositionZ(Transform tf, float z)
    {
        Vector3 pos = tf.position;
        pos.z = z;
        tf.position = pos;
    }
}

/// <summary>
/// 游戏暂停：SetPause(true) 把 Time.timeScale 置 0，SetPause(false) 恢复为 1
/// </summary>
public static class TimeScale
{
    public static void SetPause(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }

    public static bool GetCurIsPause()
    {
        // The exact comparison works because SetPause writes exactly 0; any other scale, such as
        // 0.5, counts as not paused.
        return Time.timeScale == 0;
    }
}
