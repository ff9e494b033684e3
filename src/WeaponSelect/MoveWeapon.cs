/*
 * Runs the 3D weapon carousel for the current player. On enable it clones that player's weapon
 * prefabs under the slot parents and opens on a chosen weapon; on disable it destroys the clones.
 * A weapon is chosen by the left and right buttons, by a horizontal drag of 100 pixels, or by
 * ShowWeapon called from the thumbnail row. ShowWeapon shows that weapon's marker and tweens the
 * strip so the weapon sits at the rest position. It also writes the choice to the save data and
 * triggers the info panel's BackForthMove. For player 3 the arrows step by two, and the view opens
 * on weapon 1 or 3.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WeaponSelect{
public class MoveWeapon : MonoBehaviour {
        public RectTransform WeaponTF;
        public Transform[] WeaponTFs;
        public Transform[] Parents;
        public float showMove;
        public float moveTm;
        private int curPlayerI;
        private int curWeaponI;
        private Vector3 InitPos;
        /// <summary>
        /// Holds one clone per prefab, indexed like the weapon index; CloneWeapon fills as many
        /// slots as the player has prefabs, up to these four.
        /// </summary>
        private Transform[] Weapons=new Transform[4];
        public GameObject left;
        public GameObject right;
		void Awake()
		{
			EventTriggerListener.Get(left).SetEventHandle(EnumTouchEventType.OnClick,selectLeft);
			EventTriggerListener.Get(right).SetEventHandle(EnumTouchEventType.OnClick,selectRight);
			// The strip's rest position, read once. Each target position is offset from it by
			// showMove per weapon index.
			InitPos=WeaponTF.anchoredPosition3D;
		}
		void OnEnable()
		{
			curPlayerI=Data.self.curPlayerI;
			curWeaponI=Data.self._savePlayers[curPlayerI].weaponI;
			CloneWeapon();
			// Player 3 opens on weapon 1 or 3 with even odds. Other players open on their saved
			// weapon half the time and on GetBestWeaponI's pick otherwise.
			if(curPlayerI==3)
			{
				if(Random.Range(0,100)<50)
				{
					ShowWeapon(1);
				}
				else
				{
					ShowWeapon(3);
				}
			}
			else
			{
				if(Random.Range(0,100)<50)
				{
					ShowWeapon(curWeaponI);
				}
				else
				{
					ShowWeapon(GetBestWeaponI());
				}
			}
		}
		/// <summary>
		/// Returns the highest weapon index from 3 down to 1 that the player does not own. If all
		/// three are owned it returns 0, 1 or 2 at random, since the integer Random.Range leaves
		/// out its upper bound.
		/// </summary>
		int GetBestWeaponI()
		{
			for(int i=3;i>0;i--)
			{
				if(!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave)
				{
					return  i;
				}
			}
			return Random.Range(0,3);
		}
		void CloneWeapon()
		{
			for(int i=0;i<UiMgr.Self.weaponSelectPanel.weaponPrefab[curPlayerI].WeaponPrefabs.Length;i++)
			{
				Weapons[i]=Instantiate(UiMgr.Self.weaponSelectPanel.weaponPrefab[curPlayerI].WeaponPrefabs[i]) as Transform;
				Weapons[i].SetParent(Parents[i],false);
				UiDepth.self.SetChangeRendersDepth(UiMgr.Self.weaponSelectPanel.GetComponent<RectTransform>(),Weapons[i].GetComponentsInChildren<Renderer>(true));
				UiMgr.Self.SetParticleUnscaleTime(Weapons[i].gameObject);
			}

		}
		void OnDisable()
		{
			DestoryWeaponClone();
		}
		void DestoryWeaponClone()
		{
			for(int i=0;i<UiMgr.Self.weaponSelectPanel.weaponPrefab[curPlayerI].WeaponPrefabs.Length;i++)
			{
				if(Weapons[i].gameObject)
				{
					Destroy(Weapons[i].gameObject);
				}
			}
		}
		public void selectRight(GameObject _listener,object _args,params object[] _params)
		{
			WeaponTFs[curWeaponI].gameObject.SetActive(false);
			curWeaponI++;
			if(Data.self.curPlayerI==3)
			{
				curWeaponI++;
			}
			// On wrap-around the strip jumps one step to the right of the rest position before
			// ShowWeapon tweens it back to index 0, or 1 for player 3, so the first weapon slides
			// in from the right.
			if(curWeaponI>WeaponTFs.Length-1)
			{
				curWeaponI=0;
				if(Data.self.curPlayerI==3)
				{
					curWeaponI++;
				}
				WeaponTF.anchoredPosition3D=new Vector3( InitPos.x+showMove,0,0);
			}
			ShowWeapon(curWeaponI);
		}
		public void selectLeft(GameObject _listener,object _args,params object[] _params)
		{
			WeaponTFs[curWeaponI].gameObject.SetActive(false);
			curWeaponI--;
			if(Data.self.curPlayerI==3)
			{
				curWeaponI--;
			}
			if(curWeaponI<0)
			{
				curWeaponI=WeaponTFs.Length-1;
				// This places the strip one step past the last weapon, so the tween slides back
				// onto it. With four weapons and showMove 300, the strip jumps to InitPos.x-1200
				// and then tweens to InitPos.x-900.
				WeaponTF.anchoredPosition3D=new Vector3( InitPos.x-showMove*(WeaponTFs.Length),0,0);
			}
			ShowWeapon(curWeaponI);
		}
		/// <summary>
		/// curWeaponI is set first because hideWeapon, SetWeaponEffects and the save step all read
		/// it. SetUpdate(true) runs the tween on unscaled time.
		/// </summary>
		public   void ShowWeapon(int weaponI)
		{
			curWeaponI=weaponI;
			hideWeapon();
			WeaponTFs[curWeaponI].gameObject.SetActive(true);
			UiMgr.Self.weaponSelectPanel.weaponInfo.backForthMove.Move();
			SetWeaponEffects();
			WeaponTF.DOAnchorPos3D(new Vector3(InitPos.x-showMove*curWeaponI,0,0),moveTm).SetEase(Ease.Linear).SetUpdate(true);
			// An unowned weapon is saved here as well. WeaponSelectPanel reverts it to the highest
			// usable weapon when it is closed or when buying is declined.
			Data.self._savePlayers[curPlayerI].weaponI=curWeaponI;
			Data.self.SetSaveData();
			UiMgr.Self.setFightingPower();
		}
		void hideWeapon()
		{
			for(int i=0;i<WeaponTFs.Length;i++)
			{
				WeaponTFs[i].gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// All effects are cleared first. An unowned weapon then shows all effects. Level 2 or 3
		/// adds material effects only, and level 4 or more shows all effects. An owned weapon at
		/// level 0 or 1 ends with none.
		/// </summary>
		public void SetWeaponEffects()
		{
			Transform WeaponTf=Weapons[curWeaponI];
			int Level=Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;
			WeaponTf.GetComponent<WeaponEffects>().ShowAllEffects(false);
			if(!Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave)
			{
				WeaponTf.GetComponent<WeaponEffects>().ShowAllEffects(true);
			}
			if(Level>=2&&Level<4)
			{
				WeaponTf.GetComponent<WeaponEffects>().ShowMaterialEffects(true);
			}
			else if(Level>=4)
			{
				WeaponTf.GetComponent<WeaponEffects>().ShowAllEffects(true);
			}
		}
		float LastMousePositionX;
		public void SetBeginDrag(BaseEventData baseEventData)
		{
			// On Android the start point is taken only when exactly one finger is down; otherwise
			// the previous value stays.
			if(Application.platform==RuntimePlatform.Android)
			{
				if(Input.touchCount==1)
				{
					LastMousePositionX=Input.GetTouch(0).position.x;
				}
			}
			else
			{
				LastMousePositionX=Input.mousePosition.x;
			}
		}
		public void SetDrag(BaseEventData baseEventData)
		{
			float dragX=0.0f;
			if(Application.platform==RuntimePlatform.Android)
			{
				if(Input.touchCount==1)
				{
					Touch touch=Input.GetTouch(0);
					dragX=touch.position.x-LastMousePositionX;
					print(dragX);
					// A swipe of 100 pixels or more moves one weapon. The reference point resets
					// only after a move, so a slow swipe builds the distance up over many events.
					if(dragX>=100)
					{
						// A drag to the right moves to the previous weapon, and a drag to the left
						// moves to the next one.
						selectLeft(this.gameObject,null,null);
					}
					else if(dragX<=-100)
					{
						selectRight(this.gameObject,null,null);
					}
					if(Mathf.Abs(dragX)>=100)
						LastMousePositionX=Input.GetTouch(0).position.x;
				}
			}
			else
			{
				// With a mouse the same 100 pixel rule applies, measured from the mouse position.
				dragX=Input.mousePosition.x-LastMousePositionX;
				if(dragX>=100)
				{
				selectLeft(this.gameObject,null,null);
				}
				else if(dragX<=-100)
				{
				selectRight(this.gameObject,null,null);
				}
				if(Mathf.Abs(dragX)>=100)
					LastMousePositionX=Input.mousePosition.x;
			}
		}
}
}
