/*
 * Recomputes which purchase badges show on the role and weapon selection screens each time the
 * object is enabled or SetBagShow is called. Every call first hides all badges. It then shows the
 * super-bag badge if it is unbought and the role panel is active, and the weapon-bag badge if it
 * is unbought and the weapon panel is active, and then checks the Mao, Th and Cz badges. The Vip,
 * Xc and Xg badges are only ever hidden here.
 */
using UnityEngine;

namespace RoleSelect
{
public class BagsCtl : MonoBehaviour {

    public Transform VipTF;
    public Transform MaoTF;
    public Transform XcTF;
    public Transform XgTF;
    public Transform SgTF;
    public Transform WgTF;
    public Transform CzTF;
    public Transform ThTF;
	void OnEnable () {
        SetBagShow();
	}

    public void SetBagShow()
    {
        // Starts at 0, so the first of the last three badges to be shown reaches shownNum 1 and
        // returns at once.
        int shownNum = 0;
        HideAll();
        // These first two checks never return early, so they can show alongside one of the later
        // badges.
        if (!Data.self.saveSuperbigBag && UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            SgTF.gameObject.SetActive(true);
        }
        if (!Data.self.saveWeaponBag && UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            WgTF.gameObject.SetActive(true);
        }

        // Only the first unbought entry out of Mao, Th and Cz is shown, in that order of priority,
        // because each one returns as soon as it is shown. An unassigned Th or Cz badge is passed
        // over.
        if (!Data.self.saveYiMao&& UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            shownNum++;
            MaoTF.gameObject.SetActive(true);
            if (shownNum >= 1)
                return;
        }
   
        if (!Data.self.saveBuyThLib && ThTF && UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            shownNum++;
            ThTF.gameObject.SetActive(true);
            if (shownNum >= 1)
                return;
        }

        if (!Data.self.saveBuyCzLib && CzTF && UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            shownNum++;
            CzTF.gameObject.SetActive(true);
            if (shownNum >= 1)
                return;
        }
    }

    void HideAll()
    {
        VipTF.gameObject.SetActive(false);
        MaoTF.gameObject.SetActive(false);
        XcTF.gameObject.SetActive(false);
        XgTF.gameObject.SetActive(false);
        SgTF.gameObject.SetActive(false);
        WgTF.gameObject.SetActive(false);
        // Th and Cz are null-checked here and in SetBagShow because they may be left unassigned.
        // The other six are used without a check.
        if (ThTF)
        ThTF.gameObject.SetActive(false);
        if (CzTF)
            CzTF.gameObject.SetActive(false);
    }
}
}
