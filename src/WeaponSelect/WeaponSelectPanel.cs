/*
 * Controls the weapon-select screen and holds per-player tables that other components read:
 * diamond prices, prefabs, SDK ids and item ids. Next goes on to chapter select when the saved
 * weapon is usable. Otherwise it asks the player to buy it and falls back to the highest usable
 * weapon if they decline. OnEnable pushes a page marker and a back action onto UiMgr's lists, and
 * OnDisable pops them. OnDisable also reverts an unusable saved weapon and hides both thumbnail
 * rows. Which row is shown depends on whether the player is 3.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WeaponSelect{
public class WeaponSelectPanel : MonoBehaviour {

	[System.Serializable]
	public class WeaponPrice
		{
			public int[] Price;
		}
		/// <summary>
		/// Indexed by player, then by weapon index minus one, since weapon 0 has no price.
		/// </summary>
		public WeaponPrice[] weaponPrices;

		[System.Serializable]
		public class RoleWeaponPrefab
		{
			public Transform[] WeaponPrefabs;
		}
		public RoleWeaponPrefab[] weaponPrefab;
		public int[] WeaponSdkId;

		[System.Serializable]
		public class WeaponItemId
		{
			public int[] ItemId;
		}
		public WeaponItemId[] weaponItemIds;
		public WeaponInfo weaponInfo;
		public BtnCtl btnCtl;
		public MoveWeapon moveWeapon;
		[System.NonSerialized]
		public bool DestoryParticle;
		public Transform PetBtn;
		int curPlayerI;
		int curWeaponI;
		public AudioClip FlyAudio;
		public AudioClip SelectWeaponAudio;
		public RoleSelect.BagsCtl bagsCtl;
		public Transform weaponImgClick;
		public Transform weaponImgClickZs;
		public Transform lrBtn;
		public Transform pet_tipTF;
		public GameObject next;
		public GameObject close;
		void Awake()
		{
			EventTriggerListener.Get(next).SetEventHandle(EnumTouchEventType.OnClick, GoCapter);
			EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
			// After the weapon tutorial is done, offers the time-limited diamond deal for weapon 2
			// to player 0 from chapter 5 and to player 1 from chapter 1, if that weapon is neither
			// owned nor on temporary use. It opens one frame later, after OnEnable has pushed this
			// panel's back action and page, so the deal's own back action sits above them.
			if(Data.self.saveIsTeachWeaponSelect&&UiMgr.Self.isShowLimitInWeapon)
			{
				curPlayerI = Data.self.curPlayerI;
				if(curPlayerI==0)
				{
					if(Data.self.savePassChapterI>=5&&!Data.self._savePlayers[curPlayerI].saveWeapons[2].isTempUse
						&&!Data.self._savePlayers[curPlayerI].saveWeapons[2].isHave)
					{
						Tool.SetCoroutine(this, UiMgr.Self.timeLimit.ShowDiamond, 0);
					}
				}
				else if(curPlayerI==1)
				{
					if(Data.self.savePassChapterI>=1
						&&!Data.self._savePlayers[curPlayerI].saveWeapons[2].isTempUse
						&&!Data.self._savePlayers[curPlayerI].saveWeapons[2].isHave)
					{
						Tool.SetCoroutine(this, UiMgr.Self.timeLimit.ShowDiamond, 0);
					}
				}
			}
		}
		void Start()
		{

		}
		void Update()
		{
			Data.self.showPetTip(pet_tipTF);
		}
		void GoCapter (GameObject _listener, object _args, params object[] _params)
		{	curPlayerI=Data.self.curPlayerI;
			curWeaponI=Data.self._savePlayers[curPlayerI].weaponI;
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
			// A weapon counts as usable when it is weapon 0, owned, or on temporary use.
			if(curWeaponI==0
				||Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave
				||Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse)
			{
				PageLog pageGoto = new PageLog ();
				pageGoto.type = 2;
				pageGoto.OriPage = "武器选择界面";
				pageGoto.GoalPage = "选关界面";
				pageGoto.remark=UiMgr.Self.uId;
				Logment.self.setPageGoto(pageGoto);
				UiMgr.Self.weaponSelectPanel.gameObject.SetActive(false);
				// Chapter selection opens only when neither the chapter panel nor deadTop is
				// already showing.
				if((!UiMgr.Self.CapterPanelTF.gameObject.activeSelf)&&(!UiMgr.Self.deadTop.gameObject.activeSelf))
				{
					UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
				}
			}
			else
			{
				// Weapons 1 and 2, and player 3's weapon 3, are priced in diamonds from
				// weaponPrices. Any other weapon 3 takes its price from ReadData.DicData under the
				// player's WeaponSdkId, and the dialog shows it in yuan. For example, player 0
				// with weapon 2 reads weaponPrices[0].Price[1].
				bool isDiamondPrice=curWeaponI<3;
				if(curPlayerI==3&&curWeaponI==3)
				{
					isDiamondPrice=true;
				}
				int Price=!isDiamondPrice?(int)ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI]].Price:UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI-1];
				string mainTitle="当前武器未购买，是否花费"+Price+(!isDiamondPrice?"元":"钻石")+"购买？";
				string sureTitle=!isDiamondPrice?"<size=33>"+Price+"</size>元购买":"购买";
				UiMgr.Self.tipMessage.showTips(mainTitle,sureTitle,()=>{//确定

						// Confirming hands the purchase to btnCtl.UnlockWeapon.
						btnCtl.UnlockWeapon(this.gameObject,null);
					},()=>{
						// Declining saves the highest usable weapon and then leaves the screen the
						// same way as the usable case.
						Data.self._savePlayers[curPlayerI].weaponI=GetMaxHavaWeapon();
						Data.self.SetSaveData();
						PageLog pageGoto = new PageLog ();
						pageGoto.type = 2;
						pageGoto.OriPage = "武器选择界面";
						pageGoto.GoalPage = "选关界面";
						pageGoto.remark=UiMgr.Self.uId;
						Logment.self.setPageGoto(pageGoto);
						UiMgr.Self.weaponSelectPanel.gameObject.SetActive(false);
						if((!UiMgr.Self.CapterPanelTF.gameObject.activeSelf)&&(!UiMgr.Self.deadTop.gameObject.activeSelf))
						{
							UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
						}
					});

			}
		}
		/// <summary>
		/// Scans from index 3 down and returns the first weapon that is owned or on temporary use;
		/// returns 0 if none is.
		/// </summary>
		int GetMaxHavaWeapon()
		{
			for(int i=3;i>-1;i--)
			{
				if(Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave||Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isTempUse)
				{
					return i;
				}
			}
			return 0;
		}
		void OnEnable()
		{
			DestoryParticle=false;
			UiMgr.Self.UiPos.Add(LogUiPos.weaponUp);
			UiMgr.Self.PanelAction.Add(()=>{
				Back(this.gameObject,null);
			});
			weaponImgClick.gameObject.SetActive(Data.self.curPlayerI<3);
			weaponImgClickZs.gameObject.SetActive(Data.self.curPlayerI==3);
			// No gift over the time-limited deal, which Awake opens a frame later: the check waits a frame too.
			Tool.SetCoroutine(this, () =>
			{
				if(!UiMgr.Self.timeLimit.gameObject.activeSelf&&Data.self.saveIsTeachWeaponSelect)
				{
					UiMgr.Self.ShowGift(true);
				}
			}, 0);
		}
		void OnDisable()
		{
			// Pops the last page marker and back action, guarded against empty lists. These are
			// this panel's own entries only if nothing was pushed after OnEnable.
			if(UiMgr.Self.UiPos.Count>=1)
			{
				UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count-1);
			}
			if(UiMgr.Self.PanelAction.Count>=1)
			{
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count-1);
			}
			// An unowned weapon picked while browsing is not kept: the saved weapon reverts to the
			// highest usable one.
			if(Data.self._savePlayers[Data.self.curPlayerI].weaponI>0
				&&(!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].isHave
					&&!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].isTempUse))
			{
				Data.self._savePlayers[Data.self.curPlayerI].weaponI=GetMaxHavaWeapon();
				Data.self.SetSaveData();
			}
			// The pet button comes back when the game, win or chapter panel is active.
			if(UiMgr.Self.gamePanel.gameObject.activeSelf||UiMgr.Self.GameWinPanelTF.gameObject.activeSelf
				||UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
			{
				PetBtn.gameObject.SetActive(true);
			}
			weaponImgClick.gameObject.SetActive(false);
			weaponImgClickZs.gameObject.SetActive(false);
		}
		void Back (GameObject _listener, object _args, params object[] _params)
		{
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
			this.gameObject.SetActive(false);
			// Back returns to role select unless the chapter panel, deadTop or the game-fail view
			// is showing.
			if((!UiMgr.Self.CapterPanelTF.gameObject.activeSelf)&&(!UiMgr.Self.deadTop.gameObject.activeSelf)
				&&(!UiMgr.Self.gamePanel.gameFail.gameObject.activeSelf))
			{
				UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
			}
		}
}
}
