using UnityEngine;

/// <summary>
/// 样条路径：经过 mTransforms 各点的 Catmull-Rom 曲线。Setup 记下各点位置；getPoint 取归一化参数
/// （0 为起点，1 及以上为终点），getPointAtTime 取 0..Duration 的时间。
/// </summary>
public class SplineController : MonoBehaviour
{
    public Transform[] mTransforms;
    public float Duration = 1f;
    private Vector3[] points;

    /// <summary>
    /// 记下路径点当前的位置；移动了路径点后要再调用一次。
    /// </summary>
    public void Setup()
    {
        points = new Vector3[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; i++)
        {
            points[i] = mTransforms[i].position;
        }
    }

    /// <summary>
    /// 归一化参数 t 处的点，每段路径占相同的参数长度。
    /// </summary>
    public Vector3 getPoint(float t)
    {
        int last = points.Length - 1;
        if (last <= 0)
        {
            return points[0];
        }
        float s = Mathf.Clamp01(t) * last;
        int i = Mathf.Min((int)s, last - 1);
        float u = s - i;
        Vector3 p0 = points[Mathf.Max(i - 1, 0)];
        Vector3 p1 = points[i];
        Vector3 p2 = points[i + 1];
        Vector3 p3 = points[Mathf.Min(i + 2, last)];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
    }

    /// <summary>
    /// 时间 t（0..Duration）处的点。
    /// </summary>
    public Vector3 getPointAtTime(float t)
    {
        return getPoint(t / Duration);
    }
}
