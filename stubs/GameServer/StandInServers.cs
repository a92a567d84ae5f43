// Stand-in game servers: starts the HTTP server and the TCP gate on 127.0.0.1 over one shared in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

namespace GameServer
{
    /// <summary>
    /// The HTTP server and the gate, running until Stop/Dispose. The HTTP server issues the login
    /// tokens that the gate checks; both read the same per-user records.
    /// </summary>
    public sealed class StandInServers : IDisposable
    {
        public HttpGameServer Http { get; private set; }
        public GateServer Gate { get; private set; }
        public ServerState State { get; private set; }

        public static StandInServers Start(int httpPort, int gatePort, string dataDirectory = null)
        {
            var servers = new StandInServers();
            servers.State = new ServerState(dataDirectory ?? Path.Combine(AppContext.BaseDirectory, "Data"));
            servers.Http = new HttpGameServer(servers.State, httpPort);
            servers.Gate = new GateServer(servers.State, gatePort);
            return servers;
        }

        public void Stop()
        {
            if (Http != null) Http.Stop();
            if (Gate != null) Gate.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    /// <summary>One player's record as the server keeps it.</summary>
    public sealed class UserRecord
    {
        public int Uid;
        public string OpenId;
        public string Token;
        public Dictionary<string, object> Profile;
        public Dictionary<int, int> Bag = new Dictionary<int, int>();
        public Dictionary<int, int> Buffs = new Dictionary<int, int>();
        /// <summary>Campaign level id -> his fastest winning time in seconds.</summary>
        public Dictionary<int, double> PveTimes = new Dictionary<int, double>();
        /// <summary>Campaign level id -> the goals he has reached there, as get_achievement_pve hands them back (goal 1 is 4, goal 2 is 2, goal 3 is 1).</summary>
        public Dictionary<int, int> PveStars = new Dictionary<int, int>();
        /// <summary>type name ("barracks", "turret", "smithery") -> select_page and per page "P1" -> {S1.., select_stage, highest_stage}.</summary>
        public Dictionary<string, object> Buildings;
        public Dictionary<string, object> Pets;
        public List<Dictionary<string, object>> Mail = new List<Dictionary<string, object>>();
        public List<int> Friends = new List<int>();
        public Dictionary<int, long> PowerSentDay = new Dictionary<int, long>(); // friend uid -> the day (UTC) stamina was last sent
        public List<object> Tasks;
        public List<int> UnlockedAvatars = new List<int>();
        public List<string> AchievementAwards = new List<string>();
        public HashSet<string> OpenedPages = new HashSet<string>();
        public Dictionary<string, object> Activities;
        /// <summary>When the stamina point now refilling began, and when unlimited stamina runs out (Unix seconds).</summary>
        public long PowerSince, UnlimitedPowerUntil;
    }

    /// <summary>Users, issued tokens and the data files, shared by the HTTP server and the gate.</summary>
    public sealed class ServerState
    {
        public readonly object Lock = new object();
        public readonly string DataDirectory;
        public readonly Dictionary<int, UserRecord> Users = new Dictionary<int, UserRecord>();
        /// <summary>Config versions handed out by get_configs_version (Data/configs_version.json); a test may change them.</summary>
        public readonly Dictionary<string, object> ConfigVersions;
        private int nextUid = 10001;
        private int nextMailId = 1;

        public ServerState(string dataDirectory)
        {
            DataDirectory = dataDirectory;
            ConfigVersions = LoadData("configs_version") ?? new Dictionary<string, object>();
        }

        /// <summary>Reads Data/name.json afresh (each caller gets its own copy to change); null when absent.</summary>
        public Dictionary<string, object> LoadData(string name)
        {
            string path = Path.Combine(DataDirectory, name + ".json");
            return File.Exists(path) ? Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
        }

        public UserRecord FindByOpenId(string openId)
        {
            foreach (UserRecord user in Users.Values)
            {
                if (user.OpenId == openId) return user;
            }
            return null;
        }

        public UserRecord Find(int uid)
        {
            UserRecord user;
            return Users.TryGetValue(uid, out user) ? user : null;
        }

        /// <summary>A new player from Data/new_user.json: profile (made now unless it gives its own ctime; its power_past_time and
        /// unlimited_power_expires count from now), bag, buildings, pets, tasks, mail.</summary>
        public UserRecord CreateUser(string openId, string name, int gender, bool isAi)
        {
            Dictionary<string, object> template = LoadData("new_user") ?? new Dictionary<string, object>();
            var user = new UserRecord { Uid = nextUid++, OpenId = openId };
            user.Profile = template.ContainsKey("profile") ? (Dictionary<string, object>)template["profile"] : new Dictionary<string, object>();
            user.Profile["name"] = name ?? "";
            user.Profile["gender"] = gender;
            user.Profile["openid"] = openId ?? "";
            user.Profile["is_ai"] = isAi ? 1 : 0;
            if (!user.Profile.ContainsKey("ctime")) user.Profile["ctime"] = Now();
            user.PowerSince = Now() - Convert.ToInt64(user.Profile.ContainsKey("power_past_time") ? user.Profile["power_past_time"] : 0);
            user.UnlimitedPowerUntil = Now() + Convert.ToInt64(user.Profile.ContainsKey("unlimited_power_expires") ? user.Profile["unlimited_power_expires"] : 0);
            if (template.ContainsKey("bag"))
            {
                foreach (object item in (List<object>)template["bag"])
                {
                    var entry = (Dictionary<string, object>)item;
                    user.Bag[Convert.ToInt32(entry["id"])] = Convert.ToInt32(entry["count"]);
                }
            }
            user.Buildings = template.ContainsKey("buildings") ? (Dictionary<string, object>)template["buildings"] : new Dictionary<string, object>();
            user.Pets = template.ContainsKey("pets") ? (Dictionary<string, object>)template["pets"] : new Dictionary<string, object>();
            user.Tasks = template.ContainsKey("task") ? (List<object>)template["task"] : new List<object>();
            if (template.ContainsKey("mail"))
            {
                foreach (object item in (List<object>)template["mail"])
                {
                    var mail = (Dictionary<string, object>)item;
                    mail["to"] = user.Uid;
                    AddMail(user, mail);
                }
            }
            if (template.ContainsKey("avatars"))
            {
                foreach (object id in (List<object>)template["avatars"]) user.UnlockedAvatars.Add(Convert.ToInt32(id));
            }
            Users[user.Uid] = user;
            return user;
        }

        public void AddMail(UserRecord to, Dictionary<string, object> mail)
        {
            mail["mid"] = nextMailId++;
            to.Mail.Add(mail);
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
