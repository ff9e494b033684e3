using System;
using UnityEngine;

/// <summary>
/// Bridge to the billing and operator SDKs. SetBuy asks the billing SDK to buy a product; the SDK
/// answers later through UnitySendMessage to this object (named "Payment" in the scene), and only
/// a "paid" answer runs the purchase's callback. Kept across scenes: UiMgr reads isPaying every frame.
/// </summary>
public class Payment : MonoBehaviour
{
    public static Payment self;

    // Set while a purchase waits for the billing SDK's answer; the back key is ignored meanwhile.
    [NonSerialized]
    public bool isPaying;

    private AndroidJavaClass billingSdk;
    private AndroidJavaClass operatorSdk;
    private int buySdkId;
    private Action onBought;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        billingSdk = new AndroidJavaClass("com.quatanex.billingsdk.api.BillingSDKAPI");
        operatorSdk = new AndroidJavaClass("com.quatanex.operatorsdk.api.OperatorSDKAPI");
    }

    /// <summary>
    /// Starts buying the product sdkId; onBought runs only when the billing SDK answers paid.
    /// </summary>
    public void SetBuy(int sdkId, Action onBought)
    {
        isPaying = true;
        buySdkId = sdkId;
        this.onBought = onBought;
        billingSdk.CallStatic("pay", sdkId);
    }

    // The billing SDK's answer, sent by UnitySendMessage: "paid" or "unpaid".
    void OnPayResult(string result)
    {
        isPaying = false;
        Debug.Log("Payment sdkId " + buySdkId + ": " + result);
        Action bought = onBought;
        onBought = null;
        if (result == "paid")
        {
            // Counts the purchase and its price in yuan; the day's total starts again on a new day.
            int price = (int)ReadData.self.DicData[buySdkId].Price;
            if (PlayerPrefs.GetInt("savePayDay") != DateTime.Now.DayOfYear)
                Data.self.saveDayPayRmbNum = 0;
            PlayerPrefs.SetInt("savePayDay", DateTime.Now.DayOfYear);
            Data.self.savePayNum++;
            Data.self.saveDayPayRmbNum += price;
            Data.self.saveAllPayRmbNum += price;
            Data.self.SetSaveData();
            bought();
        }
    }

    public bool GetIsHavaInternet()
    {
        return operatorSdk.CallStatic<bool>("isHaveInternet");
    }

    public void InitOperator()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                operatorSdk.CallStatic("init", activity);
            }
        }
    }

    // Contains "CHANNEL" when the channel bills large amounts instead of fixed billing points.
    public string GetPayType()
    {
        return operatorSdk.CallStatic<string>("getPayType");
    }

    // Whether the phone's operator is China Telecom (电信).
    public bool GetIsCT()
    {
        return operatorSdk.CallStatic<bool>("isCT");
    }

    public void ExitGame()
    {
        operatorSdk.CallStatic("exit");
    }

    // Opens the phone's mobile network setting, offered when no internet is found at start.
    public void SetMobileNet()
    {
        operatorSdk.CallStatic("setMobileNet");
    }
}
