/*
 * Holds the purchasable item table set in the inspector, indexes it by sdkId into DicData during
 * Awake, and exposes itself through the static self.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ThingItem
{
	public int sdkId;
	public int ItemId;
	public float Price;
	public int level;
	public string name;
}

public class ReadData : MonoBehaviour
{
	#region 数据成员

	public static ReadData self;

	public ThingItem[] thingItem;

	public Dictionary<int, ThingItem> DicData = new Dictionary<int, ThingItem>();

	#endregion

	public void Awake()
	{
		self = this;

		Initdata();
	}

	public void Initdata()
	{
		for (int i = 0; i < thingItem.Length; i++)
		{
			int sdkId = thingItem[i].sdkId;
			// Dictionary.Add throws on a repeated sdkId, so each item needs a distinct one;
			// calling Initdata a second time throws the same way.
			DicData.Add(sdkId, thingItem[i]);
		}
	}
}
