/*
 * Death screen that pauses the game while shown and pushes one entry each onto UiMgr's UiPos and
 * PanelAction lists, popping them when hidden. On enable it decides whether the revive button
 * shows, from the revive count, the VIP flag and the RMB display switch. Revive hands off to the
 * VIP panel. BeStrong logs a page jump and opens role selection over this panel. GiveUp, which the
 * back key also triggers, runs the teardown coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 关卡中死亡界面（没有 VIP 复活次数时由 Player 打开）。本局第一次死亡时可购买至尊VIP复活
/// （VIPPanel 关闭时复活）；我要变强打开选人界面；放弃则经 "Clear" 场景回到选人界面。
/// </summary>
public class DeadTop : MonoBehaviour
{
    public DeadPanel deadPanel;

    void Awake()
    {
        // Handlers are bound once in Awake, so enabling the panel again does not add duplicate
        // listeners.
        EventTriggerListener.Get(deadPanel.revive).SetEventHandle(EnumTouchEventType.OnClick, Revive);
        EventTriggerListener.Get(deadPanel.strong).SetEventHandle(EnumTouchEventType.OnClick, BeStrong);
        EventTriggerListener.Get(deadPanel.giveUp).SetEventHandle(EnumTouchEventType.OnClick, GiveUp);
    }

    void OnEnable()
    {
        TimeScale.SetPause(true);
        UiMgr.Self.UiPos.Add(LogUiPos.dead);
        // The last PanelAction entry is what the back key runs, so back acts as give up here;
        // OnDisable pops the last entry, so pushes and pops must stay paired.
        UiMgr.Self.PanelAction.Add(() => { GiveUp(gameObject, null); });
        // 记录 游戏界面→死亡界面（UiPos 已是 dead）
        Data.self.SetDeathLog();

        // 本局还没复活过才算第一次死亡，只有这时买VIP能复活（见 VIPPanel.OnDisable）
        Data.self.saveIsFirstDead = Data.self.curReviveNum == 0;
        // 复活和礼包都是人民币购买，渠道不允许时不显示
        deadPanel.revive.SetActive(UiMgr.Self.isShowRMBAfterDead && Data.self.saveIsFirstDead && !Data.self.saveIsVip3);
        // The pet bag is also paid, so it follows only the RMB switch, not the first-death rule.
        deadPanel.sg_petbagTF.gameObject.SetActive(UiMgr.Self.isShowRMBAfterDead);

        UiMgr.Self.ShowGift(true);
    }

    void OnDisable()
    {
        // The Count guards keep a pop from throwing when the lists are already empty.
        if (UiMgr.Self.UiPos.Count >= 1)
            UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        // Unpausing here covers every way the panel closes, including the VIP revive path.
        TimeScale.SetPause(false);
    }

    /// <summary>打开至尊VIP；购买成功后 VIPPanel 关闭时隐藏本界面并复活</summary>
    void Revive(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        UiMgr.Self.vipPanel.openPanel(false);
    }

    void BeStrong(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[0]);
        PageLog log = new PageLog();
        log.type = 2;
        log.OriPage = "死亡界面";
        log.GoalPage = "选人界面";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);
        UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
    }

    void GiveUp(GameObject _listener, object _args, params object[] _params)
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
        StartCoroutine(StartGoBackRole());
    }

    /// <summary>与胜利界面返回相同：结束本局，载入 "Clear" 场景后关闭游戏界面，打开选人界面</summary>
    IEnumerator StartGoBackRole()
    {
        Data.self.isGameOver = true;
        UiMgr.Self.loadPanel.gameObject.SetActive(true);
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        // Pooled objects are hidden before the load, and panels are switched only after the Clear
        // scene finishes loading.
        yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
        // Hiding this panel runs OnDisable, which unpauses and pops this panel's UiPos and
        // PanelAction entries.
        gameObject.SetActive(false);
        UiMgr.Self.gamePanel.gameObject.SetActive(false);
        UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
    }
}
