/*
 * Each frame reads which pet the middle carousel shows and toggles the fight button and in-fight
 * marker from saved pet levels and savePetI. Clicking saves the shown pet as the fighting pet.
 */
using UnityEngine;

/// <summary>
/// 宠物界面的出战按钮：把当前显示的已拥有宠物设为出战宠物（savePetI）；
/// 显示的宠物已出战时显示出战中标记，未拥有时两者都不显示。
/// </summary>
public class Fight : MonoBehaviour
{
    public GameObject fightBtn;
    public GameObject inFightTF;

    void Awake()
    {
        EventTriggerListener.Get(fightBtn).SetEventHandle(EnumTouchEventType.OnClick, GotoFight);
    }

    void Update()
    {
        int petI = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
        bool isHave = Data.self.savePetLevels[petI] > 0;
        bool isFight = isHave && Data.self.savePetI == petI;
        // SetActive is called only when the state changes, not every frame.
        if (fightBtn.activeSelf != (isHave && !isFight))
            fightBtn.SetActive(isHave && !isFight);
        if (inFightTF.activeSelf != isFight)
            inFightTF.SetActive(isFight);
    }

    public void GotoFight(GameObject _listener, object _args, params object[] _params)
    {
        int petI = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
        // A level of 0 or below means the pet is not owned, so the click does nothing. Otherwise
        // the choice is saved at once.
        if (Data.self.savePetLevels[petI] <= 0)
            return;
        Data.self.savePetI = petI;
        Data.self.SetSaveData();
    }
}
