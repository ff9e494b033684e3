/*
 * Each time it is enabled, starts its object at y 540 (from top) or -540 and tweens it over 0.3
 * seconds, unscaled, back to the anchored position from Awake.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>作用在界面的根节点上，竖着飞入</summary>
public class VerticalMove : MonoBehaviour
{
    public bool isFromTop;
    private RectTransform allTF;
    private Vector3 oriPos;
    void Awake()
    {
        allTF = GetComponent<RectTransform>();
        oriPos = allTF.anchoredPosition3D;
    }

    void OnEnable()
    {
        SetOpenEffect();
    }

    void SetOpenEffect()
    {
        float yPos = isFromTop ? 540 : -540;
        allTF.anchoredPosition3D = new Vector3(oriPos.x, yPos, oriPos.z);
        allTF.DOAnchorPos3D(oriPos, 0.3f).SetUpdate(true);
    }

}
