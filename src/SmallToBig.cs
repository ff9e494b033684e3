/*
 * Each time it is enabled, scales its object from zero to full size over 0.3 seconds, on unscaled
 * time so it plays during a pause.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>作用在界面的根节点上</summary>
public class SmallToBig : MonoBehaviour
{
    private Transform allTF;
    void Awake()
    {
        allTF = transform;
    }

    void OnEnable()
    {
        SetOpenEffect();
    }

    void SetOpenEffect()
    {
        allTF.localScale = Vector3.zero;
        allTF.DOScale(Vector3.one, 0.3f).SetUpdate(true);
    }

}
