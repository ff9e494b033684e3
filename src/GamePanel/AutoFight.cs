/*
 * Toggles automatic attacking from the game panel, for VIP3 players only. Update polls
 * gamePanel.TemGameMode and redraws only when the mode changes. The controls show only in Attack
 * mode and only once savePassChapterI reaches 2. The toggle state is kept in
 * UiMgr.Self.IsAutoFight. SetAutoFight copies it to Player.self.isAutoAttack and swaps the two
 * buttons and the tip. Clicks from non-VIP3 players open the VIP panel instead.
 */
using UnityEngine;

namespace GamePanel
{
    public class AutoFight : MonoBehaviour
    {

        public Transform Tip;
        public Transform ChildrenTF;
        public Transform NotFight;
        public Transform AlreadyFight;

        public GameObject notAuto;
        public GameObject alreadyAuto;

        /// <summary>
        /// -1, no mode, works as a sentinel that forces the first Update to apply the current mode.
        /// </summary>
        GameMode OldGameMode = (GameMode)(-1);

        void Awake()
        {
            EventTriggerListener.Get(notAuto).SetEventHandle(EnumTouchEventType.OnClick, SetAutoFightBtn);
            EventTriggerListener.Get(alreadyAuto).SetEventHandle(EnumTouchEventType.OnClick, SetAutoFightBtn);
        }

        void OnEnable()
        {
            // Resets the sentinel, so the first Update after each enable reapplies the current
            // mode even if it hasn't changed.
            OldGameMode = (GameMode)(-1);
            // At this point the controls show whatever the mode is; the first Update hides them
            // again unless the mode is Attack.
            if (Data.self.savePassChapterI >= 2)
            {
                ChildrenTF.gameObject.SetActive(true);
            }
            else
            {
                ChildrenTF.gameObject.SetActive(false);
            }
            Tip.gameObject.SetActive(false);
        }

        void Update()
        {
            SetShowAutoFight();
        }

        void SetShowAutoFight()
        {
            // Below two passed chapters Update does nothing, so the controls stay hidden from
            // OnEnable.
            if (Data.self.savePassChapterI < 2)
            {
                return;
            }
            if (OldGameMode != UiMgr.Self.gamePanel.TemGameMode)
            {
                OldGameMode = UiMgr.Self.gamePanel.TemGameMode;
                if (OldGameMode == GameMode.Attack)
                {
                    ChildrenTF.gameObject.SetActive(true);
                    // Entering Attack mode reapplies the stored IsAutoFight, so the player flag
                    // and the buttons agree with it.
                    SetAutoFight();
                }
                else
                {
                    ChildrenTF.gameObject.SetActive(false);
                }
            }
        }

        void SetAutoFightBtn(GameObject _listener, object _args, params object[] _params)
        {
            // Both buttons share this handler, which flips IsAutoFight.
            if (Data.self.saveIsVip3)
            {
                if (!UiMgr.Self.IsAutoFight)
                {
                    UiMgr.Self.IsAutoFight = true;
                    Player.self.isAutoAttack = true;
                    Tip.gameObject.SetActive(true);
                }
                else
                {
                    UiMgr.Self.IsAutoFight = false;
                    Player.self.isAutoAttack = false;
                    Tip.gameObject.SetActive(false);
                }
                // Besides what the branch above set, this swaps which of the two buttons is
                // visible.
                SetAutoFight();
            }
            else
            {
                UiMgr.Self.vipPanel.openPanel(false);

                UiMgr.Self.gamePanel.SetJoySticMove();
                UiMgr.Self.gamePanel.SetRunAttackMove();
                UiMgr.Self.gamePanel.SetAttackMove();
            }
        }

        void SetAutoFight()
        {
            Player.self.isAutoAttack = UiMgr.Self.IsAutoFight;

            Tip.gameObject.SetActive(UiMgr.Self.IsAutoFight);
            NotFight.gameObject.SetActive(!UiMgr.Self.IsAutoFight);
            AlreadyFight.gameObject.SetActive(UiMgr.Self.IsAutoFight);
        }


    }
}
