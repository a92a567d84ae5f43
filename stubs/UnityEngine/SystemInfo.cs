// Stand-in for UnityEngine.SystemInfo: the device id, stable per machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static readonly Lazy<string> deviceId = new Lazy<string>(() =>
        {
            string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            if (seed.Length == 0) seed = Environment.MachineName;
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
        });

        public static string deviceUniqueIdentifier => deviceId.Value;
    }
}
