/*
 * Fills the weapon info panel for the current player's saved weapon: name, rank marker, stage
 * text, fighting power, an attack bar, and two skill icons and names. setRoleProperty does all of
 * this. It runs on enable and whenever BackForthMove fires the action registered here, which
 * MoveWeapon.ShowWeapon triggers. Update also calls it when the player changes, or when the saved
 * weapon's level or ownership changes while its index stays the same.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WeaponSelect{
public class WeaponInfo : MonoBehaviour {
	public  PlayerSkillName[] playerSkillName;

	[System.Serializable]
		public class WeaponSkillNames
		{
			public string FirstSkillName;
			public string SecondSkillName;
			
		}

		[System.Serializable]
		public class PlayerSkillName
		{
			public string DefaultName;
			public WeaponSkillNames[] weaponSkillNames;
		}

	[System.Serializable]
	public class Name
	{
		public string[] nameStr;
	}
	public Name[] Names;
	public Text nameText;
	public Text StageI;
	public Text PowerText;
	public Transform[] Ranks;
	public Image skill;
	public Sprite zeroWeapon;
	public Image[] SkillImgs;
	public Text[] SkillNames;
	public Transform[] circleTFs;
	int curPlayerI=-1;
	int curWeaponI=-1;
	int curWeaponLevel=-1;
	bool isHave;
	public BackForthMove backForthMove;
	void OnEnable()
	{
		backForthMove.SetAction(()=>{
			setRoleProperty();
		});
		setRoleProperty();
	}
	void Update()
	{
		// A change of weapon index alone does not trigger a refresh here; that path goes through
		// the backForthMove action.
		if(curPlayerI!=Data.self.curPlayerI||((curWeaponLevel!=Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].weaponLevel||isHave!=Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].isHave)
			&&curWeaponI==Data.self._savePlayers[curPlayerI].weaponI))
		{
			setRoleProperty();
		}
	}
	void setRoleProperty()
	{
		curPlayerI = Data.self.curPlayerI;
		curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
		curWeaponLevel=Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].weaponLevel;
		isHave=Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].isHave;
		ShowRank(curWeaponI);
		SetWeaponStage();
		nameText.text=Names[curPlayerI].nameStr[curWeaponI].ToString();
		int maxPower=UiMgr.Self.playerStats[curPlayerI].FightingPower;
		PowerText.text=maxPower.ToString();
		// The bar shows current attack against a cap of five levels plus 50. With attackBase 100,
		// attackAddWithLevel 20 and level 3, current is 160 and max is 250, so the fill is 0.64.
		// When isCurNew is set, current becomes 176 and the fill 0.704.
		int maxLevelAttack=Data.self.players[curPlayerI].weapons[curWeaponI].attackBase+
			Data.self.players[curPlayerI].weapons[curWeaponI].attackAddWithLevel*5+50;
		int curLevelAttack=Data.self.players[curPlayerI].weapons[curWeaponI].attackBase+
			Data.self.players[curPlayerI].weapons[curWeaponI].attackAddWithLevel*curWeaponLevel;
		if(Data.self.isCurNew)
		{
			curLevelAttack=(int)(curLevelAttack*1.1f);
		}
		skill.fillAmount=(float)curLevelAttack/(float)maxLevelAttack;
		// Weapon 0 has no skills. The skill sprite and name tables start at weapon 1, hence the
		// index curWeaponI-1 below.
		if(curWeaponI==0)
		{
			SkillImgs[0].sprite=zeroWeapon;
			SkillImgs[1].sprite=zeroWeapon;
			for(int i=0;i<circleTFs.Length;i++)
			{
				circleTFs[i].gameObject.SetActive(false);
			}
			SkillNames[0].text=string.Empty;
			SkillNames[1].text=string.Empty;
		}
		else
		{
			for(int i=0;i<circleTFs.Length;i++)
			{
				circleTFs[i].gameObject.SetActive(true);
			}
			SkillImgs[0].sprite=UiMgr.Self.gamePanel.playerSkillSprite[curPlayerI].weaponSkillSprite[curWeaponI-1].FirstSkillSprite;
			SkillImgs[1].sprite=UiMgr.Self.gamePanel.playerSkillSprite[curPlayerI].weaponSkillSprite[curWeaponI-1].SecondSkillSprite;
			SkillNames[0].text=playerSkillName[curPlayerI].weaponSkillNames[curWeaponI-1].FirstSkillName.ToString();
			SkillNames[1].text=playerSkillName[curPlayerI].weaponSkillNames[curWeaponI-1].SecondSkillName.ToString();
		}
	}
	void ShowRank(int weaponI)
	{
		for(int i=0;i<Ranks.Length;i++)
		{
			Ranks[i].gameObject.SetActive(false);
		}
		// Ranks needs one entry per weapon index.
		Ranks[weaponI].gameObject.SetActive(true);
	}
	void SetWeaponStage()
	{
		// Levels outside 1 to 5 leave the previous stage text in place. Weapon 0 always shows the
		// fifth stage.
		switch(curWeaponLevel)
		{
		case 1:
			StageI.text="一段";
			break;
		case 2:
			StageI.text="二段";
			break;
		case 3:
			StageI.text="三段";
			break;
		case 4:
			StageI.text="四段";
			break;
		case 5:
			StageI.text="五段";
			break;
		}
		if(curWeaponI==0)
		{
			StageI.text="五段";
		}
	}
}
}
