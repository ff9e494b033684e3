/*
 * Shows a seven-day login reward. Claim progress is stored as a count of claimed days plus the
 * DayOfYear of the last claim. JudegShowSeven opens the panel at most once per calendar day until
 * all rewards are claimed. GetReward grants the next reward in order, advances both saved values,
 * saves, and closes the panel.
 */
using System;
using UnityEngine;

/// <summary>
/// 七日签到：每天可领一次，按顺序领 rewards 中下一天的金币和钻石，七天领完不再弹出。
/// 领取进度存在 PlayerPrefs（saveSevenDayI 已领天数，saveSevenLastDay 上次领取的 DayOfYear）。
/// </summary>
public class Seven : MonoBehaviour
{
    [Serializable]
    public class DayReward
    {
        public int coin;
        public int diamond;
    }
    public DayReward[] rewards;
    public GameObject[] gotMarks;   //每天的已领取标记
    public GameObject get, close;

    void Awake()
    {
        EventTriggerListener.Get(get).SetEventHandle(EnumTouchEventType.OnClick, GetReward);
        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
    }

    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() => { Back(gameObject, null); });
        int dayI = PlayerPrefs.GetInt("saveSevenDayI", 0);
        for (int i = 0; i < gotMarks.Length; i++)
        {
            // The claimed count marks days below it. For example, with 3 claimed, marks 0–2 show
            // and the next claim uses rewards[3].
            gotMarks[i].SetActive(i < dayI);
        }
    }

    void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }

    /// <summary>今天还没领而且七天没领完时打开</summary>
    public void JudegShowSeven()
    {
        // The default of -1 never equals a DayOfYear (1–366), so before any claim the panel opens
        // on the first check.
        if (PlayerPrefs.GetInt("saveSevenDayI", 0) < rewards.Length
            && PlayerPrefs.GetInt("saveSevenLastDay", -1) != DateTime.Now.DayOfYear)
        {
            gameObject.SetActive(true);
        }
    }

    void GetReward(GameObject _listener, object _args, params object[] _params)
    {
        int dayI = PlayerPrefs.GetInt("saveSevenDayI", 0);
        Data.self.saveCoin += rewards[dayI].coin;
        Data.self.saveDiamond += rewards[dayI].diamond;
        // Both values are written before the panel closes, so reopening the same day finds today's
        // DayOfYear and stays closed.
        PlayerPrefs.SetInt("saveSevenDayI", dayI + 1);
        PlayerPrefs.SetInt("saveSevenLastDay", DateTime.Now.DayOfYear);
        Data.self.SetSaveData();
        Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
        gameObject.SetActive(false);
    }

    void Back(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
    }
}
