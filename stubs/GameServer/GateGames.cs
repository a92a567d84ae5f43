// Stand-in game server (TCP gate), game sessions: user states, create/cancel/invite/join, match start, relay of in-match events, runes, game over.
using System;
using System.Collections.Generic;
using System.Linq;
using FWProtoPackage;
using CancelType = Login.ReplyCancelCreateGame.CancelType;
using GameMode = Login.GameMode;
using JoinType = Login.JoinGame.JoinType;
using NotifyType = Login.NotifyUserInviteState.NotifyType;
using TeamMode = Login.TeamMode;

namespace GameServer
{
    public sealed partial class GateServer
    {
        /// <summary>RespondUserStates.State values: online and idle, in a team/queue/match, not connected.</summary>
        public const long StateOnline = 0, StatePlaying = 1, StateOffline = 4294967296L;
        /// <summary>ReplyMessage.errorNo of FW_CS_INVITE_GAME when the friend cannot be asked (the client reads 2 as a timeout) and of FW_CS_JOIN_GAME when the invitation is gone.</summary>
        public const int InviteTimeout = 2, NoSuchInvitation = 1;
        /// <summary>Ladder score a winner gains; a winner also goes up one fragment (ladder star).</summary>
        public const int WinScore = 10;

        /// <summary>Map of a started game when the client names none (the client loads PVP_&lt;NNNN&gt;).</summary>
        public int MapId = 1;
        /// <summary>StartGame.AILevel: the PVPAIController level a robot-mode client plays at.</summary>
        public int AILevel = 1;
        /// <summary>A 1vN queue starts at four players, or with two or three once its first player has waited this long.</summary>
        public TimeSpan MatchWait = TimeSpan.FromSeconds(10);
        /// <summary>Fury a playing pet gains each second, up to FullFury (the value at which the client counts it full); a skill is released only at full fury.</summary>
        public int FuryPerSecond = 5;
        public const int FullFury = 100;
        /// <summary>When a game's rune tower first shows a rune, and how long it counts down after one is taken (Data/get_symbol_config.json, in seconds there).</summary>
        public TimeSpan FirstRuneAfter, RuneCycle;
        private readonly Dictionary<string, object> runes;

        /// <summary>The profile's match counters ("&lt;prefix&gt;total", "&lt;prefix&gt;won") a match adds to besides "total"/"won": its team mode's and its game mode's (Random has none).</summary>
        private static readonly Dictionary<TeamMode, string> TeamModeCounters = new Dictionary<TeamMode, string> { { TeamMode.TM1V1, "singled_" }, { TeamMode.TM2V2, "team_" }, { TeamMode.TM1VN, "melee_" } };
        private static readonly Dictionary<GameMode, string> ModeCounters = new Dictionary<GameMode, string> { { GameMode.Normal, "normal_" }, { GameMode.Seize, "seize_" }, { GameMode.Score, "score_" } };
        private static readonly FactionColor[] Colours = { FactionColor.Blue, FactionColor.Red, FactionColor.Green, FactionColor.Yellow };
        private readonly object sessions = new object();
        private readonly List<Party> parties = new List<Party>();
        private readonly List<Game> games = new List<Game>();
        private long nextSessionId = 1000;
        private int outCount;

        /// <summary>The session id of the game the user plays in, 0 when none.</summary>
        public long GameSessionOf(int userId)
        {
            lock (sessions)
            {
                Game game = GameOf(userId);
                return game == null ? 0 : game.Id;
            }
        }

        /// <summary>The users waiting in a match queue.</summary>
        public List<int> QueuedUsers
        {
            get { lock (sessions) return parties.Where(p => p.Queued).SelectMany(p => p.Members).ToList(); }
        }

        private void HandleGame(GateConnection connection, FWPackage.LogicPackage package)
        {
            int uid = connection.UserId;
            lock (sessions)
            {
                switch (package.ProtocolID)
                {
                    case FWProtocol.FW_CS_GET_USER_STATE:
                        UserStates(uid, Decode<User.GetUserStates>(package.byteContent));
                        break;
                    case FWProtocol.FW_CS_CREATE_GAME:
                        CreateGame(uid, Decode<Login.CreateGame>(package.byteContent));
                        break;
                    case FWProtocol.FW_CS_CANCEL_CREATEGAME:
                        Party party = PartyOf(uid);
                        if (party != null) Dissolve(party, uid);
                        else SendTo(uid, FWProtocol.FW_CS_CANCEL_CREATEGAME, new Login.ReplyCancelCreateGame { UserID = uid, Type = CancelType.FAIL, TargetUserID = uid });
                        break;
                    case FWProtocol.FW_CS_INVITE_GAME:
                        Invite(uid, Decode<Login.InviteGame>(package.byteContent));
                        break;
                    case FWProtocol.FW_CS_JOIN_GAME:
                        Join(uid, Decode<Login.JoinGame>(package.byteContent));
                        break;
                    case FWProtocol.FW_P_GAME_EVENT:
                        GameEvent gameEvent = Decode<GameEvent>(package.byteContent);
                        Game game = GameOf(uid);
                        if (game == null) break;
                        if (gameEvent.eventType == GameEventType.ClientCleared && gameEvent.gameSessionID == game.Id) Over(game);
                        else if (gameEvent.eventType == GameEventType.UserSurrender || gameEvent.eventType == GameEventType.UserExitGame) Out(game, uid, gameEvent.eventType);
                        break;
                    case FWProtocol.FW_P_TOWER_EVENT:
                    case FWProtocol.FW_P_ARMY_EVENT:
                    case FWProtocol.FW_P_RUNE_EVENT:
                    case FWProtocol.FW_P_PETS_EVENT:
                        Relay(uid, package);
                        break;
                }
            }
        }

        /// <summary>The user's last connection closed: leaves any team, queue or game (UserDisconnected).</summary>
        private void UserLeft(int userId)
        {
            lock (sessions)
            {
                Party party = PartyOf(userId) ?? parties.Find(p => p.Invited == userId);
                if (party != null && party.Invited == userId) Answer(party, userId, NotifyType.REFUSE);
                else if (party != null) Dissolve(party, userId);
                Game game = GameOf(userId);
                if (game != null) Out(game, userId, GameEventType.UserDisconnected);
            }
        }

        private void UserStates(int uid, User.GetUserStates ask)
        {
            List<int> online = OnlineUsers;
            var reply = new User.RespondUserStates { UserID = uid };
            foreach (int id in ask.TargetUserIDs)
            {
                long userState = !online.Contains(id) ? StateOffline : GameOf(id) != null || PartyOf(id) != null ? StatePlaying : StateOnline;
                reply.States.Add(new User.RespondUserStates.UserState { UserID = id, State = userState });
            }
            SendTo(uid, FWProtocol.FW_CS_GET_USER_STATE, reply);
        }

        /// <summary>Queues the user's team (or the user alone) and tells the teammates the leader started (NotifyType.START).</summary>
        private void CreateGame(int uid, Login.CreateGame create)
        {
            Party party = PartyOf(uid) ?? NewParty(uid);
            party.TeamMode = create.GameTeamMode;
            party.Mode = create.Mode;
            party.MapId = create.MapID;
            party.Queued = true;
            party.QueuedAt = DateTime.UtcNow;
            SendTo(uid, FWProtocol.FW_CS_CREATE_GAME, new Login.ReplyMessage { UserID = uid, errorNo = 0, describeString = "queued" });
            foreach (int member in party.Members)
            {
                if (member != uid) SendTo(member, FWProtocol.FW_SC_NOTIFY_JOIN_GAME, Notify(member, party, NotifyType.START, 0));
            }
            Match(party.TeamMode, party.Mode);
        }

        private void Invite(int uid, Login.InviteGame invite)
        {
            Party party = PartyOf(uid) ?? NewParty(uid);
            party.TeamMode = invite.GameTeamMode;
            party.Mode = invite.Mode;
            List<int> online = OnlineUsers;
            int errorNo = 0;
            foreach (int friend in invite.FriendIDs)
            {
                if (!online.Contains(friend) || PartyOf(friend) != null || GameOf(friend) != null)
                {
                    errorNo = InviteTimeout;
                    continue;
                }
                party.Invited = friend;
                Login.NotifyUserInviteState notify = Notify(friend, party, NotifyType.INVITE, 0);
                lock (state.Lock)
                {
                    UserRecord leader = state.Find(uid);
                    if (leader != null) notify.Buffs.AddRange(leader.Buffs.Where(b => b.Value > 0).Select(b => new User.PropsItem { Props = b.Key, Count = b.Value }));
                }
                SendTo(friend, FWProtocol.FW_SC_NOTIFY_JOIN_GAME, notify);
            }
            if (party.Invited == 0 && party.Members.Count == 1 && !party.Queued) parties.Remove(party);
            SendTo(uid, FWProtocol.FW_CS_INVITE_GAME, new Login.ReplyMessage { UserID = uid, errorNo = errorNo, describeString = errorNo == 0 ? "invited" : "friend not available" });
        }

        private void Join(int uid, Login.JoinGame join)
        {
            Party party = parties.Find(p => p.Id == join.GameSessionID && p.Invited == uid);
            SendTo(uid, FWProtocol.FW_CS_JOIN_GAME, new Login.ReplyMessage { UserID = uid, errorNo = party == null ? NoSuchInvitation : 0, describeString = party == null ? "no such invitation" : "ok" });
            if (party != null) Answer(party, uid, join.Type == JoinType.JOIN ? NotifyType.JOIN : NotifyType.REFUSE);
        }

        /// <summary>The invited user joins or refuses: the team and the invited user hear it (JOIN / REFUSE).</summary>
        private void Answer(Party party, int uid, NotifyType answer)
        {
            party.Invited = 0;
            if (answer == NotifyType.JOIN) party.Members.Add(uid);
            foreach (int to in party.Members.Union(new[] { uid }).ToList()) SendTo(to, FWProtocol.FW_SC_NOTIFY_JOIN_GAME, Notify(to, party, answer, uid));
            if (party.Members.Count == 1 && !party.Queued) parties.Remove(party);
        }

        /// <summary>Cancels a team or queue entry: every member and the invited user get ReplyCancelCreateGame OK naming who cancelled.</summary>
        private void Dissolve(Party party, int byUser)
        {
            parties.Remove(party);
            foreach (int to in party.Members.Concat(party.Invited != 0 ? new[] { party.Invited } : new int[0]).ToList())
            {
                SendTo(to, FWProtocol.FW_CS_CANCEL_CREATEGAME, new Login.ReplyCancelCreateGame { UserID = to, Type = CancelType.OK, TargetUserID = byUser });
            }
        }

        /// <summary>Starts games while the queue of a mode holds the players it needs: 1v1 two, 2v2 two teams of two, 1vN four (or two after MatchWait).</summary>
        private void Match(TeamMode teamMode, GameMode mode)
        {
            while (true)
            {
                int need = teamMode == TeamMode.TM1V1 ? 2 : 4, count = 0;
                List<Party> queue = parties.FindAll(p => p.Queued && p.TeamMode == teamMode && p.Mode == mode);
                var chosen = new List<Party>();
                foreach (Party p in queue)
                {
                    if (count + p.Members.Count > need) continue;
                    chosen.Add(p);
                    count += p.Members.Count;
                }
                bool waited = teamMode == TeamMode.TM1VN && count >= 2 && DateTime.UtcNow - chosen[0].QueuedAt >= MatchWait;
                if (count < need && !waited) return;
                StartGame(chosen, teamMode, mode);
            }
        }

        private void MatchWaiting()
        {
            lock (sessions)
            {
                foreach (GameMode mode in parties.Where(p => p.Queued && p.TeamMode == TeamMode.TM1VN).Select(p => p.Mode).Distinct().ToList()) Match(TeamMode.TM1VN, mode);
            }
        }

        /// <summary>Sides: a team of two is one side in 2v2 (lone players are paired), otherwise each player is a side; colours Blue, Red, Green, Yellow go round the sides.</summary>
        private void StartGame(List<Party> chosen, TeamMode teamMode, GameMode mode)
        {
            foreach (Party p in chosen) parties.Remove(p);
            var sides = new List<List<int>>();
            if (teamMode == TeamMode.TM2V2)
            {
                sides.AddRange(chosen.Where(p => p.Members.Count == 2).Select(p => new List<int>(p.Members)));
                List<int> alone = chosen.Where(p => p.Members.Count == 1).Select(p => p.Members[0]).ToList();
                for (int i = 0; i + 1 < alone.Count; i += 2) sides.Add(new List<int> { alone[i], alone[i + 1] });
            }
            else
            {
                sides.AddRange(chosen.SelectMany(p => p.Members).Select(m => new List<int> { m }));
            }
            var game = new Game { Id = nextSessionId++, TeamMode = teamMode, Mode = mode, MapId = chosen[0].MapId != 0 ? chosen[0].MapId : MapId, StartTime = ServerState.Now() };
            for (int member = 0; member < 2; member++)
            {
                for (int side = 0; side < sides.Count; side++)
                {
                    if (member < sides[side].Count) game.Players.Add(new Player { UserId = sides[side][member], Group = side + 1, Faction = Colours[(side + member * sides.Count) % Colours.Length] });
                }
            }
            game.Main = game.Players[0].UserId;
            games.Add(game);
            var start = new Login.StartGame { GameSessionID = game.Id, MapID = game.MapId, StartTime = 0, Mode = mode, GameTeamMode = teamMode, AILevel = AILevel };
            start.Members.AddRange(game.Players.Select(p => Information(p, p.UserId == game.Main)));
            foreach (Player p in game.Players)
            {
                start.UserID = p.UserId;
                start.Side = p.Faction;
                SendTo(p.UserId, FWProtocol.FW_SC_START_GAME, start);
            }
        }

        /// <summary>The player as the match shows him: name, avatar, side, buffs, the selected stage of each building, the pet that fights.</summary>
        private User.UserInformation Information(Player player, bool main)
        {
            var info = new User.UserInformation { userID = player.UserId, userState = new User.UserGameState { groupId = player.Group, faction = player.Faction, isMainClient = main } };
            lock (state.Lock)
            {
                UserRecord user = state.Find(player.UserId);
                if (user == null) return info;
                info.name = Convert.ToString(user.Profile["name"]);
                info.avatarId = Int(user.Profile, "avatar_id");
                info.Buffs.AddRange(user.Buffs.Where(b => b.Value > 0).Select(b => new User.PropsItem { Props = b.Key, Count = b.Value }));
                foreach (KeyValuePair<string, object> building in user.Buildings)
                {
                    BuildType type;
                    var record = building.Value as Dictionary<string, object>;
                    if (!Enum.TryParse(building.Key, out type) || record == null) continue;
                    int page = Int(record, "select_page");
                    var pageRecord = (record.ContainsKey("P" + page) ? record["P" + page] : null) as Dictionary<string, object> ?? new Dictionary<string, object>();
                    int stage = Int(pageRecord, "select_stage");
                    info.buildings.Add(new User.UserBuilding { buildingType = (int)type, id = stage, level = Int(pageRecord, "S" + stage), page = page, combatPower = Int(pageRecord, "combat_force") });
                }
                var petsProfile = user.Profile.ContainsKey("pets") ? user.Profile["pets"] as Dictionary<string, object> : null;
                string fighted = petsProfile != null && petsProfile.ContainsKey("fighted") ? petsProfile["fighted"] as string : null;
                var pet = fighted != null && user.Pets.ContainsKey(fighted) ? user.Pets[fighted] as Dictionary<string, object> : null;
                if (pet != null)
                {
                    var userPet = new User.UserPet { petId = IdOf(fighted), propertyFire = Int(pet, "property_fire"), propertyWater = Int(pet, "property_water"), propertyWind = Int(pet, "property_wind"), played = true, combatPower = Int(pet, "combat_force") };
                    string form = pet.ContainsKey("fight_form") ? pet["fight_form"] as string : null;
                    if (!string.IsNullOrEmpty(form)) userPet.activeSkills.Add(new User.UserPet.ActiveCombatSkill { id = IdOf(form) });
                    info.pets.Add(userPet);
                }
            }
            return info;
        }

        /// <summary>Relays an in-match event to every player still in the game, the sender included; tower syncs record who holds a tower, and a pet skill request at full fury is answered with its release (its fury back to 0).</summary>
        private void Relay(int uid, FWPackage.LogicPackage package)
        {
            Game game = GameOf(uid);
            if (game == null) return;
            if (package.ProtocolID == FWProtocol.FW_P_TOWER_EVENT)
            {
                TowerEvent tower = Decode<TowerEvent>(package.byteContent);
                foreach (TowerEvent.DispatchTowerInfo army in tower.dispatchInfos) game.ArmyHeadingTo[army.targetTowerId] = army.armyFaction;
                if ((tower.eventType >> 16 & 0xffff) != 0)
                {
                    game.Towers[tower.towerId] = tower.towerFaction;
                    // The rune tower stays neutral; its sync when an army reaches it tells the arrival, and the last army sent there is whose.
                    FactionColor arrived;
                    if (tower.towerType == TowerType.Rune && game.ArmyHeadingTo.TryGetValue(tower.towerId, out arrived)) RuneTaken(game, arrived);
                }
            }
            if (package.ProtocolID == FWProtocol.FW_P_PETS_EVENT)
            {
                PetEvent request = Decode<PetEvent>(package.byteContent);
                if (request.eventType == PETEventType.RequestReleaseSkill)
                {
                    Player owner = game.Players.Find(p => p.UserId == uid);
                    if (owner.Fury < FullFury) return;
                    owner.Fury = 0;
                    var release = new PetEvent { userId = uid, eventType = PETEventType.ReleaseSkill, gameSessionID = game.Id, skillId = request.skillId, skillResult = new PetEvent.SkillResult { skillOwnerUserId = uid, skillId = request.skillId } };
                    release.listFury.Add(new PetEvent.Fury { userId = uid, value = 0 });
                    foreach (Player p in game.Players.Where(p => !p.Gone)) SendTo(p.UserId, FWProtocol.FW_P_PETS_EVENT, release);
                    return;
                }
            }
            byte[] frame = FWPackage.Package(package.ProtocolID, package.byteContent);
            foreach (Player p in game.Players.Where(p => !p.Gone))
            {
                foreach (GateConnection c in ConnectionsOf(p.UserId)) c.SendFrame(frame);
            }
        }

        /// <summary>Each second: the pets of the players still playing gain FuryPerSecond, and everyone watching hears their fury (UpdateFury).</summary>
        private void FuryTick()
        {
            lock (sessions)
            {
                foreach (Game game in games)
                {
                    var update = new PetEvent { eventType = PETEventType.UpdateFury, gameSessionID = game.Id };
                    foreach (Player p in game.Players.Where(p => p.Out == 0))
                    {
                        p.Fury = Math.Min(FullFury, p.Fury + FuryPerSecond);
                        update.listFury.Add(new PetEvent.Fury { userId = p.UserId, value = p.Fury });
                    }
                    foreach (Player p in game.Players.Where(p => !p.Gone))
                    {
                        update.userId = p.UserId;
                        SendTo(p.UserId, FWProtocol.FW_P_PETS_EVENT, update);
                    }
                }
            }
        }

        /// <summary>Each second: a new game's rune tower starts counting down, and when the time is up shows a rune, the four types in turn.</summary>
        private void RuneTick()
        {
            lock (sessions)
            {
                foreach (Game game in games)
                {
                    if (game.RuneAt == DateTime.MinValue) RuneCountDown(game, FirstRuneAfter);
                    else if (game.Rune == 0 && DateTime.UtcNow >= game.RuneAt) SendRune(game, new RuneEvent { eventType = RuneEventType.ProductionRune, runeType = game.Rune = game.RunesMade++ % 4 + 1 });
                }
            }
        }

        private void RuneCountDown(Game game, TimeSpan wait)
        {
            game.RuneAt = DateTime.UtcNow + wait;
            SendRune(game, new RuneEvent { eventType = RuneEventType.StartRefreshCountDown, countDown = (int)wait.TotalMilliseconds });
        }

        /// <summary>An army reached the rune tower: while a rune is out, its player gets it for its effect time, and the tower counts down to the next.</summary>
        private void RuneTaken(Game game, FactionColor faction)
        {
            Player taker = game.Players.Find(p => p.Faction == faction && p.Out == 0);
            if (game.Rune == 0 || taker == null) return;
            string[] symbols = { "attack_symbol", "defense_symbol", "speed_symbol", "production_symbol" };
            var effect = runes.ContainsKey(symbols[game.Rune - 1]) ? (Dictionary<string, object>)runes[symbols[game.Rune - 1]] : new Dictionary<string, object>();
            SendRune(game, new RuneEvent { eventType = RuneEventType.GetRune, runeType = game.Rune, targetUserId = taker.UserId, countDown = Int(effect, "effect_time") });
            game.Rune = 0;
            RuneCountDown(game, RuneCycle);
        }

        private void SendRune(Game game, RuneEvent rune)
        {
            rune.gameSessionID = game.Id;
            foreach (Player p in game.Players.Where(p => !p.Gone))
            {
                rune.userId = p.UserId;
                SendTo(p.UserId, FWProtocol.FW_P_RUNE_EVENT, rune);
            }
        }

        /// <summary>A player surrenders, exits or drops: everyone still watching hears it (with the main client, moved on if it was his); the game ends when one side is left.</summary>
        private void Out(Game game, int uid, GameEventType why)
        {
            Player player = game.Players.Find(p => p.UserId == uid);
            if (player.Out == 0) player.Out = ++outCount;
            player.Gone |= why != GameEventType.UserSurrender;
            if (game.Main == uid)
            {
                Player next = game.Players.Find(p => p.Out == 0 && !p.Gone);
                game.Main = next == null ? 0 : next.UserId;
            }
            foreach (Player p in game.Players.Where(p => !p.Gone))
            {
                SendTo(p.UserId, FWProtocol.FW_P_GAME_EVENT, new GameEvent { userId = p.UserId, eventType = why, gameSessionID = game.Id, targetUserId = uid, mainUserId = game.Main });
            }
            if (game.Players.Where(p => p.Out == 0).Select(p => p.Group).Distinct().Count() <= 1) Over(game);
        }

        /// <summary>GameOver to everyone still watching. Sides rank by: still playing, towers held (as the syncs told), last to go out; the first side wins (+WinScore, +1 fragment).
        /// Every player's match counters go up by one played, the winners' by one won.</summary>
        private void Over(Game game)
        {
            if (!games.Remove(game)) return;
            List<Player> ranked = game.Players.GroupBy(p => p.Group)
                .OrderByDescending(side => side.Any(p => p.Out == 0))
                .ThenByDescending(side => game.Towers.Values.Count(f => side.Any(p => p.Faction == f)))
                .ThenByDescending(side => side.Max(p => p.Out))
                .SelectMany(side => side).ToList();
            int winners = ranked[0].Group;
            var over = new GameEvent { eventType = GameEventType.GameOver, gameSessionID = game.Id, startTime = game.StartTime, endTime = ServerState.Now() };
            lock (state.Lock)
            {
                Dictionary<int, int> before = LadderRanks();
                foreach (Player p in ranked)
                {
                    UserRecord user = state.Find(p.UserId);
                    var item = new GameResultUserItem { userId = p.UserId, currentRanking = over.userResults.Count + 1 };
                    over.userResults.Add(item);
                    if (user == null) continue;
                    item.score = Int(user.Profile, "score");
                    item.preFragment = item.curFragment = Int(user.Profile, "fragment");
                    foreach (string counter in new[] { "", TeamModeCounters[game.TeamMode], ModeCounters.ContainsKey(game.Mode) ? ModeCounters[game.Mode] : null }.Where(c => c != null))
                    {
                        user.Profile[counter + "total"] = Int(user.Profile, counter + "total") + 1;
                        if (p.Group == winners) user.Profile[counter + "won"] = Int(user.Profile, counter + "won") + 1;
                    }
                    if (p.Group == winners)
                    {
                        item.changedScore = WinScore;
                        item.curFragment++;
                        user.Profile["score"] = item.score + WinScore;
                        user.Profile["fragment"] = item.curFragment;
                    }
                }
                Dictionary<int, int> after = LadderRanks();
                foreach (GameResultUserItem item in over.userResults.Where(i => before.ContainsKey(i.userId)))
                {
                    item.rank = before[item.userId];
                    item.changedRanking = after[item.userId] - item.rank;
                }
            }
            foreach (Player p in game.Players.Where(p => !p.Gone))
            {
                over.userId = p.UserId;
                SendTo(p.UserId, FWProtocol.FW_P_GAME_EVENT, over);
            }
        }

        /// <summary>Ladder place of every user by score, as get_ranking orders them.</summary>
        private Dictionary<int, int> LadderRanks()
        {
            List<UserRecord> sorted = state.Users.Values.OrderByDescending(u => Int(u.Profile, "score")).ThenBy(u => u.Uid).ToList();
            return sorted.ToDictionary(u => u.Uid, u => sorted.IndexOf(u) + 1);
        }

        private Party NewParty(int leader)
        {
            var party = new Party { Id = nextSessionId++, Leader = leader };
            party.Members.Add(leader);
            parties.Add(party);
            return party;
        }

        private Party PartyOf(int userId)
        {
            return parties.Find(p => p.Members.Contains(userId));
        }

        private Game GameOf(int userId)
        {
            return games.Find(g => g.Players.Exists(p => p.UserId == userId && !p.Gone));
        }

        private static Login.NotifyUserInviteState Notify(int to, Party party, NotifyType type, int joined)
        {
            return new Login.NotifyUserInviteState { userID = to, GameSessionID = party.Id, Type = type, CreateUserID = party.Leader, CreateTime = (int)ServerState.Now(), JoinedUserID = joined };
        }

        private void SendTo<T>(int userId, uint protocolId, T message)
        {
            foreach (GateConnection c in ConnectionsOf(userId)) c.Send(protocolId, message);
        }

        private static int Int(Dictionary<string, object> record, string key)
        {
            int value;
            return record.ContainsKey(key) && record[key] != null && int.TryParse(record[key].ToString(), out value) ? value : 0;
        }

        /// <summary>"p1" / "s1" -> 1.</summary>
        private static int IdOf(string key)
        {
            int value;
            return int.TryParse(new string(key.Where(char.IsDigit).ToArray()), out value) ? value : 0;
        }

        /// <summary>A leader with the friends who joined him (or one player alone), forming or queued.</summary>
        private sealed class Party
        {
            public long Id;
            public int Leader, Invited, MapId;
            public readonly List<int> Members = new List<int>();
            public TeamMode TeamMode;
            public GameMode Mode;
            public bool Queued;
            public DateTime QueuedAt;
        }

        private sealed class Game
        {
            public long Id, StartTime;
            public int MapId, Main;
            public TeamMode TeamMode;
            public GameMode Mode;
            public readonly List<Player> Players = new List<Player>();
            public readonly Dictionary<int, FactionColor> Towers = new Dictionary<int, FactionColor>();
            /// <summary>The rune out on the rune tower (a RuneType, 0 when none), how many were made, and when the countdown to the next ends.</summary>
            public int Rune, RunesMade;
            public DateTime RuneAt;
            public readonly Dictionary<int, FactionColor> ArmyHeadingTo = new Dictionary<int, FactionColor>();
        }

        /// <summary>Out: 0 while playing, else the order in which he surrendered/left; Gone: exited or disconnected (hears nothing more); Fury: his pet's, 0 to FullFury.</summary>
        private sealed class Player
        {
            public int UserId, Group, Out, Fury;
            public FactionColor Faction;
            public bool Gone;
        }
    }
}
