/*
 * Runs step-by-step tutorials. Each TeachEnum selects an inspector-set array of TeachStage, and
 * each stage lifts some UI objects under this panel, tweens a pointing hand to the first of them,
 * shows explanation text and can pause time. SetStartTeach begins or restarts a sequence, and
 * SetCheckAndNextTeach advances it when the caller reports the matching TeachEnum.
 * SetHideLastTeach puts the current stage's objects back and hides the panel. Hiding a stage
 * restores parent, scale and sibling order, and unpauses if that stage paused. curStageI,
 * curTeachEnum and isTeaching carry progress between calls.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TeachPanel : MonoBehaviour
{

    public RectTransform BgRTF, HandParentRTF, HandRTF;
    public DoScale handDoScale;
    public DoMoveRect handDoMoveRectDown;
    public DoMoveRect handDoMoveRectUp;
    public Text explainText;
    public TeachStage[] gameTeachStages, AttackTeachStages, skill1TeachStages, skill2TeachStages, petTeachStages,
        startTeachStages, playerUpTeachStages, weaponUpTeachStages,
        secondCapterTeachStages, WeaponFreeAdvanceTeachStages, WingExperienceTeachStages, DeadTeachStages,
        ResurgenceTeachStages,TeachMarsTeachStages;
    /// <summary>
    /// Array picked by the last SetStartTeach. The other two entry points index into it without
    /// selecting again.
    /// </summary>
    TeachStage[] curTeachStages;
    public enum TeachEnum { Game, NormalAttack, Skill1, Skill2, Pet, Start, PlayerUp, WeaponUp, SecondCapter, WeaponFreeAdvance, WingExperience, Dead, Resurgence,TeachMars }
    public enum HandEnum { Click, Drag }
    public enum ExplainEnum { Top, Middle, Bottom }
    [Header("教学手指下说明面板")]
    public Transform explainTF;
    [System.NonSerialized]
    public int curStageI;
    [System.NonSerialized]
    public TeachEnum curTeachEnum;
    [System.NonSerialized]
    public bool isTeaching;
    Transform thisTF;
    /// <summary>
    /// Hand start position captured in Awake, and every stage tweens the hand from here.
    /// </summary>
    Vector3 initHandTFV3;
    [System.Serializable]
    public class TeachStage
    {
        public TeachMove[] _teachMoves;
        public string ExplainString;
        public ExplainEnum _explainEnum;
        public HandEnum _handEnum;
        public bool FingerUp;
        public bool isPause;
        public bool isHideexplainTF;
    }
    [System.Serializable]
    public class TeachMove
    {
        public Transform TeachTF, OriginalTopTF, OriginalParentTF, TargetTopTF;
    }
    public Transform Upfinger, Downfinger;
    void Awake()
    {
        thisTF = transform;
        initHandTFV3 = HandParentRTF.position;
    }
    /// <summary>
    /// The hand stays hidden until a stage is shown. If the game panel is active, its three move
    /// setters are called on every enable.
    /// </summary>
    void OnEnable()
    {
        HandParentRTF.gameObject.SetActive(false);
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            UiMgr.Self.gamePanel.SetJoySticMove();
            UiMgr.Self.gamePanel.SetRunAttackMove();
            UiMgr.Self.gamePanel.SetAttackMove();
        }
    }
    public void SetStartTeach(TeachEnum teachEnum)
    {
        // While teaching, a call for the same TeachEnum restarts at stage 0 and a call for a
        // different one is ignored, so only one tutorial runs at a time.
        if (isTeaching)
        {
            if (curTeachEnum == teachEnum)
            {
                curStageI = 0;
            }
            else
            {
                return;
            }
        }
        else
        {
            curTeachEnum = teachEnum;
            curStageI = 0;
            isTeaching = true;
        }
        switch (teachEnum)
        {
            case TeachEnum.Game:
                curTeachStages = gameTeachStages;
                break;
            case TeachEnum.NormalAttack:
                curTeachStages = AttackTeachStages;
                break;
            case TeachEnum.Skill1:
                curTeachStages = skill1TeachStages;
                break;
            case TeachEnum.Skill2:
                curTeachStages = skill2TeachStages;
                break;
            case TeachEnum.Pet:
                curTeachStages = petTeachStages;
                break;
            case TeachEnum.Start:
                curTeachStages = startTeachStages;
                break;
            case TeachEnum.PlayerUp:
                curTeachStages = playerUpTeachStages;
                break;
            case TeachEnum.WeaponUp:
                curTeachStages = weaponUpTeachStages;
                break;
            case TeachEnum.SecondCapter:
                curTeachStages = secondCapterTeachStages;
                break;
            case TeachEnum.WeaponFreeAdvance:
                curTeachStages = WeaponFreeAdvanceTeachStages;
                break;
            case TeachEnum.WingExperience:
                curTeachStages = WingExperienceTeachStages;
                break;
            case TeachEnum.Dead:
                curTeachStages = DeadTeachStages;
                break;
            case TeachEnum.Resurgence:
                curTeachStages = ResurgenceTeachStages;
                break;
            case TeachEnum.TeachMars:
                curTeachStages = TeachMarsTeachStages;
                break;
            default:
                return;
        }

        // An empty stage array ends the tutorial at once: isTeaching becomes false and the panel
        // hides.
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Advances only when a tutorial is running and teachEnum matches it. The previous stage is
    /// hidden before the next is shown. Example: with 3 stages at stage 2, curStageI becomes 3,
    /// stage 2 is hidden and the tutorial ends.
    /// </summary>
    public void SetCheckAndNextTeach(TeachEnum teachEnum)
    {
        if (isTeaching)
        {
            if (teachEnum == curTeachEnum)
            {
                curStageI++;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        SetHideTeach(curTeachStages[curStageI - 1]);
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the current stage without advancing, so curStageI and isTeaching keep their values.
    /// </summary>
    public void SetHideLastTeach()
    {
        SetHideTeach(curTeachStages[curStageI]);
        gameObject.SetActive(false);
    }
    void SetHideTeach(TeachStage teachStage)
    {
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
            // SetParent keeps the world position, so the object returns to its old parent where it
            // currently sits, and its scale is reset to 1.
            teachStage._teachMoves[i].TeachTF.SetParent(teachStage._teachMoves[i].OriginalParentTF);
            teachStage._teachMoves[i].TeachTF.localScale = Vector3.one;
            if (teachStage._teachMoves[i].OriginalTopTF == null)
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            }
            else
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].OriginalTopTF.GetSiblingIndex() + 1);
            }
        }
        if (teachStage.isPause)
        {
            TimeScale.SetPause(false);
        }
    }
    void SetShowCurTeach(TeachStage teachStage)
    {
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
            // Reparenting keeps the world position by default, which the hand target below relies
            // on.
            teachStage._teachMoves[i].TeachTF.SetParent(thisTF);
            if (i == 0)
            {
                Vector3 handTargetV3 = teachStage._teachMoves[i].TeachTF.position;
                // Only x and y come from the target, and z stays the hand's own.
                handTargetV3.z = HandParentRTF.position.z;
                HandParentRTF.position = initHandTFV3;
                // SetUpdate(true) makes the 0.3 second tween run independently of Time.timeScale.
                HandParentRTF.DOMove(handTargetV3, 0.3f).SetUpdate(true);
                HandParentRTF.gameObject.SetActive(true);
            }
            if (teachStage._teachMoves[i].TargetTopTF == null)
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            }
            else
            {
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].TargetTopTF.GetSiblingIndex() + 1);
            }
        }
        if (!teachStage.isHideexplainTF)
        {
            explainTF.gameObject.SetActive(true);
            explainText.text = teachStage.ExplainString;
            // Explanation panel local y: Top 150, Middle -50, Bottom -220.
            switch (teachStage._explainEnum)
            {
                case ExplainEnum.Top:
                    explainTF.localPosition = new Vector3(0, 150, 0);
                    break;
                case ExplainEnum.Middle:
                    explainTF.localPosition = new Vector3(0, -50, 0);
                    break;
                case ExplainEnum.Bottom:
                    explainTF.localPosition = new Vector3(0, -220, 0);
                    break;
            }
        }
        else
        {
            explainTF.gameObject.SetActive(false);
        }
        if (teachStage.FingerUp)
        {
            Upfinger.gameObject.SetActive(true);
            Downfinger.gameObject.SetActive(false);
        }
        else
        {
            Upfinger.gameObject.SetActive(false);
            Downfinger.gameObject.SetActive(true);
        }
        switch (teachStage._handEnum)
        {
            // Click keeps the hand at full scale with the scale pulse on and turns off the move
            // tween of the shown finger. Drag does the reverse at 0.65 scale. The other finger's
            // move tween keeps whatever state an earlier stage left.
            case HandEnum.Click:
                HandRTF.localPosition = new Vector3(20, -53, 0);
                HandParentRTF.localScale = Vector3.one;
                handDoScale.enabled = true;
                if (teachStage.FingerUp)
                {
                    handDoMoveRectUp.enabled = false;
                }
                else
                {
                    handDoMoveRectDown.enabled = false;
                }
                break;
            case HandEnum.Drag:
                // Drag shrinks the hand to 0.65; the Click branch sets it back to 1.
                HandParentRTF.localScale = new Vector3(0.65f, 0.65f, 1);
                handDoScale.enabled = false;
                if (teachStage.FingerUp)
                {
                    handDoMoveRectUp.enabled = true;
                }
                else
                {
                    handDoMoveRectDown.enabled = true;
                }
                break;
        }
        if (teachStage.isPause)
        {
            TimeScale.SetPause(true);
        }
    }
}
