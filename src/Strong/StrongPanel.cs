/*
 * Panel that points the player to role, weapon or pet upgrades. Update works out every frame which
 * single upgrade tip to show from Data.self save data. Each button either opens the matching
 * selection panel directly and logs the page jump through Logment, or, when the game-win panel is
 * up, first loads the Clear scene through StartGoBackCapter. While enabled, the panel keeps a
 * closing action on UiMgr.Self.PanelAction.
 */
using UnityEngine;
using System.Collections;
namespace Strong
{
    public class StrongPanel : MonoBehaviour
    {
        /// <summary>
        /// Set from Data.self.curPlayerI on role clicks and in HaveBuyAnyWeapon. Update reads
        /// Data.self directly instead.
        /// </summary>
        int curPlayerI;
        public Transform roleUP_tip, weaponUP_tip, petUP_tip;
        public GameObject role, weapon, pet, close;
        void Awake()
        {
            EventTriggerListener.Get(role).SetEventHandle(EnumTouchEventType.OnClick, goRoleUp);
            EventTriggerListener.Get(weapon).SetEventHandle(EnumTouchEventType.OnClick, goWeaponUp);
            EventTriggerListener.Get(pet).SetEventHandle(EnumTouchEventType.OnClick, goPetUp);
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, closeStrongTF);
        }

        void OnEnable()
        {
            UiMgr.Self.PanelAction.Add(() => { closeStrongTF(gameObject, null); });
        }

        /// <summary>
        /// At most one tip is lit, by priority. The role tip shows while the current role is below
        /// its max level. Otherwise the weapon tip shows for the first owned weapon past index 0
        /// with level 1 to 4. Otherwise the pet tip shows for the first pet above level 0 and below
        /// its maxLevel. Example: a maxed role owning weapon 2 at level 5 and weapon 3 at level 2
        /// shows the weapon tip.
        /// </summary>
        void Update()
        {
            // All three are cleared first each frame, so a tip disappears as soon as its condition
            // stops holding.
            roleUP_tip.gameObject.SetActive(false);
            weaponUP_tip.gameObject.SetActive(false);
            petUP_tip.gameObject.SetActive(false);
            if (Data.self._savePlayers[Data.self.curPlayerI].level < UiMgr.Self.PlayerProperty[Data.self.curPlayerI].RoleMaxlevel)
            {
                roleUP_tip.gameObject.SetActive(true);
            }
            else
            {
                roleUP_tip.gameObject.SetActive(false);
                for (int i = 0; i < Data.self._savePlayers[Data.self.curPlayerI].saveWeapons.Length; i++)
                {
                    // Index 0 never counts toward the weapon tip.
                    if (i != 0 && Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].weaponLevel > 0
                        && Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave && Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].weaponLevel < 5)
                    {
                        weaponUP_tip.gameObject.SetActive(true);
                        return;
                    }
                }
                for (int i = 0; i < Data.self.savePetLevels.Length; i++)
                {
                    if (Data.self.savePetLevels[i] > 0 && Data.self.savePetLevels[i] < UiMgr.Self.upPetCost[i].maxLevel)
                    {
                        petUP_tip.gameObject.SetActive(true);
                        return;
                    }
                }
            }
        }
        void OnDisable()
        {
            if (UiMgr.Self.PanelAction.Count > 0)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
        void goRoleUp(GameObject _listener, object _args, params object[] _params)
        {
            curPlayerI = Data.self.curPlayerI;
            // From the win screen the jump goes through the Clear scene load, and that path
            // neither logs the page jump nor calls ShowRole.
            if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
            {
                StartCoroutine(StartGoBackCapter(goType.RoleUp));
            }
            else
            {
                PageLog tmpPage = new PageLog();
                tmpPage.type = 2;
                tmpPage.OriPage = "我要变强";
                tmpPage.GoalPage = "角色选择";
                tmpPage.remark = UiMgr.Self.uId;
                Logment.self.setPageGoto(tmpPage);
                gameObject.SetActive(false);
                UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
                UiMgr.Self.roleSelectPanel.movePlayer.ShowRole(curPlayerI);
            }
        }
        void goWeaponUp(GameObject _listener, object _args, params object[] _params)
        {
            if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
            {
                StartCoroutine(StartGoBackCapter(goType.WeaponUp));
            }
            else
            {
                PageLog tmpPage = new PageLog();
                tmpPage.type = 2;
                tmpPage.OriPage = "我要变强";
                tmpPage.GoalPage = "武器选择";
                tmpPage.remark = UiMgr.Self.uId;
                Logment.self.setPageGoto(tmpPage);
                gameObject.SetActive(false);
                UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
                UiMgr.Self.weaponSelectPanel.moveWeapon.ShowWeapon((int)Data.self._savePlayers[Data.self.curPlayerI].weaponI);
            }
        }

        /// <summary>
        /// Scans weapon slots 3 down to 1 and returns the highest owned index, or 0 if none is
        /// owned. Slot 0 is never checked.
        /// </summary>
        int HaveBuyAnyWeapon()
        {
            curPlayerI = Data.self.curPlayerI;
            for (int i = 3; i > 0; --i)
            {
                if (Data.self._savePlayers[curPlayerI].saveWeapons[i].isHave)
                {
                    return i;
                }
            }
            return 0;
        }
        void goPetUp(GameObject _listener, object _args, params object[] _params)
        {
            if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
            {
                StartCoroutine(StartGoBackCapter(goType.petUp));
            }
            else
            {
                PageLog tmpPage = new PageLog();
                tmpPage.type = 2;
                tmpPage.OriPage = "我要变强";
                tmpPage.GoalPage = "宠物选择";
                tmpPage.remark = UiMgr.Self.uId;
                Logment.self.setPageGoto(tmpPage);
                gameObject.SetActive(false);
                UiMgr.Self.petSelectPanel.OpenPetSelectPanel(null);
                // A negative savePetI is shown as pet 0.
                UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(Data.self.savePetI >= 0 ? Data.self.savePetI : 0);
            }
        }
        public enum goType { RoleUp, WeaponUp, petUp }
        /// <summary>
        /// First flags game over, hides both pools, shows the load panel, then waits for
        /// StartLoadScene("Clear") to finish. This panel is deactivated only after that wait,
        /// because Unity stops a MonoBehaviour's coroutines when its GameObject is deactivated.
        /// Then the win panel closes, the chosen selection panel is simply activated, and
        /// background music is restored.
        /// </summary>
        IEnumerator StartGoBackCapter(goType gt)
        {
            Data.self.isGameOver = true;
            Data.self.objectPool.SetHideAll();
            Data.self.uiPool.SetHideAll();
            UiMgr.Self.loadPanel.gameObject.SetActive(true);
            Coroutine LoadCoroutine = StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
            yield return LoadCoroutine;
            gameObject.SetActive(false);
            UiMgr.Self.GameWinPanelTF.gameObject.SetActive(false);
            switch (gt)
            {
                case goType.RoleUp:
                    UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
                    break;
                case goType.WeaponUp:
                    UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
                    break;
                case goType.petUp:
                    UiMgr.Self.petSelectPanel.gameObject.SetActive(true);
                    break;
                default:
                    break;

            }
            Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
        }
        void closeStrongTF(GameObject _listener, object _args, params object[] _params)
        {
            gameObject.SetActive(false);
        }
    }
}
