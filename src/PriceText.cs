/*
 * Shows the price of the ReadData entry keyed by SdkId, followed by a currency suffix, in the
 * attached Text; ReadData's Awake must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceText : MonoBehaviour {
	Text tipText;

	public int SdkId;

	void Awake()
	{
		tipText = GetComponent<Text>();

		tipText.text = ReadData.self.DicData[SdkId].Price + "元";
	}
}
