/*
 * Each frame, shows alreadyVip and hides noVip while the saved VIP3 flag is set, and does the
 * reverse otherwise, so the tag tracks the flag without events.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RoleSelect
{
    /// <summary>
    /// vip标注
    /// </summary>
    public class VipTag : MonoBehaviour
    {
        public Transform alreadyVip;
        public Transform noVip;
        
        void Update ()
        {
            if (Data.self.saveIsVip3)
            {
                alreadyVip.gameObject.SetActive(true);
                noVip.gameObject.SetActive(false);
            }
            else
            {
                alreadyVip.gameObject.SetActive(false);
                noVip.gameObject.SetActive(true);
            }
        }
 
	}
}
