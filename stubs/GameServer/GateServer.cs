// Stand-in game server (TCP gate): FWPackage frames with SockSerializer bodies; login against the HTTP server's tokens, ping, kick (game sessions in GateGames.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed partial class GateServer
    {
        /// <summary>ReplyMessage.errorNo values the client reads.</summary>
        public const int LoginOk = 0, LoginRetry = 5, LoginNewToken = 12, Kicked = 14;

        private readonly ServerState state;
        private readonly TcpListener listener;
        private readonly List<GateConnection> connections = new List<GateConnection>();
        private readonly Timer pingTimer, furyTimer;
        private readonly SockSerializer serializer = new SockSerializer();

        /// <summary>When set, the next login is answered with this errorNo (e.g. 5 or 12) instead of being checked.</summary>
        public int? NextLoginError;

        public GateServer(ServerState state, int port)
        {
            this.state = state;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "StandIn gate" }.Start();
            pingTimer = new Timer(_ => { PingAll(); MatchWaiting(); }, null, 5000, 5000);
            furyTimer = new Timer(_ => { FuryTick(); RuneTick(); }, null, 1000, 1000);
            runes = state.LoadData("get_symbol_config")?["list"] as Dictionary<string, object> ?? new Dictionary<string, object>();
            FirstRuneAfter = TimeSpan.FromSeconds(Int(runes, "first_refresh_time"));
            RuneCycle = TimeSpan.FromSeconds(Int(runes, "refresh_cycle"));
        }

        /// <summary>The user ids logged in on the gate now.</summary>
        public List<int> OnlineUsers
        {
            get
            {
                var users = new List<int>();
                lock (connections)
                {
                    foreach (GateConnection c in connections) if (c.UserId != 0) users.Add(c.UserId);
                }
                return users;
            }
        }

        /// <summary>Tells a connection it is kicked (FW_SC_REPLY_MESSAGE errorNo 14) and closes it.</summary>
        private static void KickConnection(GateConnection c)
        {
            c.Send(FWProtocol.FW_SC_REPLY_MESSAGE, new Login.ReplyMessage { UserID = c.UserId, errorNo = Kicked, describeString = "kicked" });
            c.Close();
        }

        /// <summary>Drops the user's connection without a word, as a lost network would.</summary>
        public void Disconnect(int userId)
        {
            foreach (GateConnection c in ConnectionsOf(userId)) c.Close();
        }

        public void Stop()
        {
            pingTimer.Dispose();
            furyTimer.Dispose();
            listener.Stop();
            List<GateConnection> all;
            lock (connections) all = new List<GateConnection>(connections);
            foreach (GateConnection c in all) c.Close();
        }

        private List<GateConnection> ConnectionsOf(int userId)
        {
            lock (connections) return connections.FindAll(c => c.UserId == userId && userId != 0);
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                var connection = new GateConnection(this, client);
                lock (connections) connections.Add(connection);
                new Thread(connection.Read) { IsBackground = true, Name = "StandIn gate connection" }.Start();
            }
        }

        private void PingAll()
        {
            List<GateConnection> all;
            lock (connections) all = connections.FindAll(c => c.UserId != 0);
            foreach (GateConnection c in all)
            {
                c.Send(FWProtocol.FW_PING, new Login.DelaySynch { UserID = 0, SynTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            }
        }

        internal void Closed(GateConnection connection, int userId)
        {
            lock (connections) connections.Remove(connection);
            if (userId != 0 && ConnectionsOf(userId).Count == 0) UserLeft(userId);
        }

        internal T Decode<T>(byte[] body) where T : new()
        {
            lock (serializer)
            {
                using (var stream = new MemoryStream(body))
                {
                    return (T)serializer.Deserialize(stream, new T(), typeof(T));
                }
            }
        }

        /// <summary>One frame from a client. Ids below 256 are lobby messages; 256 and up are in-match events.</summary>
        internal void Handle(GateConnection connection, FWPackage.LogicPackage package)
        {
            switch (package.ProtocolID)
            {
                case FWProtocol.FW_PLAYER_LOGIN:
                    Login(connection, Decode<Login.LoginServer>(package.byteContent));
                    break;
                case FWProtocol.FW_PING:
                    connection.LastPingEcho = Decode<Login.DelaySynch>(package.byteContent);
                    break;
                default:
                    if (connection.UserId == 0)
                    {
                        connection.Send(FWProtocol.FW_SC_REPLY_MESSAGE, new Login.ReplyMessage { UserID = 0, errorNo = LoginNewToken, describeString = "not logged in" });
                    }
                    else HandleGame(connection, package);
                    break;
            }
        }

        private void Login(GateConnection connection, Login.LoginServer login)
        {
            int errorNo = LoginOk;
            string describe = "ok";
            int? forced = NextLoginError;
            NextLoginError = null;
            if (forced.HasValue)
            {
                errorNo = forced.Value;
                describe = "forced by test";
            }
            else
            {
                lock (state.Lock)
                {
                    UserRecord user = state.Find(login.UserID);
                    if (user == null || string.IsNullOrEmpty(user.Token) || user.Token != login.Token)
                    {
                        errorNo = LoginNewToken;
                        describe = "token not valid";
                    }
                }
            }
            if (errorNo == LoginOk)
            {
                connection.UserId = login.UserID;
                foreach (GateConnection old in ConnectionsOf(login.UserID))
                {
                    if (old != connection) KickConnection(old);
                }
            }
            connection.Send(FWProtocol.FW_SC_REPLY_LOGIN, new Login.ReplyMessage { UserID = login.UserID, errorNo = errorNo, describeString = describe });
            if (errorNo == LoginOk)
            {
                connection.Send(FWProtocol.FW_PING, new Login.DelaySynch { UserID = 0, SynTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            }
        }
    }

    /// <summary>One client connection: reads frames on its own thread, writes under a lock.</summary>
    internal sealed class GateConnection
    {
        private readonly GateServer gate;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private int closed;
        public volatile int UserId;
        public Login.DelaySynch LastPingEcho;

        public GateConnection(GateServer gate, TcpClient client)
        {
            this.gate = gate;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public void Read()
        {
            byte[] pending = new byte[0];
            byte[] buffer = new byte[4096];
            try
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read < 1) break;
                    int had = pending.Length;
                    Array.Resize(ref pending, had + read);
                    Buffer.BlockCopy(buffer, 0, pending, had, read);
                    int index = 0;
                    while (true)
                    {
                        FWPackage.LogicPackage package = FWPackage.SplitLogicPackage(pending, index);
                        if (package.ProtocolID == 0) break;
                        index += FWPackage.PROTOCOL_HEADER_LENGTH + package.byteContent.Length;
                        gate.Handle(this, package);
                    }
                    if (index > 0)
                    {
                        byte[] rest = new byte[pending.Length - index];
                        Buffer.BlockCopy(pending, index, rest, 0, rest.Length);
                        pending = rest;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
            catch (Exception e) { Console.WriteLine("StandIn gate: dropped a connection on " + e); }
            Close();
        }

        public void Send<T>(uint protocolId, T message)
        {
            SendFrame(FWPackage.Package(protocolId, message));
        }

        public void SendFrame(byte[] frame)
        {
            try
            {
                lock (stream) stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { Close(); }
        }

        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) == 1) return;
            int userId = UserId;
            UserId = 0;
            client.Close();
            gate.Closed(this, userId);
        }
    }
}
