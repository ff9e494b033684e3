/*
 * Holds three reward panels. Showing it blocks back navigation, and hiding it restores back
 * navigation and hides all three. ShowFreeBag0 is the entry point. It finds the first doubleGift
 * config entry whose `two` matches the topmost UI position. It shows the first free bag only if
 * the player has never paid, hasn't bought the bundle, is under the show cap and passes a random
 * roll. The bag handlers then open the later panels.
 */
using UnityEngine;


namespace DoubleGift
{
    public class DoubleGift : MonoBehaviour
    {
        public GameObject freeBag0;
        public GameObject freeBag1;
        public GameObject smallBag;
        /// <summary>
        /// Counts successful shows while this component exists; it is not saved.
        /// </summary>
        int shownCount;

        void OnEnable()
        {
            UiMgr.Self.isCanBack = false;
        }

        void OnDisable()
        {
            UiMgr.Self.isCanBack = true;
            HideAll();
        }

        void HideAll()
        {
            freeBag0.SetActive(false);
            freeBag1.SetActive(false);
            smallBag.SetActive(false);
        }

        public bool ShowFreeBag0()
        {
            for (int i = 0; i < AldeniaManager.self.doubleGift.Count; ++i)
            {
                if (UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1] == (LogUiPos)AldeniaManager.self.doubleGift[i].two)
                {
                    // The cap compares with >, so four = 2 allows shows at counts 0, 1 and 2,
                    // three in all.
                    if (Data.self.savePayNum > 0 || Data.self.saveBuyThLib || shownCount > AldeniaManager.self.doubleGift[i].four)
                    {
                        return false;
                    }
                    // Random.Range with ints excludes the maximum, so the roll is 1 to 99; three =
                    // 30 passes on 30 of those 99 values.
                    if (UnityEngine.Random.Range(1, 100) > AldeniaManager.self.doubleGift[i].three)
                    {
                        return false;
                    }
                    ++shownCount;
                    gameObject.SetActive(true);
                    freeBag0.SetActive(true);
                    return true;
                }
            }
            return false;
        }


        public void ShowFreeBag1()
        {
            freeBag1.SetActive(true);
        }

        public void ShowSmall()
        {
            smallBag.SetActive(true);
        }
    }
}
