/*
 * Loops LightTF around a closed path built from the sign combinations of OriPos; the loop starts
 * on enable and is killed on disable.
 */
using System;
using DG.Tweening;
using UnityEngine;
public class LightMove : MonoBehaviour
{
    /// <summary>
    /// Set only from code; if left at zero, every path point is the origin.
    /// </summary>
    [NonSerialized]
    public Vector3 OriPos;
    public Transform LightTF;
    private Tweener tweener;
    /// <summary>
    /// Duration in seconds of one full loop.
    /// </summary>
    public float IntervalTime;
    private Vector3[] pathPoints = new Vector3[5];

    void OnEnable()
    {
        GetPos();
        LightTF.localPosition = pathPoints[0];
        LightTF.gameObject.SetActive(true);
        LightTF.DOLocalPath(pathPoints, IntervalTime, PathType.Linear).SetLoops(-1, LoopType.Restart);
    }

    void OnDisable()
    {
        // The next enable starts the path again, so this one is killed rather than left looping.
        LightTF.DOKill();
    }

    /// <summary>
    /// Example: OriPos (100, 50, 0) gives (100,50), (-100,50), (-100,-50), (100,-50) and back to
    /// (100,50), the corners of a rectangle centered on the parent.
    /// </summary>
    private void GetPos()
    {
        pathPoints[0] = OriPos;
        pathPoints[1] = OriPos;
        pathPoints[1].x = -OriPos.x;
        pathPoints[2] = -OriPos;
        pathPoints[3] = OriPos;
        pathPoints[3].y = -OriPos.y;
        pathPoints[4] = OriPos;
    }

    public void ShowLight()
    {
        gameObject.SetActive(true);
    }
}
