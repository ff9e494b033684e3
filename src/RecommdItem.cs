/*
 * Shows a popup for buying one pet. showRecommdItem fills the name, price and skill texts for a
 * pet index from the table keyed by that pet's sdk id, shows that pet's model and opens the panel.
 * While it is enabled, time is paused and a close action sits on UiMgr.Self.PanelAction. The buy
 * button pays with the pet's sdk id, and the callback saves the pet as selected, may add revives
 * and may spawn the pet.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommdItem : MonoBehaviour {
    public Text NameText;
    public Text skillText;
    public Text PriceText;
    public GameObject[] Pets;
    public Text BuyPrice;
    int PetI;

    public GameObject close;
    public GameObject buy;

    void Awake()
    {

        EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, OnBack);
        EventTriggerListener.Get(buy).SetEventHandle(EnumTouchEventType.OnClick, buyPet);
    }

    void OnEnable()
    {
        TimeScale.SetPause(true);
        // Appends a close action for this popup. OnDisable removes the last entry, which matches
        // this push when popups close in the reverse order they opened.
        UiMgr.Self.PanelAction.Add(() => { OnBack(gameObject, null); });
    }
    void OnDisable()
    {
        TimeScale.SetPause(false);
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }

    /// <summary>
    /// Hides every model and then shows one, so PetI must be a valid index into Pets.
    /// </summary>
    void ShowPet(int PetI)
    {
        for (int i = 0; i < Pets.Length; i++)
        {
            Pets[i].SetActive(false);
        }
        Pets[PetI].SetActive(true);
    }

    public void showRecommdItem(int i)
    {
        PetI = i;
        gameObject.SetActive(true);

        NameText.text = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[PetI]].name.ToString();
        PriceText.text = "仅需" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[PetI]].Price.ToString() + "元即可获得宠物，专属宠物技能任你使用";

        BuyPrice.text = "<size=32>" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[PetI]].Price.ToString() + "</size>元购买";

        skillText.text = UiMgr.Self.gamePanel.petSkill[PetI].ToString();

        ShowPet(PetI);
    }

    void OnBack(GameObject _listener, object _args, params object[] _params)
    {
        gameObject.SetActive(false);
    }

    void buyPet(GameObject _listener, object _args, params object[] _params)
    {
        int SdkId = UiMgr.Self.petSelectPanel.PetSdkId[PetI];
        Payment.self.SetBuy(SdkId,
            ()=> {
                buyPetBack();
        ChargeLog log = new ChargeLog(SdkId, 1);
        Logment.self.setCharge(log);
            });
    }

    void buyPetBack()
    {
        // Read before savePetI and curPetI are overwritten below, so it reflects the equip state
        // from before the purchase.
        bool isEquippedPet = Data.self.savePetI == Data.self.curPetI;
        if (Data.self.savePetLevels[PetI] <= 0)
        {
            Data.self.savePetLevels[PetI]++;
        }
        else
        {
            Data.self.savePetLevels[PetI] = 1;
        }
        Data.self.savePetI = PetI;
        Data.self.curPetI = PetI;
        Data.self.SetSaveData();

        if (PetI >= 0 && Data.self.pets[PetI].passiveSkill.type == Pet.PassiveSkill.Type.Revive)
        {
            // Revive pets add baseNum plus addNumWithLevel times the new level, truncated to int.
            // For example, 1 + 1 × 1 adds 2 revives.
            Data.self.curVipReviveNum += (int)(Data.self.pets[PetI].passiveSkill.baseNum + Data.self.pets[PetI].passiveSkill.addNumWithLevel * Data.self.savePetLevels[PetI]);
        }

        if (isEquippedPet)
        {
            // A pet instance is spawned only if the saved pet was equipped before the purchase.
            GameObject pet = Instantiate(Data.self.pets[(int)Data.self.savePetI].gameObject) as GameObject;
            pet.GetComponent<Pet>().SetShowBody(true);
        }

        gameObject.SetActive(false);
    }
}
