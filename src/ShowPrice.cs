/*
 * Runs once in Awake: when UiMgr.Self.isStringentPrice is set it shows the stringents objects and
 * hides the looses objects, and the reverse otherwise.
 */
using UnityEngine;

public class ShowPrice : MonoBehaviour
{
	public GameObject[] stringents;

	public GameObject[] looses;

	void Awake()
	{
		Show();
	}

	void Show()
	{
		bool isStringent = UiMgr.Self.isStringentPrice;

		for (int i = 0; i < stringents.Length; i++)
		{
			stringents[i].SetActive(isStringent);
		}
		for (int i = 0; i < looses.Length; i++)
		{

			looses[i].SetActive(!isStringent);
		}
	}
}
