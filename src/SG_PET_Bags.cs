/*
 * Shows at most one of two bundle buttons: the character bundle button until it is bought, then
 * the pet bundle button until that is bought, then neither.
 */
using UnityEngine;

public class SG_PET_Bags : MonoBehaviour
{

    public Transform sgbtnTF;
    public Transform petbtnTF;
    void OnEnable()
    {
        showBtn();
    }



    public void showBtn()
    {
        // Both buttons are hidden first, so a repeat call after a purchase switches from one to
        // the other cleanly.
        sgbtnTF.gameObject.SetActive(false);
        petbtnTF.gameObject.SetActive(false);

        if (!Data.self.saveSuperbigBag)
        {
             sgbtnTF.gameObject.SetActive(true);
        }
        else if (!Data.self.savePetBag)
        {
             petbtnTF.gameObject.SetActive(true);
        }

    }
}
