/*
 * Mall button for the pet bag; a click opens its panel while unbought. If every pet already has a
 * level above zero, the bag counts as bought and OnEnable saves that. Update shows the Buied
 * marker in the mall and hides the button elsewhere.
 */
using UnityEngine;

public class PetBagBtn : MonoBehaviour
{
    public GameObject Buied;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick,OpenPetBagPanel);
    }

    void OnEnable()
    {
        if (!Data.self.savePetBag&&CheckBuyAllPet())
        {
            Data.self.savePetBag = true;
            Data.self.SetSaveData();
        }
    }

    void Update()
    {
        if (Data.self.savePetBag||CheckBuyAllPet())
        {
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                if (Buied && !Buied.activeSelf)
                    Buied.SetActive(true);
            }
            else
                gameObject.SetActive(false);
        }
        else
        {
            if (Buied && Buied.activeSelf)
                Buied.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when savePetLevels is empty.
    /// </summary>
    bool CheckBuyAllPet()
    {
        for (int i = 0; i < Data.self.savePetLevels.Length; i++)
        {
            if (Data.self.savePetLevels[i] <= 0)
                return false;
        }
        return true;
    }

    private void OpenPetBagPanel(GameObject _listener, object _args, params object[] _params)
    {
        if (!Data.self.savePetBag)
        {
            UiMgr.Self.petBagPanel.OpenPanel(false);

        }

    }
}
