using System;

/// <summary>
/// Bridge to the App Store purchase of diamond bags. This platform has no store: every purchase
/// answers unpaid.
/// </summary>
public class IAPTool
{
    public static void BuyDiamond(FWDiamondBagType bagType, Action<bool> onCompleted)
    {
        Logs.Log("IAPTool.BuyDiamond " + bagType + ": no store on this platform, not paid", LogLevel.NORMAL);
        if (onCompleted != null)
        {
            onCompleted(false);
        }
    }
}
