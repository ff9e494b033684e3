/*
 * Button for the character bundle. It opens SGPanel while the bundle is unbought. Once the flag is
 * saved or all players are unlocked, it shows a bought marker while the mall is open and hides
 * itself anywhere else.
 */
using UnityEngine;

public class SGBtn : MonoBehaviour
{
	public GameObject Buied;

	void Awake()
	{
		EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OpenSGPanel);
	}

	private void OnEnable()
	{
		// Owning every player without the flag counts as having bought the bundle, so the flag is
		// written and saved.
		if (!Data.self.saveSuperbigBag && CheckBuyAllPlayers())
		{
			Data.self.saveSuperbigBag = true;
			Data.self.SetSaveData();
		}
	}

	private void Update()
	{
		if (Data.self.saveSuperbigBag || CheckBuyAllPlayers())
		{
			if (UiMgr.Self.mallCenter.gameObject.activeSelf)
			{
				if (Buied && !Buied.activeSelf)
				{
					Buied.SetActive(true);
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			if (Buied && Buied.activeSelf)
			{
				Buied.SetActive(false);
			}
		}
	}

	bool CheckBuyAllPlayers()
	{
		// Returns true only when every saved player has a level above 0; an empty array also
		// returns true.
		for (int i = 0; i < Data.self._savePlayers.Length; i++)
		{
			if ((int)Data.self._savePlayers[i].level <= 0)
			{
				return false;
			}
		}

		return true;
	}

	void OpenSGPanel(GameObject _listener, object _args, params object[] _params)
	{
		if (!Data.self.saveSuperbigBag)
		{
			UiMgr.Self.sgPanel.OpenPanel(false);
		}
	}
}
