/*
 * Root of the pet-select screen, holding the references the other scripts reach through
 * UiMgr.Self.petSelectPanel. OpenPetSelectPanel hides the calling object and remembers it, so
 * Back, wired to both close and next, can show it again.
 */
using UnityEngine;
namespace PetSelect
{
    public class PetSelectPanel : MonoBehaviour
    {
        public MidPetCtl midPetCtl;
        public Fight fight;
        public PetProperty petProperty;
        public upgradePanel upgradepanel;

        public int[] PetSdkId;

        [System.NonSerialized]
        public GameObject ParentObj;

        public GameObject close, next;
        void Awake()
        {
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Back);
            EventTriggerListener.Get(next).SetEventHandle(EnumTouchEventType.OnClick, Back);
        }

        /// <summary>
        /// OnEnable pushes a UI position and a back action onto UiMgr's lists, and OnDisable pops
        /// the last entry of each. The pairing holds only while panels close in reverse order of
        /// opening.
        /// </summary>
        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.pet);
            UiMgr.Self.PanelAction.Add(() =>
            {
                Back(this.gameObject, null);
            });
            UiMgr.Self.ShowGift(true);
        }
        void OnDisable()
        {
            if (UiMgr.Self.UiPos.Count >= 1)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }

        void Back(GameObject _listener, object _args, params object[] _params)
        {
            this.gameObject.SetActive(false);
            if (ParentObj != null)
                ParentObj.SetActive(true);
        }
        public void OpenPetSelectPanel(GameObject FromObj)
        {
            ParentObj = FromObj;
            if (ParentObj != null)
                ParentObj.SetActive(false);
            this.gameObject.SetActive(true);
        }
    }
}
