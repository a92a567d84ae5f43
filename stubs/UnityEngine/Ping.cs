// Stand-in for UnityEngine.Ping: no ICMP here; a loopback address answers at once (time 0), any other fails at once (time -1).
using System.Net;

namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
            ip = address;
            time = IPAddress.TryParse(address, out IPAddress parsed) && IPAddress.IsLoopback(parsed) ? 0 : -1;
        }

        public string ip { get; }
        public bool isDone => true;
        public int time { get; }
    }
}
