/*
 * Shard collection display. Each frame it switches every shard between its empty and collected
 * look from the saved values, writes the collected count as sprite digits and fills the progress
 * bar. Clicking a shard button sets spPanel.spIndex and opens that panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuiPianCtrl
{
	public class SuiPianCtrl : MonoBehaviour
	{
		public Transform[] suipianTF;

		public Transform progressNumTF;

		public Image progressvalue;

		Image[] numIma;

		public GameObject[] btns;

		void Awake()
		{
			for (int i = 0; i < btns.Length; i++)
			{
				int index = i;
				EventTriggerListener.Get(btns[index]).SetEventHandle(EnumTouchEventType.OnClick, showSP, index);
			}
		}

		void Start()
		{
			showSuiPian();
		}

		void Update()
		{
			showSuiPian();
		}

		public void showSuiPian()
		{
			int t_num = 0;

			// The loop length is this object's child count, so saveSuiPian and suipianTF need at
			// least that many entries.
			int t_len = transform.childCount;

			for (int i = 0; i < t_len; i++)
			{
				// Child 0 is the missing-shard look and child 1 the collected look.
				if ((int)Data.self.saveSuiPian[i] == 0)
				{
					suipianTF[i].GetChild(0).gameObject.SetActive(true);
					suipianTF[i].GetChild(1).gameObject.SetActive(false);
				}
				else
				{
					t_num++;
					suipianTF[i].GetChild(0).gameObject.SetActive(false);
					suipianTF[i].GetChild(1).gameObject.SetActive(true);
				}
			}

			// The digit images are gathered again on every call, and this method runs every frame.
			Image[] t_Ima = new Image[progressNumTF.childCount];

			for (int i = 0; i < progressNumTF.childCount; i++)
			{
				t_Ima[i] = progressNumTF.GetChild(i).GetComponent<Image>();
			}

			UiMgr.Self.SetImageNumber(t_num, t_Ima, UiMgr.NumSpriteEnum.Purple);

			// Progress is measured against a fixed 7; for example 3 collected gives 3/7 ≈ 0.43.
			progressvalue.fillAmount = t_num * 1.0f / 7;
		}

		void showSP(GameObject _listener, object _args, params object[] _params)
		{
			int index = (int)_params[0];

			UiMgr.Self.spPanel.spIndex = index;
			UiMgr.Self.spPanel.gameObject.SetActive(true);
		}
	}

}
