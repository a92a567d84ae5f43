/*
 * Hashes the string's UTF-8 bytes with MD5 and returns the 16-byte digest as lower-case hex text.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digest of a string as 32 lower-case hex characters.
/// </summary>
public class Md5SumTool
{
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hashBytes;
        using (MD5 md5 = MD5.Create())
        {
            hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
        }
        StringBuilder hashString = new StringBuilder(hashBytes.Length * 2);
        foreach (byte b in hashBytes)
        {
            // "x2" pads each byte to two digits, so 0x0A becomes "0a" and the result is always 32
            // characters.
            hashString.Append(b.ToString("x2"));
        }
        return hashString.ToString();
    }
}
