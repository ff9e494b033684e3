/*
 * Drives the skin toggle button on the role selection screen. A click logs a page jump when
 * switching away from the classic skin, tells movePlayer to change the skin, and redraws. Update
 * compares the current player index, level and skin-bought flag against the copies that GetValue
 * cached, and redraws when any of them differs. SetShow hides the button, wing and effect for the
 * QiDai player or a locked level. Otherwise it picks the texture, animator, scale and effect from
 * isCurNew, and shows the wing only when the skin is unbought and isCurNew is true.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RoleSelect
{
public class ChangeSkin : MonoBehaviour {

    public RawImage changeBtn;
    public Texture[] skins;
    public Texture normal;
    public RawImage sendWing;
    public Transform texiao;
    int curPlayerI;
    int curPlayerLevel;//等级改变
    bool isBuySkin;//是否有皮肤改变

    void Awake()
    {
        EventTriggerListener.Get(changeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, Change);
    }

    void Change(GameObject _listener, object _args, params object[] _params)
    {
        // The page jump is logged only when isCurNew is false. Player indices other than 0, 1 and
        // 2 leave GoalPage unset.
        if (!Data.self.isCurNew)//如果是老皮肤那么切换新皮肤
        {
            PageLog log;
            log = new PageLog();
            log.type = 2;
            log.OriPage = "经典皮肤";
            if (Data.self.curPlayerI == 0)
            {
                log.GoalPage = "天子剑皮肤";
            }
            else if (Data.self.curPlayerI == 1)
            {
                log.GoalPage = "青龙魂皮肤";
            }
            else if (Data.self.curPlayerI == 2)
            {
                log.GoalPage = "黑武神皮肤";
            }
            log.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(log);
        }
        // The redraw follows the change call, so the button is drawn from the data as it stands
        // after the change.
        UiMgr.Self.roleSelectPanel.movePlayer.ChangeSkin();
        SetShow();
    }

    void OnEnable()
    {
        SetShow();
    }

    void Update()
    {
        // Polls every frame. SetShow refreshes the cached values through GetValue, so the redraw
        // happens once per change and not on every frame.
        if (curPlayerI != Data.self.curPlayerI || 
            curPlayerLevel != (int)Data.self._savePlayers[Data.self.curPlayerI].level ||
            isBuySkin != (bool)Data.self._savePlayers[Data.self.curPlayerI].isBuySkin) 
        {
            SetShow();
        }
    }

    /// <summary>
    /// Caches the three values Update compares against. It must run at the start of SetShow or
    /// Update would redraw on every frame.
    /// </summary>
    void GetValue()
    {
        curPlayerI = Data.self.curPlayerI;
        curPlayerLevel = Data.self._savePlayers[curPlayerI].level;
        isBuySkin = Data.self._savePlayers[curPlayerI].isBuySkin;
    }

    void SetShow()
    {
        GetValue();
        //如果是期待，没有皮肤
        if (curPlayerI == (int)EnumPlayerType.QiDai)
        {
            ShowSendWing(false);
            changeBtn.gameObject.SetActive(false);
            texiao.gameObject.SetActive(false);
        }
        else
        {
            //等级没有解锁
            if (Data.self._savePlayers[curPlayerI].level <= 0)
            {
                ShowSendWing(false);
                changeBtn.gameObject.SetActive(false);
                texiao.gameObject.SetActive(false);
            }
            else
            {
                changeBtn.gameObject.SetActive(true);
                if (!Data.self._savePlayers[curPlayerI].isBuySkin)
                {
                    if (Data.self.isCurNew)
                    {
                        // New skin active: the plain texture at 0.8 scale with the animator and
                        // effect off.
                        changeBtn.texture = normal;
                        ShowSendWing(true);
                        GetComponent<Animator>().enabled = false;
                        changeBtn.rectTransform.localScale = Vector3.one * 0.8f;
                        texiao.gameObject.SetActive(false);
                    }
                    else
                    {
                        // The skin texture is indexed by player index, so skins needs an entry for
                        // each index that reaches this branch.
                        changeBtn.texture = skins[curPlayerI];
                        ShowSendWing(false);
                        GetComponent<Animator>().enabled = true;
                        texiao.gameObject.SetActive(true);
                    }
                }
                else
                {
                    ShowSendWing(false);
                    if (Data.self.isCurNew)
                    {
                        changeBtn.texture = normal;
                        GetComponent<Animator>().enabled = false;
                        changeBtn.rectTransform.localScale = Vector3.one * 0.8f;
                        texiao.gameObject.SetActive(false);
                    }
                    else
                    {
                        changeBtn.texture = skins[curPlayerI];
                        GetComponent<Animator>().enabled = true;
                        texiao.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    void ShowSendWing(bool isShow)
    {
        sendWing.gameObject.SetActive( isShow);
    }
}
}
