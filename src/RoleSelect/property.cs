/*
 * Fills the role-select stats panel for the selected role: name, level, fighting power, HP and
 * defense bars, rank badge and skill. setRoleProperty does all the drawing. It runs on enable,
 * whenever backForthMove fires its action, and from Update when the selected role's level changes.
 * The new-look flag picks the new name and rank badge and scales power, HP and defense by 1.1.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RoleSelect
{
    /// <summary>
    /// 玩家属性
    /// </summary>
    public class property : MonoBehaviour
    {
        [Serializable]
        public class TwoName
        {
            public string oldName;
            public string newName;
        }
        public Text Name;
        public Text level;
        public Text FightPower;
        public TwoName[] nameStr;

        public Transform[] Ranks;

        public Sprite[] SkillSprites;
        public string[] SkillNames;
        public Image Life;
        public Image Defense;
        public Image SkillImg;
        public Text SkillName;
        public Transform SkillTF;
        public BackForthMove backForthMove;

        private int RoleMaxlevel;

        private int curPlayerI = -1;
        private int curPlayerLevel = -1;
        void OnEnable()
        {
            backForthMove.SetAction(delegate ()
            {
                setRoleProperty();
            }); 
            setRoleProperty();
        }

        void Update()
        {
            // Reacts only to a level change of the same role; choosing a different role does not
            // trigger a redraw here.
            if (curPlayerLevel != Data.self._savePlayers[Data.self.curPlayerI].level && curPlayerI == Data.self.curPlayerI)
                setRoleProperty();
        }

        private void setRoleProperty()
        {
            curPlayerI = Data.self.curPlayerI;
            curPlayerLevel = Data.self._savePlayers[curPlayerI].level;
            RoleMaxlevel = UiMgr.Self.PlayerProperty[curPlayerI].RoleMaxlevel;
            ShowRank(curPlayerI);
            if (!Data.self.isCurNew)
            {
                Name.text = nameStr[curPlayerI].oldName.ToString();
            }
            else
            {
                Name.text = nameStr[curPlayerI].newName.ToString();
            }
            level.text = curPlayerLevel.ToString() + "/" + 50;
            var PowerNum = UiMgr.Self.playerStats[curPlayerI].FightingPower;
            if (Data.self.isCurNew)
            {
                // For example, 1000 becomes 1100; the int cast drops any fraction.
                PowerNum = (int)(PowerNum * 1.1f);
            }
            FightPower.text = PowerNum.ToString();

             // Each bar is the current value divided by the max-level value plus an offset. With
             // maxHpBase 500, maxHpAddWithLevel 10, RoleMaxlevel 50 and level 10, that is 600 /
             // 2000 = 0.3, and even max level reaches only 0.5.
             int initmaxhp=Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * RoleMaxlevel+1000;
             int maxHp=Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * curPlayerLevel;
            if (Data.self.isCurNew)
            {
                maxHp = (int)(maxHp * 1.1f);
            }
            Life.fillAmount = (float)maxHp / (float)initmaxhp;
            // Defense follows the same scheme, with an offset of 50 and float arithmetic.
            float initDeffNum = UiMgr.Self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.Self.PlayerProperty[curPlayerI].DefenseAddWithLevel * RoleMaxlevel + 50f;
            float deffNum = UiMgr.Self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.Self.PlayerProperty[curPlayerI].DefenseAddWithLevel * curPlayerLevel;
            if (Data.self.isCurNew)
            {
                deffNum = deffNum * 1.1f;
            }
            Defense.fillAmount = deffNum / initDeffNum;

            SkillTF.gameObject.SetActive(true);
            SkillImg.sprite = SkillSprites[curPlayerI];
            SkillName.text = SkillNames[curPlayerI].ToString();
        }

        /// <summary>
        /// Hides every badge, then shows badge 3 for the new look or the badge at the role index.
        /// Ranks therefore needs at least four entries and one per role index.
        /// </summary>
        private void ShowRank(int playerI)
        {
            for (int i = 0; i < Ranks.Length; i++)
            {
                Ranks[i].gameObject.SetActive(false);       
            }
            if (Data.self.isCurNew)
            {
                Ranks[3].gameObject.SetActive(true);
            }
            else
            {
                Ranks[playerI].gameObject.SetActive(true);
            }
            
        }
    }
}
