using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Operations bridge: the channel's switches and gift pop-up tables (set in the scene), and through
/// the operator SDK the user id, the channel judgement and the activity UI.
/// </summary>
public class AldeniaManager : MonoBehaviour
{
    public static AldeniaManager self;

    public bool IsCanPopUp;
    public bool IsSecondSure;
    public bool IsPlayerGift;
    public bool IsShowInGame;
    public bool IsRoleShowSgPanal;
    public bool IsShowPetBag;
    public bool IsShowWeaponBag;
    public bool IsLevelShowSgPanal;
    public bool isShowSmallPriceBag;
    public bool IsStringentPrice;

    // Gift pop-ups by page (GiftController) and the free-bag chain (DoubleGift).
    public List<GiftConfig> showGifts;
    public List<GiftConfig> doubleGift;

    // China Telecom's (电信) channel names: on them pop-ups are off, prices stringent and the mask free.
    public List<string> dianXinChannels;

    /// <summary>
    /// One gift pop-up entry: one = the gift (GiftController's index, or DoubleGift's follow-up 1 or 2),
    /// two = the page (a LogUiPos value), three = the chance in percent, four = the cap per session.
    /// </summary>
    [Serializable]
    public class GiftConfig
    {
        public int one;
        public int two;
        public int three;
        public int four;
    }

    private AndroidJavaClass operatorSdk;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        operatorSdk = new AndroidJavaClass("com.quatanex.operatorsdk.api.OperatorSDKAPI");
    }

    // The player's id, made once by the operator SDK and kept.
    public string GetUserId()
    {
        return operatorSdk.CallStatic<string>("getUserId");
    }

    /// <summary>
    /// True on a China Telecom channel; also sets UiMgr.Self.isDianXin.
    /// </summary>
    public bool JudgeChannel()
    {
        UiMgr.Self.isDianXin = dianXinChannels.Contains(operatorSdk.CallStatic<string>("getChannel"));
        return UiMgr.Self.isDianXin;
    }

    // Sends the player's pay totals, chapter and items ("itemId_num_level,...") for the activity.
    public void setActivityUI(int type, int saveDayPayRmbNum, int saveAllPayRmbNum, int chapter, string items)
    {
        operatorSdk.CallStatic("setActivityUI", type, saveDayPayRmbNum, saveAllPayRmbNum, chapter, items);
    }

    // Opens the operator's activity UI.
    public void getAcyivityUI()
    {
        operatorSdk.CallStatic("getActivityUI");
    }
}
