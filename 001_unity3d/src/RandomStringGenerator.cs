/*
 * Builds random strings of distinct characters drawn from a fixed alphanumeric alphabet. Each call
 * seeds System.Random with four bytes from the cryptographic generator.
 */
using System;
using System.Security.Cryptography;


/// <summary>
/// 生成随机字符串的工具类
/// </summary>
public class RandomStringGenerator
{
    /// <summary>
    /// 获取随机种子
    /// </summary>
    /// <returns>种子</returns>
    private static int getNewSeed()
    {
    	byte[] rndBytes = new byte[4];
    	RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
    	rng.GetBytes(rndBytes);
    	// The four random bytes form the seed, which may be negative; Random uses its absolute
    	// value.
    	return BitConverter.ToInt32(rndBytes, 0);
    }

    /// <summary>
    /// 获取指定长度的字符串
    /// </summary>
    /// <param name="len">获取的字符串长度</param>
    /// <returns>随机字符串</returns>
    public static string GetRandomString(int len)
    {
        // 59 symbols: the digit 0 and the letters o and O are left out.
        var AllChar = "123456789abcdefghijklmnpqrstuvwxyzABCDEFGHIJKLMNPQRSTUVWXYZ";

        //把随机字符串放在这里
        var RandomString = string.Empty;

        var RandomObject = new Random(getNewSeed());

        //直到取到指定的个数时终止循环
        while (RandomString.Length < len)
        {   //随机获取字符然后记下他的角标

            var CurrentChar = AllChar[RandomObject.Next(0, AllChar.Length)].ToString();

            //判断角标是否存在，而且不在随机字符中，如果没有就保存
            if (RandomString.IndexOf(CurrentChar) == -1)
                RandomString += CurrentChar;
        }
        return RandomString;
    }
}
