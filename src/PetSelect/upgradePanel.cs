/*
 * Dialog for upgrading the selected pet when coins and food are not enough, opened by
 * PetCtlBtn.Advance. showBtn computes the coin, food and diamond costs with the same formulas as
 * PetCtlBtn and shows the food held. The player can close it, leave for the boss chapter, or pay
 * diamonds. Paying tries the spend; on a shortfall it buys diamonds, after confirmation when
 * IsSecondSure is set, and retries once from the purchase callback. Success raises the level,
 * saves, logs and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PetSelect
{
    public class upgradePanel : MonoBehaviour
    {
        public Text CoinCost, FoodCost, FoodNum, DiamondCost, NameText;
        upPetNeedCost cost;
        int upCostCoin, upCostPetFood, upGradeDiomandCost;
        public GameObject close, goCapter, upgradeBy;

        /// <summary>
        /// These are read from MidPetCtl only on enable, so the costs shown and charged belong to
        /// the pet selected when the dialog opened.
        /// </summary>
        int tempSelectNum = -1, petLevel = -1;
        void Awake()
        {
            EventTriggerListener.Get(close).SetEventHandle(EnumTouchEventType.OnClick, Close);
            EventTriggerListener.Get(goCapter).SetEventHandle(EnumTouchEventType.OnClick, GoCapter);
            EventTriggerListener.Get(upgradeBy).SetEventHandle(EnumTouchEventType.OnClick, upgradeByDiamond);
        }
        void OnEnable()
        {
            showBtn();
        }

        void showBtn()
        {
            tempSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = (int)Data.self.savePetLevels[tempSelectNum];
            cost = UiMgr.Self.upPetCost[tempSelectNum];
            NameText.text = "升级" + UiMgr.Self.petSelectPanel.petProperty.Names[tempSelectNum].ToString();
            FoodNum.text = "当前拥有：" + Data.self.savePetFood.ToString();
            upCostCoin = cost.coinBase + petLevel * cost.coinAddWithLevel;
            CoinCost.text = upCostCoin.ToString();
            // Food and diamond costs are base times costCliff to the power of level minus one,
            // cast down to int. With diamondBase 20, costCliff 1.5 and level 3, that gives 45.
            upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, petLevel - 1));
            FoodCost.text = upCostPetFood.ToString();
            upGradeDiomandCost = (int)(cost.diamondBase * Mathf.Pow(cost.costCliff, petLevel - 1));
            DiamondCost.text = upGradeDiomandCost.ToString();
        }
        void GoCapter(GameObject _listener, object _args, params object[] _params)
        {
            // Both this dialog and the whole pet panel close before the jump to the boss chapter.
            this.gameObject.SetActive(false);//upPanel
            UiMgr.Self.petSelectPanel.gameObject.SetActive(false);
            UiMgr.Self.CapterPanelTF.capterTF.goBossChapter();
        }
        void upgradeByDiamond(GameObject _listener, object _args, params object[] _params)
        {
            // The product is picked from the diamond shortfall (cost minus diamonds held) before
            // it is known whether the spend succeeds.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upGradeDiomandCost - (int)Data.self.saveDiamond);
            if (!ConsumeDiamondCost())
            {
                if (UiMgr.Self.IsSecondSure)
                {
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), delegate ()
                    {
                        Payment.self.SetBuy(sdkId, delegate ()
                        {
                            UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                            ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                            Logment.self.setCharge(chargeLog);
                            ConsumeDiamondCost();
                        });
                    });
                }
                else
                {
                    Payment.self.SetBuy(sdkId, delegate ()
                    {
                        UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                        ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                        Logment.self.setCharge(chargeLog);
                        ConsumeDiamondCost();
                    });
                }
            }
        }
        bool ConsumeDiamondCost()
        {
            // On failure nothing changes, and false starts the purchase path. On success the level
            // rises, data is saved, and the log records consume type 1, location 4 and the new
            // level.
            if (Data.self.SetUseDiamond(upGradeDiomandCost))
            {
                Data.self.savePetLevels[tempSelectNum]++;
                Data.self.SetSaveData();
                int itemId = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                int consumeType = 1;
                int consumeCost = upGradeDiomandCost;
                int consumeLocation = 4;
                int issus = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                int issusLevel = (int)Data.self.savePetLevels[tempSelectNum];
                ConsumeLog consumeLog = new ConsumeLog(itemId, consumeType, consumeCost, consumeLocation, issus, issusLevel);
                Logment.self.setConsumeLog(consumeLog);
                // The dialog closes itself before showSuccess redisplays the avatar and shows the
                // success panel.
                this.gameObject.SetActive(false);
                showSuccess();
                return true;
            }
            else return false;
        }
        void Close(GameObject _listener, object _args, params object[] _params)
        {
            this.gameObject.SetActive(false);
        }
        void showSuccess()
        {
            UiMgr.Self.setFightingPower();
            Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
            UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(tempSelectNum);
            if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
                UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
            UiMgr.Self.upSuccessPanel.showUp(false);
        }
    }
}
