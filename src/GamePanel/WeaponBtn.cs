/*
 * Holds which character and weapon to offer. A click reopens the pick-up panel for that same pair.
 */
using UnityEngine;

namespace GamePanel
{
    /// <summary>
    /// 游戏中的武器购买按钮：试用结束后放弃购买时出现，点击再次打开该武器的购买界面。
    /// </summary>
    public class WeaponBtn : MonoBehaviour
    {
        /// <summary>
        /// Both indexes stay unchanged until the next SetPlayerIandWeaponI call, and every click
        /// reuses them.
        /// </summary>
        private int playerI;
        private int weaponI;

        void Awake()
        {
            EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenBuy);
        }

        /// <summary>
        /// 记下要出售的武器并显示按钮。
        /// </summary>
        public void SetPlayerIandWeaponI(int playerI, int weaponI)
        {
            this.playerI = playerI;
            this.weaponI = weaponI;
            gameObject.SetActive(true);
        }

        void OpenBuy(GameObject _listener, object _args, params object[] _params)
        {
            UiMgr.Self.pickUpPanel.OpenPickUp(playerI, weaponI, true);
        }
    }
}
