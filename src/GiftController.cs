/*
 * Decides which gift-pack panel, if any, to pop up for the screen currently on top of
 * UiMgr.Self.UiPos. ShowGifts walks AldeniaManager.self.showGifts in order. It skips entries for
 * other screens, unknown pack ids, packs already bought, packs at their pop limit and failed
 * chance rolls, then opens the first entry that passes. startIndex lets a later ShowGifts(false)
 * resume after the entry shown last. popCounts keeps per-pack pop counts for the lifetime of this
 * component.
 */
using System;
using UnityEngine;

public class GiftController : MonoBehaviour
{
    /// <summary>
    /// Index where a resumed scan begins; ShowGifts(true) resets it to 0.
    /// </summary>
    private int startIndex;
    /// <summary>
    /// Pop count per GiftType, indexed by the enum's numeric value.
    /// </summary>
    private int[] popCounts=new int[9];
    
    private void Awake()
    {
        for (int i = 0; i < popCounts.Length; i++)
        {
            popCounts[i] = 0;
        }
    }
    
    /// <summary>
    /// Opens at most one panel per call. For example, if entry 1 is shown, startIndex becomes 2 and
    /// ShowGifts(false) starts at entry 2. If nothing qualifies, startIndex stays unchanged and
    /// nothing opens.
    /// </summary>
    public void ShowGifts(bool isStart)
    {
        if (isStart) startIndex = 0;

        for (int i = startIndex; i < AldeniaManager.self.showGifts.Count; i++)
        {
            // The entry's two field is compared with the top of UiPos cast to int, so an entry
            // matches only the screen it names.
            if ((int)UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1] == AldeniaManager.self.showGifts[i].two)
            {
                GiftType giftType = GetGiftType(AldeniaManager.self.showGifts[i].one);
                if (giftType == GiftType.NONE)
                {
                    continue;
                }
                // The four field caps pops: with four = 2, a pack is offered at most twice.
                if (GetIsBuiedGift(giftType) || popCounts[(int)giftType] >= AldeniaManager.self.showGifts[i].four)
                {
                    continue;
                }
                // Range with int bounds excludes the max, so roll is 1 to 99; a chance of 99 or more
                // always shows, 0 never does.
                int roll = UnityEngine.Random.Range(1, 100);
                // Example: with three = 30, the pack shows on rolls 1 to 30, about 30 in 99.
                if (roll > AldeniaManager.self.showGifts[i].three)
                {
                    continue;
                }
                // The count is raised before the panel opens, so the pop counts even if the panel
                // is closed at once.
                popCounts[(int)giftType]++;
                ShowGift(giftType);
                startIndex = i + 1;
                return;
            }
        }
    }

    /// <summary>
    /// Pack ids outside 0 to 8 map to NONE, and ShowGifts skips them.
    /// </summary>
    private GiftType GetGiftType(int index)
    {
        GiftType giftType = GiftType.NONE;
        switch (index)
        {
            case 0:
                giftType = GiftType.XSLB;
                break;
            case 1:
                giftType = GiftType.THLB;
                break;
            case 2:
                giftType = GiftType.CZLB;
                break;
            case 3:
                giftType = GiftType.ZZVIP;
                break;
            case 4:
                giftType = GiftType.SQTZ;
                break;
            case 5:
                giftType = GiftType.XCWZLB;
                break;
            case 6:
                giftType = GiftType.XGTHLB;
                break;
            case 7:
                giftType = GiftType.CWLB;
                break;
            case 8:
                giftType = GiftType.RWDLB;
                break;
            default:
                break;
        }
        return giftType;
    }

    /// <summary>
    /// XSLB uses MaoPanel's no-argument openPanel, which marks it as opened by this flow; closing
    /// it then calls UiMgr.Self.ShowGift(false) to continue the scan.
    /// </summary>
    private void ShowGift(GiftType giftType)
    {
        switch (giftType)
        {
            case GiftType.XSLB:
                UiMgr.Self.maoPanel.openPanel();
                break;
            case GiftType.THLB:
                UiMgr.Self.thPanel.openPanel();
                break;
            case GiftType.CZLB:
                UiMgr.Self.czPanel.openPanel();
                break;
            case GiftType.ZZVIP:
                UiMgr.Self.vipPanel.openPanel();
                break;
            case GiftType.SQTZ:
                UiMgr.Self.wgPanel.OpenPanel();
                break;
            case GiftType.XCWZLB:
                UiMgr.Self.xcPanel.OpenPanel();
                break;
            case GiftType.XGTHLB:
                UiMgr.Self.xgPanel.OpenPanel();
                break;
            case GiftType.CWLB:
                UiMgr.Self.petBagPanel.OpenPanel();
                break;
            case GiftType.RWDLB:
                UiMgr.Self.sgPanel.OpenPanel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unknown types count as bought, so they are never shown.
    /// </summary>
    private bool GetIsBuiedGift(GiftType giftType)
    {
        bool buied = false;
        switch (giftType)
        {
            case GiftType.XSLB:
                buied = Data.self.saveYiMao;
                break;
            case GiftType.THLB:
                buied = Data.self.saveBuyThLib;
                break;
            case GiftType.CZLB:
                buied = Data.self.saveBuyCzLib;
                break;
            case GiftType.ZZVIP:
                buied = Data.self.saveIsVip3;
                break;
            case GiftType.SQTZ:
                buied = Data.self.saveWeaponBag;
                break;
            case GiftType.XCWZLB:
                buied = Data.self.saveXiangchengBag;
                break;
            case GiftType.XGTHLB:
                buied = Data.self.saveXiaoguoBag;
                break;
            case GiftType.CWLB:
                buied = Data.self.savePetBag;
                break;
            case GiftType.RWDLB:
                buied = Data.self.saveSuperbigBag;
                break;
            default:
                buied = true;
                break;
        }
        return buied;
    }
}
