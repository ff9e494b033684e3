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
    private int i;
    private int j;

    // Use this for initialization
    void Start()
    {
        LightImage.DOColor(new Color(255, 255, 255, 1), ColorTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuart);
    }

    void OnEnable()
    {
        intervalCreatTime = Time.time;
        i = 0;
        isShow = false;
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
            if (i < lightTrans.Length)
            {
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightTrans[i].gameObject.SetActive(true);
                    if (i > 0)
                    {
                        lightTrans[i - 1].gameObject.SetActive(false);
                    }
                    i++;
                    intervalCreatTime = Time.time;
                }
            }
            else
            {
                isShow = true;
                isTrans = false;
                i = 0;
            }
        }

        if (isShow && i < lightMask.Length)
        {
            if (Time.time > intervalCreatTime + intervalTime)
            {
                lightMask[i].gameObject.SetActive(true);
                if (i > 0)
                {
                    lightMask[i - 1].gameObject.SetActive(false);
                }
                i++;
                intervalCreatTime = Time.time;
            }
        }
    }
}
