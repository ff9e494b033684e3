/*
 * Sells coin and diamond packs through Payment. Each button is bound in Awake with its pack's
 * sdkId. A payment is credited only from the success callback. Other panels call GetCoinSdkId or
 * GetDiamondSdkId to pick a pack for a shortfall, GetPriceOfGoods to get the amount and price for
 * display, and CoinDiamondBuyBack to credit the pack.
 */
using System;
using UnityEngine;

namespace Mall
{
    /// <summary>
    /// 金币包和钻石包：每个包一个计费点 sdkId 和到账数量（价格在 ReadData 里）。
    /// 商城里点包直接购买；别的界面不够时按差额选包（GetCoinSdkId/GetDiamondSdkId），
    /// 付款成功后 CoinDiamondBuyBack 到账。
    /// </summary>
    public class CommonGoods : MonoBehaviour
    {
        [Serializable]
        public class Goods
        {
            public int sdkId;
            public int num;         //到账的金币或钻石数量
            public GameObject buyBtn;
        }
        public Goods[] coinGoods;
        public Goods[] diamondGoods;

        void Awake()
        {
            for (int i = 0; i < coinGoods.Length; i++)
            {
                // The sdkId is passed as an extra handler argument. BuyGoods reads it back as
                // _params[0], so one handler serves every button.
                EventTriggerListener.Get(coinGoods[i].buyBtn).SetEventHandle(EnumTouchEventType.OnClick, BuyGoods, coinGoods[i].sdkId);
            }
            for (int i = 0; i < diamondGoods.Length; i++)
            {
                EventTriggerListener.Get(diamondGoods[i].buyBtn).SetEventHandle(EnumTouchEventType.OnClick, BuyGoods, diamondGoods[i].sdkId);
            }
        }

        void BuyGoods(GameObject _listener, object _args, params object[] _params)
        {
            int sdkId = (int)_params[0];
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
            // The callback runs only when payment succeeds. It credits the pack first and then
            // sends a ChargeLog for that sdkId.
            Payment.self.SetBuy(sdkId, () =>
            {
                CoinDiamondBuyBack(sdkId);
                ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(chargeLog);
            });
        }

        /// <summary>够补差额的最小金币包；没有一个够时给最大的</summary>
        public int GetCoinSdkId(int coinNum)
        {
            return GetFitGoods(coinGoods, coinNum).sdkId;
        }

        /// <summary>够补差额的最小钻石包；没有一个够时给最大的</summary>
        public int GetDiamondSdkId(int diamondNum)
        {
            return GetFitGoods(diamondGoods, diamondNum).sdkId;
        }

        /// <summary>{到账数量, 价格(元)}，给 SecondSure.setProperty 显示</summary>
        public int[] GetPriceOfGoods(int sdkId)
        {
            // The price is truncated to int, so a fractional price loses its fraction.
            return new int[] { GetGoods(sdkId).num, (int)ReadData.self.DicData[sdkId].Price };
        }

        /// <summary>充值包付款成功：金币包加金币，钻石包加钻石，并保存</summary>
        public void CoinDiamondBuyBack(int sdkId)
        {
            // Both arrays are searched. An sdkId listed in both would credit coins and diamonds,
            // and an unknown sdkId credits nothing but still saves.
            for (int i = 0; i < coinGoods.Length; i++)
            {
                if (coinGoods[i].sdkId == sdkId)
                {
                    Data.self.saveCoin += coinGoods[i].num;
                }
            }
            for (int i = 0; i < diamondGoods.Length; i++)
            {
                if (diamondGoods[i].sdkId == sdkId)
                {
                    Data.self.saveDiamond += diamondGoods[i].num;
                }
            }
            Data.self.SetSaveData();
        }

        /// <summary>
        /// Picks the smallest pack whose num is at least needNum. For example, with packs 100, 500
        /// and 1000, a need of 300 gives 500, and a need of 2000 gives 1000 because it is the
        /// biggest. The array must be non-empty because goods[0] is read.
        /// </summary>
        Goods GetFitGoods(Goods[] goods, int needNum)
        {
            Goods fit = null;
            Goods biggest = goods[0];
            for (int i = 0; i < goods.Length; i++)
            {
                if (goods[i].num >= needNum && (fit == null || goods[i].num < fit.num))
                    fit = goods[i];
                if (goods[i].num > biggest.num)
                    biggest = goods[i];
            }
            return fit != null ? fit : biggest;
        }

        Goods GetGoods(int sdkId)
        {
            for (int i = 0; i < coinGoods.Length; i++)
            {
                if (coinGoods[i].sdkId == sdkId)
                    return coinGoods[i];
            }
            for (int i = 0; i < diamondGoods.Length; i++)
            {
                if (diamondGoods[i].sdkId == sdkId)
                    return diamondGoods[i];
            }
            // When no pack matches, this returns null.
            return null;
        }
    }
}
