/*
 * On Awake, decides whether to spawn a weapon pickup and which one, and on player contact passes
 * it to the game panel. It shows when the current chapter is beyond the saved passed chapter, and
 * otherwise with a 30% chance; player index 3 gets none. creatWeapon records the player and weapon
 * indices, which OnTriggerEnter later passes on along with the limit settings.
 */
using UnityEngine;

public class WeaponTrg : MonoBehaviour {
	public enum weaponType{
		First=1,
		Second=2,
		Third=3,
	}
	public weaponType WeaponType;
	public enum limitType{
		timeLimit,
		BossLimit,
	}
	public limitType LimitType;
	public int limitNum=30;
	public int limit_bossIndex;
	bool isCanCreat;
	GameObject weaponObj;
	bool isShow;
	int creatPlayerI;
	int creatWeaponI;
	void Awake(){
		if(Data.self.curChapterI>Data.self.savePassChapterI){
			isShow = true;
		}else{
			isShow = Random.Range(0f,1f)<=0.3f;
		}
		if(!isShow){
			return;
		}
		if(Data.self.curPlayerI==3){
			return;
		}
		// The configured weapon is used if it is not owned; otherwise the first unowned weapon
		// from index 1, otherwise weapon 1 of the first player whose level is 0 or below.
		if((int)WeaponType>0&&!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[(int)WeaponType].isHave){
			creatWeapon(Data.self.curPlayerI,(int)WeaponType);
		}else{
			for(int i=1;i<Data.self._savePlayers[Data.self.curPlayerI].saveWeapons.Length;i++){
				if(!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave){
					creatWeapon(Data.self.curPlayerI,i);
					isCanCreat = true;
					break;
				}
			}
			if(!isCanCreat){
				for(int i=0;i<Data.self._savePlayers.Length;i++){
					if(Data.self._savePlayers[i].level<=0){
						creatWeapon(i,1);
						isCanCreat = true;
						break;
					}
				}
			}
		}
	}
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == Data.self.playerLayer&&weaponObj!=null){
			if(Player.self.IsCanPickUpWeapon()){
				UiMgr.Self.gamePanel.PickUpWeapon(creatPlayerI,creatWeaponI,LimitType,limitNum,limit_bossIndex);
				Destroy(weaponObj);
				isCanCreat = false;
			}
		}
	}
	void creatWeapon(int playerI,int weaponI){
		weaponObj = (GameObject)Instantiate(Data.self.PianQianWeapon[playerI].weapon[weaponI],transform.position,Quaternion.identity);
		creatPlayerI = playerI;
		creatWeaponI = weaponI;
	}
}
