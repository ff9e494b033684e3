/*
 * Shows one bag offer the player has not yet bought, with a countdown to the end of the current
 * clock hour, and hides itself when no offer is left or the countdown runs out. On enable,
 * GetBagList gathers the unbought bags in a fixed order, ShowBags picks one from the hour, and the
 * remaining seconds are read from the wall clock. Update then advances a tenths counter every 0.1
 * s of unscaled time, and ShowTime redraws minutes, seconds and tenths.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeLimitBag : MonoBehaviour {
	enum BagType
	{
		XC,
		XG,
		Pet,
		VIP
	};
	int FixedTime;
	float LastTime;
	public Text Minute;
	public Text Second;
	public Text MSecond;
	int Msecond;
	int BagI;
	int UnBuiedBagsNum;
	List<BagType> bagTypes=new List<BagType>();
	public Transform xcTF;
	public Transform xgTF;
	public Transform petTF;
	public Transform vipTF;
	void OnEnable()
	{
		ShowBags();
		// Seconds left in the hour. At 14:37:20 this is (60-37)*60-20 = 1360, but the ShowTime
		// call just below sees Msecond at 10 and takes one off, so the display opens at 22 and 39.
		FixedTime=(60-DateTime.Now.Minute)*60-DateTime.Now.Second;
		LastTime=Tool.unscaledTime;
		Msecond=10;
		ShowTime();
	}
	void Update()
	{
		if((Tool.unscaledTime-LastTime)>=0.1f)
		{
			// Counts 10 down to 1 each 0.1 s of unscaled time, then wraps to 10, so ten steps make a
			// second. ShowTime only takes off a second when it reads 10. LastTime moves on by the
			// step itself, so a late frame doesn't put the countdown behind the clock.
			Msecond=Msecond>=2?--Msecond:10;
			LastTime+=0.1f;
			ShowTime();
		}
	}
	public void ShowBags()
	{
		GetBagList();
		if(UnBuiedBagsNum<=0)
		{
			gameObject.SetActive(false);
			return;
		}
		// The offer rotates each hour. With three unbought bags at 14:00, 14%3 = 2 picks the third
		// entry in the order XC, XG, Pet, VIP. The early return above keeps the modulo from
		// running with a count of zero.
		BagI=DateTime.Now.Hour%UnBuiedBagsNum;
		xcTF.gameObject.SetActive(false);
		xgTF.gameObject.SetActive(false);
		petTF.gameObject.SetActive(false);
		vipTF.gameObject.SetActive(false);
		switch(bagTypes[BagI])
		{
		case BagType.XC:
			xcTF.gameObject.SetActive(true);
			break;
		case BagType.XG:
			xgTF.gameObject.SetActive(true);
			break;
		case BagType.Pet:
			petTF.gameObject.SetActive(true);
			break;
		case BagType.VIP:
			vipTF.gameObject.SetActive(true);
			break;
		}
	}
	void ShowTime()
	{
		if(Msecond==10)
		{
			FixedTime--;
		}
		// Reaching zero deactivates the object, but the text below is still written in this same
		// call.
		if(FixedTime<=0)
		{
			gameObject.SetActive(false);
		}
		// Values under ten get a leading zero, so 5 minutes shows as 05.
		if(FixedTime/60>=10)
		{
			Minute.text=(FixedTime/60).ToString()+"〞";
		}
		else
		{
			Minute.text="0"+(FixedTime/60).ToString()+"〞";
		}
		if(FixedTime%60>=10)
		{
			Second.text=(FixedTime%60).ToString()+"′";
		}
		else
		{
			Second.text="0"+(FixedTime%60).ToString()+"′";
		}
		MSecond.text=Msecond.ToString();
	}
	void GetBagList()
	{
		bagTypes.Clear();
		UnBuiedBagsNum=0;
		if(!Data.self.saveXiangchengBag)
		{
			bagTypes.Add(BagType.XC);
			UnBuiedBagsNum++;
		}
		if(!Data.self.saveXiaoguoBag)
		{
			bagTypes.Add(BagType.XG);
			UnBuiedBagsNum++;
		}
		if(!Data.self.savePetBag)
		{
			bagTypes.Add(BagType.Pet);
			UnBuiedBagsNum++;
		}
		if(!Data.self.saveIsVip3)
		{
			bagTypes.Add(BagType.VIP);
			UnBuiedBagsNum++;
		}
	}
}
