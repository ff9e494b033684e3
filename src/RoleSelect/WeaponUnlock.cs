using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace RoleSelect
{
    public class WeaponUnlock : MonoBehaviour
    {
        private Transform WeaponImg;
        
        void Start ()
        {
            WeaponImg = transform.GetChild(0);
            StartCoroutine(Move());
        }

        /// <summary>
        /// Scales the weapon in, holds, starts its move script, then clears the unlock flag and
        /// hides itself so it plays only once.
        /// </summary>
        private IEnumerator Move()
        {
            // SetUpdate(true) makes the tween ignore time scale, and the waits are in real time, so
            // it still plays while the game is paused.
            WeaponImg.DOScale(Vector3.one,1f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(2.5f);
            WeaponImg.GetComponent<DoScaleMove>().enabled = true;
            yield return new WaitForSecondsRealtime(1f);
            // The flag is saved as false so the animation is not shown again on the next load.
            Data.self.saveIsWeaponUnlock = false;
            Data.self.SetSaveData();
            gameObject.SetActive(false);
        }
        
    }
}
