/*
 * Drives the row of 2D weapon thumbnails. Each child button selects a weapon through
 * MoveWeapon.ShowWeapon. The thumbnail of the saved weapon is raised to TopPosY and its first
 * child, a marker, is shown. Update compares the player and the saved weapon with the last drawn
 * pair and re-highlights on any change. That is how selections made by MoveWeapon's arrows or
 * swipes reach this row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WeaponSelect{
public class WeaponImgClick : MonoBehaviour {
		[System.Serializable]
		public class Weapons
		{
			public Sprite[] WeaponImgs;
		}
		public Weapons[] weapons;

		int childCount;
		Button[] WeaponBtns;
		public Image[] WeaponImg;

		/// <summary>
		/// Rest positions taken in Awake; InitAllWeaponImg restores them before each highlight.
		/// </summary>
		Vector3[]  InitPoss;
		public  int TopPosY;
		public float moveTime;
		void Awake()
		{
			childCount=transform.childCount;
			WeaponBtns=new Button[childCount];
			InitPoss=new Vector3[childCount];
			for(int i=0;i<childCount;i++)
			{

				WeaponBtns[i]=transform.GetChild(i).GetComponent<Button>();
				InitPoss[i]=WeaponImg[i].GetComponent<RectTransform>().anchoredPosition3D;
				int weaponI=i;
				// For player 3, child 0 selects weapon 1 and every other child selects weapon 3.
				// The binding is made once in Awake, using the player current at that time.
				if(Data.self.curPlayerI==3)
				{
					weaponI=i==0?1:3;
				}
				EventTriggerListener.Get(WeaponBtns[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick,SelectWeapon,weaponI);
			}
		}
		void OnEnable()
		{
			SetWeaponImg();
			// The tutorial starts only once and only for players below 3: its flag is saved before
			// the tutorial begins.
			if(UiMgr.Self.isShowWeaponTeach&&!Data.self.saveIsTeachWeaponSelect&&Data.self.curPlayerI<3)
			{
				Data.self.saveIsTeachWeaponSelect=true;
				Data.self.SetSaveData();
				Data.self.SetPlayEffectAC(UiMgr.Self.weaponSelectPanel.SelectWeaponAudio);
				UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);
			}
		}
		int  curPlayerI=-1;
		int curWeaponI=-1;
		void SetWeaponImg()
		{
			curPlayerI=Data.self.curPlayerI;
			curWeaponI=Data.self._savePlayers[curPlayerI].weaponI;
			for(int i=0;i<WeaponImg.Length;i++)
			{
				// The sprites come from this player's entry, which needs at least as many sprites
				// as there are thumbnail images.
				WeaponImg[i].sprite=weapons[curPlayerI].WeaponImgs[i];
			}
			ShowOneImg();
		}


		void Update()
		{
			if(curPlayerI!=Data.self.curPlayerI||curWeaponI!=Data.self._savePlayers[Data.self.curPlayerI].weaponI)
			{
				ShowOneImg();
			}
		}
		void SelectWeapon(GameObject _listener, object _args, params object[] _params)
		{
			int weaponI=(int)_params[0];
			UiMgr.Self.weaponSelectPanel.moveWeapon.ShowWeapon(weaponI);
			UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);
		}

		void InitAllWeaponImg()
		{
			for(int i=0;i<childCount;i++)
			{

				// Stops a raise still running, returns every image to its rest position and clears
				// its marker before one image is raised, so only one is ever highlighted.
				WeaponImg[i].GetComponent<RectTransform>().DOKill();
				WeaponImg[i].GetComponent<RectTransform>().anchoredPosition3D=InitPoss[i];
					WeaponImg[i].transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		void ShowOneImg()
		{
			curPlayerI=Data.self.curPlayerI;
			curWeaponI=Data.self._savePlayers[curPlayerI].weaponI;
			InitAllWeaponImg();
			if(curPlayerI<3)
			{
				WeaponImg[curWeaponI].GetComponent<RectTransform>().DOLocalMoveY(TopPosY,moveTime).SetUpdate(true);
				WeaponImg[curWeaponI].transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				// For player 3, weapons below 3 light image 0 and weapon 3 lights image 1. A saved
				// weapon 1 raises the first thumbnail.
				int imgI=curWeaponI<3?0:1;
				WeaponImg[imgI].GetComponent<RectTransform>().DOLocalMoveY(TopPosY,moveTime).SetUpdate(true);
				WeaponImg[imgI].transform.GetChild(0).gameObject.SetActive(true);
			}
		}
}
}
