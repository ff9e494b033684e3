/*
 * Button that opens the strengthen panel. Each frame it lights a tip when the current player can
 * still improve: its level is below the role cap, it owns a weapon other than the first that is
 * between levels 1 and 4, or an unlocked pet is below its max level.
 */
using UnityEngine;

public class StrongBtn : MonoBehaviour
{
    public Transform strong_tipTF;
	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenStrongPanel);
	}


    void Update()
    {
        if (strong_tipTF)
        {
            showStrongTip();
        }
    }

    void showStrongTip()
    {
        // The tip is hidden first and re-shown by the first check that passes; each early return
        // skips the remaining checks.
        strong_tipTF.gameObject.SetActive(false);

        if ((int)Data.self._savePlayers[Data.self.curPlayerI].level < UiMgr.Self.PlayerProperty[Data.self.curPlayerI].RoleMaxlevel)
        {
            strong_tipTF.gameObject.SetActive(true);
            return;
        }

        for (int i = 0; i < Data.self._savePlayers[Data.self.curPlayerI].saveWeapons.Length; i++)
        {
            // Index 0 is skipped, and a weapon counts only when owned, above level 0 and below 5;
            // for example level 4 lights the tip and level 5 does not.
            if ((i != 0) && ((int)Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].weaponLevel > 0) && (bool)Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave
               && (int)Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].weaponLevel < 5)
            {
                strong_tipTF.gameObject.SetActive(true);
                return;
            }
        }


        for (int i = 0; i < Data.self.savePetLevels.Length; i++)
        {
            // upPetCost needs an entry for each pet index; locked pets at level 0 are ignored.
            if ((int)Data.self.savePetLevels[i] > 0 && (int)Data.self.savePetLevels[i] < UiMgr.Self.upPetCost[i].maxLevel)
            {
                strong_tipTF.gameObject.SetActive(true);
                return;
            }
        }
    }


        void OpenStrongPanel(GameObject _listener, object _args, params object[] _params)
	{
		PageLog pageLog = new PageLog();

		pageLog.type = 2;
		// The origin is always logged as the level selection page, whichever screen shows the
		// button.
		pageLog.OriPage = "选关界面";
		pageLog.GoalPage = "变强界面";
		pageLog.remark = UiMgr.Self.uId;

		Logment.self.setPageGoto(pageLog);

		UiMgr.Self.strongPanel.gameObject.SetActive(true);
	}
}
