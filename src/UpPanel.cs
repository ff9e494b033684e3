/*
 * Popup that presents the current character's fighting power after an upgrade. First the power
 * digits roll in one by one. Then, if the new power crossed a threshold the old power had not
 * reached, a two-digit exceed figure replaces the big power display, and the panel closes itself.
 * showUp sets the advance flag and activates the object, and OnEnable then computes the digits and
 * starts the sequence. Update advances the power, exceed and star steps on unscaled time, so they
 * run while the game is paused. OnDisable resets the state and stores current powers as the
 * baseline for the next comparison.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpPanel : MonoBehaviour
{
    public RectTransform[] powerNumIma;
    public RectTransform[] exceedNumIma;
    public RectTransform[] lightSatrs;
    public RectTransform upIma;
    public RectTransform left;
    public RectTransform right;
    public RectTransform win;
    public Transform successEffect;
    public Transform exceedPanel;
    public Transform bigPower;
    public Image[] bigPowerIma;

    public AudioClip starBomb;

    /// <summary>
    /// Read in order by showRolePower, which stops at the first entry above the current power, so
    /// entries must be sorted by ascending power.
    /// </summary>
    public Exceed[] exceedPlayerNum;

    int rolePower;
    float intervalShowTime;
    float fontIntervalShowTime;
    List<int> powerNumber = new List<int>();
    List<int> exceedNumber = new List<int>();

    bool isShowAdvance;
    bool showPlayerPower;
    bool showPlayerExceedNum;

    bool canShowExceed;

    int showStarNum;

    [SerializeField]
    public float intervalTime = 0.2f;
    /// <summary>
    /// Shared step index for the power digits and then the exceed digits; each sequence resets it
    /// to 0 when done.
    /// </summary>
    int showNum;

    [System.Serializable]
    public class Exceed
    {
        public int power;
        public int playerNum;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // The success effect and the side images appear 0.2 s after enabling, measured on unscaled
        // time.
        StartCoroutine(ShowUp());

        intervalShowTime = Tool.unscaledTime;
        fontIntervalShowTime = Tool.unscaledTime;
        // Digits must be computed before showPlayerPower lets Update start rolling them.
        showRolePower();
        showPlayerPower = true;
        showBigPower();
    }

    public void showUp(bool isAdvance)
    {
        isShowAdvance = isAdvance;
        // The up image is shown only for a plain upgrade; an advance lights the stars in showFont
        // instead.
        if (isShowAdvance == false)
        {
            upIma.gameObject.SetActive(true);
        }
        else
        {
            upIma.gameObject.SetActive(false);
        }
        // If the object is already active, this does not rerun OnEnable, so no new sequence
        // starts.
        gameObject.SetActive(true);
    }

    void showRolePower()
    {
        rolePower = UiMgr.Self.playerStats[Data.self.curPlayerI].FightingPower;
        // Splits the power into four digits, e.g. 2345 gives 2, 3, 4, 5; the four slots cover
        // values up to 9999.
        int firstNum = rolePower / 1000;
        int secondNum = (rolePower % 1000) / 100;
        int thirdNum = ((rolePower % 1000) % 100) / 10;
        int fourthNum = ((rolePower % 1000) % 100) % 10;
        powerNumber.Clear();
        powerNumber.Add(firstNum);
        powerNumber.Add(secondNum);
        powerNumber.Add(thirdNum);
        powerNumber.Add(fourthNum);

        int tempExceed = 0;

        // The last threshold crossed decides. With thresholds 1000→10 and 2000→25, going from 1500
        // to 2200 gives 25. Going from 900 to 1200 gives 10, and the loop stops at 2000. A
        // threshold the old power had already reached sets 0.
        for (int i = 0; i < exceedPlayerNum.Length; i++)
        {
            if (rolePower >= exceedPlayerNum[i].power)
            {
                if (UiMgr.Self.playerOldPower[Data.self.curPlayerI] < exceedPlayerNum[i].power)
                {
                    tempExceed = exceedPlayerNum[i].playerNum;
                }
                else
                {
                    tempExceed = 0;
                }
            }
            else
            {
                break;
            }
        }

        if (tempExceed != 0)
        {
            canShowExceed = true;
            exceedNumber.Clear();
            // Two slots hold counts up to 99, e.g. 25 becomes 2 and 5.
            int tens = tempExceed / 10;
            int ones = tempExceed % 10;
            exceedNumber.Add(tens);
            exceedNumber.Add(ones);
        }
        else
        {
            canShowExceed = false;
            exceedNumber.Clear();
        }
    }

    IEnumerator ShowUp()
    {
        float tempTime = Tool.unscaledTime + 0.2f;
        while (Tool.unscaledTime < tempTime)
        {
            yield return null;
        }
        successEffect.gameObject.SetActive(true);

        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (showPlayerPower == true)
        {
            showPlayerPowerNum();
        }

        if (showPlayerExceedNum == true && canShowExceed == true)
        {
            showExceedPlayerNum();
        }

        if (isShowAdvance == true)
        {
            showFont();
        }
    }

    void showFont()
    {
        // Lights one star per intervalTime, each with a screen shake if a camera manager exists
        // and an effect sound. Lit stars stay on until OnDisable.
        if (showStarNum < lightSatrs.Length && Tool.unscaledTime > fontIntervalShowTime + intervalTime)
        {
            lightSatrs[showStarNum].gameObject.SetActive(true);
            showStarNum++;
            fontIntervalShowTime = Tool.unscaledTime;

            if (CameraMgr.self)
            {
                CameraMgr.self.shakeScreen();
            }

            Data.self.SetPlayEffectAC(starBomb);
        }
    }

    void showPlayerPowerNum()
    {
        if (showNum < powerNumIma.Length)
        {
            if (Tool.unscaledTime > intervalShowTime + intervalTime)
            {
                RectTransform tempRect = powerNumIma[showNum];
                int tempNum = powerNumber[showNum];
                // Only a zero in the first slot is hidden, e.g. 0850 shows as 850.
                if (showNum == 0 && tempNum == 0)
                {
                    tempRect.gameObject.SetActive(false);
                }
                else
                {
                    tempRect.gameObject.SetActive(true);
                }

                tempRect.anchoredPosition3D = new Vector3(0, 0, 0);
                // Each slot rolls up 270 units, then snaps back and settles at its digit times 30,
                // e.g. 7 ends at 210. SetUpdate(true) keeps the tweens running when timeScale is
                // 0.
                tempRect.DOAnchorPos3D(new Vector3(0, 270f, 0), intervalTime).SetLoops(1, LoopType.Yoyo).SetUpdate(true).OnComplete(() =>
                {
                    tempRect.anchoredPosition3D = new Vector3(0, 0, 0);
                    tempRect.DOAnchorPos3D(new Vector3(0, tempNum * 30, 0), intervalTime).SetUpdate(true);
                });


                showNum++;
                intervalShowTime = Tool.unscaledTime;
            }
        }
        else
        {
            showNum = 0;
            showPlayerPower = false;
            if (canShowExceed)
            {
                // Pushes the first exceed step about one second later; it also waits 0.3 s past
                // this timer.
                intervalShowTime += 1;
                showPlayerExceedNum = true;
            }
            else
            {
                // With no exceed figure, the panel closes one second after the last digit.
                StartCoroutine(ClosePanel(1.0f));
            }
        }
    }

    void showExceedPlayerNum()
    {
        if (showNum < exceedNumber.Count)
        {
            if (Tool.unscaledTime > intervalShowTime + 0.3f)
            {
                // Only on the first exceed step, while big power is still visible, does the exceed
                // panel replace it with a fade.
                if (bigPower.gameObject.activeSelf)
                {
                    exceedPanel.gameObject.SetActive(true);
                    hideBigpower();
                }

                RectTransform tempERect = exceedNumIma[showNum];
                int tempENum = exceedNumber[showNum];
                if (showNum == 0 && tempENum == 0)
                {
                    tempERect.gameObject.SetActive(false);
                }
                else
                {
                    tempERect.gameObject.SetActive(true);
                }

                tempERect.anchoredPosition3D = new Vector3(0, 0, 0);
                tempERect.DOAnchorPos3D(new Vector3(0, 270f, 0), 0.3f).SetLoops(1, LoopType.Yoyo).SetUpdate(true).OnComplete(() =>
                {
                    tempERect.anchoredPosition3D = new Vector3(0, 0, 0);
                    tempERect.DOAnchorPos3D(new Vector3(0, tempENum * 30, 0), 0.3f).SetUpdate(true);
                });


                showNum++;
                intervalShowTime = Tool.unscaledTime;
            }
        }
        else
        {
            showNum = 0;
            showPlayerExceedNum = false;
            // The exceed figure stays on screen for two seconds before closing.
            StartCoroutine(ClosePanel(2.0f));
        }
    }

    IEnumerator ClosePanel(float delay)
    {
        // Counts unscaled time so the panel closes even when timeScale is 0. Deactivating the
        // object then triggers OnDisable.
        float endTime = Tool.unscaledTime + delay;
        while (Tool.unscaledTime < endTime)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }

    void showBigPower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            // Restores the full alpha that hideBigpower faded out, so a reopened panel is visible
            // again.
            bigPowerIma[i].color = new Color(255, 255, 255, 1);
        }

        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().color = new Color(255, 255, 255, 1);
            }
        }

        bigPower.gameObject.SetActive(true);
    }

    void hideBigpower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            // Each image's fade completion deactivates bigPower, so it turns off after 0.2 s.
            bigPowerIma[i].DOColor(new Color(255, 255, 255, 0), 0.2f).SetUpdate(true).OnComplete(() =>
            {
                bigPower.gameObject.SetActive(false);
            });
        }

        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().DOColor(new Color(255, 255, 255, 0), 0.2f).SetUpdate(true);
            }
        }
    }
    void OnDisable()
    {
        successEffect.gameObject.SetActive(false);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        for (int i = 0; i < UiMgr.Self.playerStats.Length; i++)
        {
            // This sets a new baseline: the next showing only reports thresholds crossed after
            // this one.
            UiMgr.Self.playerOldPower[i] = UiMgr.Self.playerStats[i].FightingPower;
        }
        for (int i = 0; i < lightSatrs.Length; i++)
        {
            lightSatrs[i].gameObject.SetActive(false);
        }
        showStarNum = 0;
        showNum = 0;
        showPlayerExceedNum = false;
        isShowAdvance = false;
        exceedPanel.gameObject.SetActive(false);
    }
}
