/*
 * On enable, shows at most one bag offer: the XC bag if it is unbought, otherwise the XG bag if
 * that is unbought, otherwise neither.
 */
using UnityEngine;

namespace WinPanel{
public class BagsCtl : MonoBehaviour {
		public Transform xcTF;
		public Transform xgTF;
		void OnEnable()
		{
			xcTF.gameObject.SetActive(false);
			xgTF.gameObject.SetActive(false);
			ShowBags();
		}
		void ShowBags()
		{
			if(!Data.self.saveXiangchengBag)
			{
				xcTF.gameObject.SetActive(true);
				return;
			}
			if(!Data.self.saveXiaoguoBag)
			{
				xgTF.gameObject.SetActive(true);
			}
		}
}
}
