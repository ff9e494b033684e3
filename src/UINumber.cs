/*
 * Floating number shown over a world point. It records the object's world position when shown,
 * drifts the hurtNum child sideways and up, and hides itself after showTime plus deadTime. Every
 * frame it re-projects the stored point through the main camera onto the UI camera at a fixed
 * screen height.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UINumber : MonoBehaviour
{
    /// <summary>
    /// 对应的位置
    /// </summary>
    Vector3 TFScreenPosition;
    Vector3 TFWorldPosition;
    public Image[] NumImage;
    public UiMgr.NumSpriteEnum color;
    public Transform hurtNum;
    Vector3 inithurtNumLocalV3;

    public float showTime;
    public float deadTime;

    public float Xmove;
    public float Ymove;
    float distanceX;

    bool isStarted;

    AnimatorStateInfo CurAnimatorStateInfo;

    void Awake()
    {
        inithurtNumLocalV3 = hurtNum.localPosition;
    }

    void OnEnable()
    {
        // Start already runs SetInit on first activation, so this guard only re-initializes on
        // later enables.
        if (isStarted)
        {
            SetInit();
        }
    }

    void Start()
    {
        isStarted = true;
        SetInit();
    }

    void SetInit()
    {
        TFWorldPosition = transform.position;

        Quaternion q = Player.self.transform.rotation;
        // Any nonzero y in the player's rotation flips the sideways drift.
        distanceX = q.y != 0 ? -Xmove : Xmove;

        // Reset before tweening so each showing starts from the Awake position rather than the
        // previous end point.
        hurtNum.localPosition = inithurtNumLocalV3;
        hurtNum.DOLocalMove(new Vector3(hurtNum.localPosition.x + distanceX, hurtNum.localPosition.y + Ymove, hurtNum.localPosition.z), showTime).SetEase(Ease.OutCubic);

        Tool.SetCoroutine(this, () =>
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }, showTime + deadTime);
    }

    void Update()
    {
        if (Camera.main == null)
        {
            return;
        }
        Vector3 op = Camera.main.WorldToScreenPoint(TFWorldPosition);
        // Only the horizontal position follows the target; height is pinned at 30% of the screen,
        // e.g. 324 px on a 1080-px-high screen.
        op = new Vector3(op.x, Screen.height * 0.3f, op.z);
        op = UiMgr.Self.UICamera.ScreenToWorldPoint(op);
        op.z = 1;
        transform.position = op;
    }

    public void SetImaNum(int num)
    {
        UiMgr.Self.SetImageNumber(num, NumImage, color);
    }
}
