/*
 * Animates a start button: on every enable it slides to local x 0 over one second, then lights the
 * lightTrans images one after another, then the lightMask images. Meanwhile, a looping color tween
 * started in Start pulses LightImage. Update drives both light sequences with one shared index and
 * timer, and each step shows the current image and hides the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartBtnMove : MonoBehaviour
{
    public Image[] lightTrans;
    public Image[] lightMask;
    public Image LightImage;
    private float intervalCreatTime;
    [SerializeField]
    public float intervalTime = 0.1f;
    public float ColorTime;

    private bool isTrans;
    private bool isShow;
    private int lightIndex;
    private int j;

    // Use this for initialization
    void Start()
    {
        // The loop count of -1 repeats back and forth forever, so this tween is started once here
        // rather than on each enable.
        LightImage.DOColor(new Color(255, 255, 255, 1), ColorTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuart);
    }

    void OnEnable()
    {
        intervalCreatTime = Time.time;
        lightIndex = 0;
        isShow = false;
        // The light sequence waits for this slide. Because the timer was set at enable, the first
        // lightTrans image appears on the first frame after the one-second move.
        transform.DOLocalMoveX(0, 1).OnComplete(() =>
        {
            isTrans = true;
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (isTrans)
        {
            if (lightIndex < lightTrans.Length)
            {
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightTrans[lightIndex].gameObject.SetActive(true);
                    if (lightIndex > 0)
                    {
                        lightTrans[lightIndex - 1].gameObject.SetActive(false);
                    }
                    lightIndex++;
                    intervalCreatTime = Time.time;
                }
            }
            else
            {
                // The last lightTrans image stays on. The index and flags hand over to the mask
                // sequence, which keeps the running timer, so the first mask shows one interval
                // after the last light.
                isShow = true;
                isTrans = false;
                lightIndex = 0;
            }
        }

        // Runs until every mask has been shown once; nothing restarts it until the next OnEnable.
        if (isShow && lightIndex < lightMask.Length)
        {
            if (Time.time > intervalCreatTime + intervalTime)
            {
                lightMask[lightIndex].gameObject.SetActive(true);
                if (lightIndex > 0)
                {
                    lightMask[lightIndex - 1].gameObject.SetActive(false);
                }
                lightIndex++;
                intervalCreatTime = Time.time;
            }
        }
    }
}
