/*
 * Shows the top bar's strength as current/cap, polling Data.self.saveStrength every frame and
 * redrawing only when it changes. The cap is 40 with saveIsVip3 and 20 otherwise, and it is
 * re-read only in Awake and updateStrengthTotal.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顶栏体力：显示 当前体力/上限，上限与 UiMgr 的体力恢复相同（VIP 40，否则 20）。
/// </summary>
public class TopComponent : MonoBehaviour
{
    public static TopComponent self;
    public Text strengthText;

    int strengthTotal;
    int shownStrength = -1;

    void Awake()
    {
        self = this;
        updateStrengthTotal();
    }

    void Update()
    {
        if (shownStrength != Data.self.saveStrength)
            ShowStrength();
    }

    /// <summary>按是否 VIP 重新取体力上限并刷新</summary>
    public void updateStrengthTotal()
    {
        strengthTotal = Data.self.saveIsVip3 ? 40 : 20;
        ShowStrength();
    }

    void ShowStrength()
    {
        shownStrength = Data.self.saveStrength;
        strengthText.text = shownStrength + "/" + strengthTotal;
    }
}
