/*
 * Fills the info card for the selected pet: name, level out of 15, rank badge, the current
 * player's fighting power, skill texts and two fill bars. setRoleProperty reads the selection from
 * MidPetCtl. It runs on enable, through the action handed to backForthMove (whose Move
 * MidPetCtl.showAvatar calls), and from Update when the same pet's level changes.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PetSelect
{
    public class PetProperty : MonoBehaviour
    {
        [System.Serializable]
        public class SkillDsc
        {
            public string passivity;
            public string initiative;
        }

        public SkillDsc[] skillDscs;
        public string[] Names;
        public Text nameText, level, PowerText;
        public Transform[] Ranks;
        public Image skill, Life;
        public Text PassivityAbility, InitiativeAbility;
        public BackForthMove backForthMove;
        int temSelectNum = -1, petLevel = -1;

        void OnEnable()
        {
            backForthMove.SetAction(() => { setRoleProperty(); });
            setRoleProperty();
        }

        void Update()
        {
            // Only a level change on the pet already shown is handled here; a change of pet is
            // left to the backForthMove action.
            if (temSelectNum == UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum && petLevel != (int)Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum])
                setRoleProperty();
        }

        void setRoleProperty()
        {
            int roleNum = Data.self.curPlayerI;

            temSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = (int)Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum];
            int tempLevel;
            tempLevel = (int)Data.self.savePetLevels[temSelectNum];
            ShowRank(temSelectNum);
            nameText.text = Names[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum].ToString();
            level.text = tempLevel.ToString() + "/15";


            int showPower = UiMgr.Self.playerStats[roleNum].FightingPower;
            PowerText.text = showPower.ToString();
            //技能
            float maxSkillNum = Data.self.pets[temSelectNum].buffs[1].numBase + Data.self.pets[temSelectNum].buffs[1].numAddWithLevel * 15f + 15f;
            float curSkillNum = Data.self.pets[temSelectNum].buffs[1].numBase + Data.self.pets[temSelectNum].buffs[1].numAddWithLevel * tempLevel;
            if (Data.self.isCurNew)
                curSkillNum = curSkillNum * 1.1f;
            skill.fillAmount = curSkillNum / maxSkillNum;
            //生命
            float maxLifeNum = Data.self.pets[temSelectNum].buffs[0].numBase + Data.self.pets[temSelectNum].buffs[0].numAddWithLevel * 15f + 200;
            float curLifeNum = Data.self.pets[temSelectNum].buffs[0].numBase + Data.self.pets[temSelectNum].buffs[0].numAddWithLevel * tempLevel;
            if (Data.self.isCurNew)
                curLifeNum = curLifeNum * 1.1f;
            Life.fillAmount = curLifeNum / maxLifeNum;

            PassivityAbility.text = skillDscs[temSelectNum].passivity.ToString();
            InitiativeAbility.text = skillDscs[temSelectNum].initiative.ToString();
        }
        void ShowRank(int petI)
        {
            for (int i = 0; i < Ranks.Length; i++)
                Ranks[i].gameObject.SetActive(false);
            Ranks[petI].gameObject.SetActive(true);
        }
    }
}
