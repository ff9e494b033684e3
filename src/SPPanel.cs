/*
 * Shard info panel. The caller sets spIndex and activates it, and OnEnable fills in that shard's
 * name, image and ways to obtain it, one per child row. The two buttons close the panel and then
 * open a related bundle panel or close gbPanel, depending on the shard. While enabled it keeps a
 * close action on PanelAction.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 获得碎片之后，点击查看碎片名字和获得方式
/// </summary>

public class SPPanel : MonoBehaviour
{
	[System.Serializable]
	public class SpInform
	{
		public string spname;

		public string[] gettext;
	}

	public Transform nameTF;
	public Transform showtextTF;
	public Transform spImgTF;

	public SpInform[] spInform;
	[System.NonSerialized]
	public int spIndex;

	public GameObject close;
	public GameObject btn0;
	public GameObject btn1;

	void Awake()
	{
		EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
		EventTriggerListener.Get(btn0).SetEventHandle(EnumTouchEventType.OnClick, btnGoGet, 0);
		EventTriggerListener.Get(btn1).SetEventHandle(EnumTouchEventType.OnClick, btnGoGet, 1);
	}

	void OnEnable()
	{
		UiMgr.Self.PanelAction.Add(delegate
		{
			Back(gameObject, null);
		});

		showSpText();
	}

	private void OnDisable()
	{
		if (UiMgr.Self.PanelAction.Count >= 1)
		{
			UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
		}
	}

	/// <summary>
	/// spIndex indexes both spInform and gamerewardPanel.img_SP, so the two arrays must line up
	/// entry for entry.
	/// </summary>
	void showSpText()
	{
		nameTF.transform.GetComponent<Text>().text = spInform[spIndex].spname;
		spImgTF.GetComponent<RawImage>().texture = UiMgr.Self.gamerewardPanel.img_SP[spIndex];

		// Rows beyond the number of texts are hidden; for example 3 rows with 2 texts shows rows 0
		// and 1 and hides row 2. Each row needs a child named Text.
		for (int i = 0; i < showtextTF.childCount; i++)
		{
			if (i < spInform[spIndex].gettext.Length)
			{
				showtextTF.GetChild(i).FindChild("Text").GetComponent<Text>().text = spInform[spIndex].gettext[i];
				showtextTF.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				showtextTF.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	void btnGoGet(GameObject _listener, object _args, params object[] _params)
	{
		// The index comes from the extra argument passed in Awake: 0 for btn0 and 1 for btn1.
		int index = (int)_params[0];
		// Back runs first, so this panel's PanelAction entry is popped before another panel pushes
		// its own.
		Back(gameObject, null);

		// Button 0 opens xcPanel for shards 2 and 4 and xgPanel for shards 0 and 6, and otherwise
		// closes gbPanel if it is showing; button 1 always takes the gbPanel branch.
		if (index == 0)
		{
			if (spIndex == 4 || spIndex == 2)
			{
				UiMgr.Self.xcPanel.OpenPanel(false);
			}
			else if (spIndex == 0 || spIndex == 6)
			{
				UiMgr.Self.xgPanel.OpenPanel(false);
			}
			else if (UiMgr.Self.gbPanel.gameObject.activeSelf)
			{
				UiMgr.Self.gbPanel.gameObject.SetActive(false);
			}
		}
		else
		{
			if (UiMgr.Self.gbPanel.gameObject.activeSelf)
			{
				UiMgr.Self.gbPanel.gameObject.SetActive(false);
			}
		}
	}

	void Back(GameObject _listener, object _args, params object[] _params)
	{
		gameObject.SetActive(false);
	}
}
