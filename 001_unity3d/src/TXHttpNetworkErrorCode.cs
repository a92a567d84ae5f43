/*
 * Integer result codes compared with HTTP error results; NetWorkHttpError starts txError.errCode
 * at Err_Default.
 */
using UnityEngine;

public class TXHttpNetworkErrorCode
{
    public static int Err_OK = 0;
    public static int Err_TX = 301;                //用户态错误

    public static int Err_Need_Login = 1018;          //帐号不在线（强退导致）
    public static int Err_Default = -199999;       // IOS SDK 一开始的默认值
    public static int Err_Lack_Of_Balance = 1004;    //余额不足
}
