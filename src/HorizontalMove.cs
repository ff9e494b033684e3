/*
 * Slides its object in sideways each time it is enabled, tweening back to the anchored position
 * recorded in Awake.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>作用在界面的根节点上，奖励界面的打开动画</summary>
public class HorizontalMove : MonoBehaviour
{
    public bool isFromLeft;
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
        float xPos = isFromLeft ? -960 : 960;
        allTF.anchoredPosition3D = new Vector3(xPos, oriPos.y, oriPos.z);
        // The slide starts 960 units left or right with the recorded y and z kept, and
        // SetUpdate(true) lets the 0.3-second move play while time is paused.
        allTF.DOAnchorPos3D(oriPos, 0.3f).SetUpdate(true);
    }

}
