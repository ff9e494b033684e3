/*
 * Mall button that opens the weapon-bundle panel while the bundle is unowned. Once the saved flag
 * is set or all five bundle weapons are owned, each frame shows its bought marker inside the mall
 * and hides the button elsewhere.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WGBtn : MonoBehaviour {

	public GameObject Buied;

	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenWGPanel);
	}

	void OnEnable()
	{
		// Persisting the flag here matters because the click handler reads only the flag, not the
		// weapon check.
		if(!Data.self.saveWeaponBag&&CheckBuyAllWeapons())
		{
			Data.self.saveWeaponBag = true;
			Data.self.SetSaveData();
		}
	}

	// Update is called once per frame
	void Update () {
		if (Data.self.saveWeaponBag || CheckBuyAllWeapons()) {

			if (UiMgr.Self.mallCenter.gameObject.activeSelf) {
				if (Buied && !Buied.activeSelf) {
					Buied.SetActive (true);
				}
			} else {
				gameObject.SetActive (false);
			}
		} else {
			if (Buied && Buied.activeSelf) {
				Buied.SetActive (false);
			}
		}
	}

	/// <summary>
	/// True only when player 0 slot 2 and slots 1 and 2 of players 1 and 2 are all owned.
	/// </summary>
	bool CheckBuyAllWeapons()
	{
		if (Data.self._savePlayers[0].saveWeapons [2].isHave && Data.self._savePlayers[1].saveWeapons [1].isHave
			&& Data.self._savePlayers[1].saveWeapons [2].isHave && Data.self._savePlayers [2].saveWeapons [1].isHave
			&& Data.self._savePlayers [2].saveWeapons [2].isHave) {
			return true;
		}
		return false;
	}

    void OpenWGPanel(GameObject _listener, object _args, params object[] _params)
    {
		if(!Data.self.saveWeaponBag)
			UiMgr.Self.wgPanel.OpenPanel (false);
    }

   
}
