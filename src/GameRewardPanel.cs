/*
 * Shows one reward icon in a popup, pops it in with a scale tween, then closes the panel after a
 * delay and runs a stored callback. Callers first call setSuiPianReward or setRewardItem, which
 * reset through setInit and record temp_type. They may then set a callback with setSpMoveTF or
 * setPlayerOverAction, and finally activate the panel. OnEnable picks the sequence from that
 * state: fragments with a target fly to it before closing, XGZB shows a robot for three seconds,
 * and showGBHTAni switches to a separate animation that deactivates this object after 1.7 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>公共奖励界面(碎片、钻石，美人鱼号，卷轴卡，超级宝箱)</summary>
public class GameRewardPanel : MonoBehaviour
{
    public Transform gamerewardTF;
    public Transform rewardTF;
    public Transform reward_itemTF;
    public Transform text_rewardTF;
    public Transform reward_LightTF;
    public Texture[] img_SP;
    public Transform ani_htTF;
    public AudioClip sound_ht;
    public Transform XGZBTF;

    /// <summary>
    /// Local position of rewardTF, recorded in Start; setInit uses it to undo the move left by a
    /// fragment fly-out.
    /// </summary>
    private Vector3 initPoint;
    private bool isStarted;
    /// <summary>
    /// The reward chosen by the last setup call, read when the panel is enabled and again when it
    /// closes; it keeps its value until the next setup call.
    /// </summary>
    private Temp_reward temp_type;
    /// <summary>
    /// Fly-out target for fragments; null means the panel closes in place.
    /// </summary>
    private Transform spMoveTF;
    /// <summary>
    /// Runs after the panel closes; setInit clears it, so setSpMoveTF or setPlayerOverAction must
    /// be called after the reward setter, not before.
    /// </summary>
    private Action moveaction;
    /// <summary>
    /// Callback for the ht animation only; setInit does not clear it.
    /// </summary>
    private Action action;
    public enum Temp_reward
    {
        SP, ZS, CWQQG, JB, HLGLD, PetFood, XGZB,BLWING
    };
    /// <summary>
    /// Captures the resting position once so setInit can put rewardTF back after a fly-out tween
    /// has moved it; until then rewardTF has not moved and setInit leaves it where it is.
    /// </summary>
    void Start()
    {
        initPoint = new Vector3(rewardTF.transform.localPosition.x, rewardTF.transform.localPosition.y, rewardTF.transform.localPosition.z);
        isStarted = true;
    }
    void OnEnable()
    {
        UiMgr.Self.PlayAfterBuy();
        // The ht check comes first because showGBHTAni turns ani_htTF on, while every reward
        // setter turns it off through setInit, so only one branch can match.
        if (ani_htTF.gameObject.activeSelf)
        {
            // After 1.7 seconds GBHTAni deactivates this object itself, while the other branches
            // deactivate UiMgr.Self.gamerewardPanel.
            Tool.SetCoroutine(this, () =>
            {
                GBHTAni();
            }, 1.7f, true);
        }
        else if (temp_type == Temp_reward.XGZB)
        {
            StartCoroutine(showXGZBAni());
        }
        else
        {
            StartCoroutine(initAction());
        }
    }

    /// <summary>初始化</summary>
    public void setInit()
    {
        // Hides every item icon so that only the one the caller turns on afterwards is visible.
        for (int i = 0; i < reward_itemTF.childCount; i++)
            reward_itemTF.GetChild(i).gameObject.SetActive(false);

        // Start may not have run before the first setup call, so the position is restored only
        // once initPoint has been captured.
        if (isStarted)
            rewardTF.transform.localPosition = new Vector3(initPoint.x, initPoint.y, initPoint.z);
        spMoveTF = null;
        moveaction = null;
        gamerewardTF.gameObject.SetActive(false);
        ani_htTF.gameObject.SetActive(false);
        // The light is on by default; the XGZB and BLWING cases turn it off again.
        reward_LightTF.gameObject.SetActive(true);
    }

    /// <summary>奖励文本</summary>
    public void setText(string text)
    {
        if (text_rewardTF)
            text_rewardTF.gameObject.GetComponent<Text>().text = text;
    }

    /// <summary>碎片</summary>
    public void setSuiPianReward(Data.Temp_SP type)
    {
        setInit();
        gamerewardTF.gameObject.SetActive(true);
        temp_type = Temp_reward.SP;
        Transform gift = reward_itemTF.FindChild("suipian"); //碎片图标
        gift.gameObject.SetActive(true);
        // The texture index is the numeric value of the enum, so img_SP needs one entry per
        // Data.Temp_SP value, in enum order.
        gift.gameObject.GetComponent<RawImage>().texture = img_SP[(int)type];
    }

    /// <summary>设置奖励道具</summary>
    public void setRewardItem(Temp_reward type)
    {
        setInit();
        gamerewardTF.gameObject.SetActive(true);
        temp_type = type;
        switch (type)
        {
            case Temp_reward.ZS:
                reward_itemTF.FindChild("zuanshi").gameObject.SetActive(true);
                break;
            case Temp_reward.CWQQG:
                reward_itemTF.FindChild("QQCWG").gameObject.SetActive(true);
                break;
            case Temp_reward.JB:
                reward_itemTF.FindChild("jinbi").gameObject.SetActive(true);
                break;
            case Temp_reward.HLGLD:
                reward_itemTF.FindChild("XCWQ").gameObject.SetActive(true);
                break;
            case Temp_reward.PetFood:
                reward_itemTF.FindChild("petfood").gameObject.SetActive(true);
                break;
            case Temp_reward.XGZB:
                reward_itemTF.FindChild("XGZB").gameObject.SetActive(true);
                reward_LightTF.gameObject.SetActive(false);
                break;
            case Temp_reward.BLWING:
                reward_itemTF.FindChild("wing").gameObject.SetActive(true);
                reward_LightTF.gameObject.SetActive(false);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Same pop as in initAction, but SetUpdate(true) runs the tweens on unscaled time, so they
    /// still play while Time.timeScale is 0.
    /// </summary>
    void SetRewardTFAppear()
    {
        // The icon starts at scale 0.2, overshoots to 2.2 in 0.4 seconds, then settles to 2 in 0.2
        // seconds.
        rewardTF.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        rewardTF.DOScale(new Vector3(2.2f, 2.2f, 2.2f), 0.4f).OnComplete(() =>
          {
              rewardTF.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetUpdate(true);
          }).SetUpdate(true);
    }

    /// <summary>
    /// Unscaled-time version of the close step in initAction; here moveaction runs only after a
    /// fly-out.
    /// </summary>
    void SetRewardTFHide()
    {
        // Only fragments (Temp_reward.SP) fly to spMoveTF, and only when a target was given.
        if (temp_type == Temp_reward.SP && spMoveTF)
        {
            rewardTF.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f).SetUpdate(true);
            rewardTF.DOMove(spMoveTF.position, 0.2f).OnComplete(() =>
            {
                UiMgr.Self.gamerewardPanel.gameObject.SetActive(false);
                if (moveaction != null)
                    moveaction();
            }).SetUpdate(true);
        }
        else
            UiMgr.Self.gamerewardPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pops the icon in, holds it, then closes the panel; these tweens and the wait use scaled
    /// time.
    /// </summary>
    IEnumerator initAction()
    {
        rewardTF.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        rewardTF.DOScale(new Vector3(2.2f, 2.2f, 2.2f), 0.4f).OnComplete(() =>
        {
            rewardTF.DOScale(new Vector3(2f, 2f, 2f), 0.2f);
        });
        // The wait starts together with the 0.6-second pop, so the icon rests at scale 2 for about
        // 1.4 seconds.
        yield return new WaitForSeconds(2f);

        if (temp_type == Temp_reward.SP && spMoveTF)
        {
            rewardTF.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f);
            // Moves to the target's world position; the panel is deactivated and the callback run
            // only when the 0.2-second move completes.
            rewardTF.DOMove(spMoveTF.position, 0.2f).OnComplete(() =>
            {
                UiMgr.Self.gamerewardPanel.gameObject.SetActive(false);
                if (moveaction != null)
                    moveaction();
            });
        }
        else
        {
            UiMgr.Self.gamerewardPanel.gameObject.SetActive(false);
            if (moveaction != null) moveaction();
        }
    }

    /// <summary>
    /// Call this after setSuiPianReward, because its setInit would clear both values.
    /// </summary>
    public void setSpMoveTF(Transform trans, Action action)
    {
        spMoveTF = trans;
        moveaction = action;
    }

    public void showGBHTAni(Action _action)
    {
        setInit();
        Data.self.SetPlaySpeakAC(sound_ht);//声音
        ani_htTF.gameObject.SetActive(true);
        action = _action;
    }

    void GBHTAni()
    {
        gameObject.SetActive(false);
        if (action != null)
            action();
    }
    /// <summary>弹出奖励界面设置完成后的动作</summary>
    public void setPlayerOverAction(Action _action)
    {
        // Overwrites any callback stored by setSpMoveTF.
        moveaction = _action;
    }

    /// <summary>显示蟑螂龙皮甲奖励界面动画</summary>
    IEnumerator showXGZBAni()
    {
        // XGZBTF must carry a UIPlayers component.
        XGZBTF.GetComponent<UIPlayers>().ShowRobot();
        yield return new WaitForSeconds(3f);
        UiMgr.Self.gamerewardPanel.gameObject.SetActive(false);
        if (moveaction != null) moveaction();
    }
}
