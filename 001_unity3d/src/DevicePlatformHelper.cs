/*
 * Static helpers that return the app's version code and version name by forwarding to the shared
 * MSDKHelper instance.
 */
using UnityEngine;
using com.xd.FieldWarsEnterprise.msdk.unity3d;

/// <summary>
/// 设备平台Helper。
/// </summary>
public class DevicePlatformHelper
{
    public static string getVersionCode()
    {
        return MSDKHelper.Instance.getVersionCode();
    }

    public static string getVersionName()
    {
        return MSDKHelper.Instance.getVersionName();
    }
}
