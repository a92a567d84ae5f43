// Stand-in game server (HTTP): the action handlers over the per-user records, in the reply shapes FWHttpTool reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class HttpGameServer
    {
        private static readonly string[] BuildingTypes = { "barracks", "turret", "smithery" };
        private const int CampaignLevels = 30; // the levels of the client's Resources/PVELevelConfig
        private static readonly string[] ConfigActions =
        {
            "get_building_all_config", "get_pet_config", "get_achievement_system", "get_symbol_config",
            "get_team_mode_map", "get_material", "get_avatar_config", "get_error_code_list",
            "get_invite_friend_award_rule", "get_send_power_award_rule", "get_point_first_award_rule",
        };

        private Dictionary<string, Func<HttpRequestData, Dictionary<string, object>>> BuildActions()
        {
            var actions = new Dictionary<string, Func<HttpRequestData, Dictionary<string, object>>>();
            foreach (string config in ConfigActions)
            {
                actions[config] = r => state.LoadData(config) ?? throw new ServerError(404, "no data for " + config);
            }
            actions["get_configs_version"] = r => new Dictionary<string, object> { { "list", new Dictionary<string, object>(state.ConfigVersions) } };

            // Account and profile.
            actions["sign_up"] = r =>
            {
                if (r.Str("openid").Length == 0) throw new ServerError(1002, "openid missing");
                UserRecord user = state.FindByOpenId(r.Str("openid")) ?? state.CreateUser(r.Str("openid"), r.Str("name"), r.Int("gender"), r.Int("is_ai") == 1);
                return new Dictionary<string, object> { { "uid", user.Uid } };
            };
            actions["login"] = r =>
            {
                Need(r).Token = Guid.NewGuid().ToString("N");
                return new Dictionary<string, object> { { "token", r.User.Token } };
            };
            actions["get_my_info"] = r => MyInfo(Need(r));
            actions["get_random_nickname"] = r => new Dictionary<string, object> { { "nickname", (r.Int("gender") == 2 ? "Lady" : "Knight") + new Random().Next(1000, 9999) } };
            actions["change_nickname"] = r =>
            {
                string name = r.Str("nickname").Trim();
                if (name.Length == 0) throw new ServerError(1101, "empty nickname");
                if (state.Users.Values.Any(u => u != Need(r) && (string)u.Profile["name"] == name)) throw new ServerError(1102, "nickname taken");
                r.User.Profile["name"] = name;
                r.User.Profile["changed_name"] = 1;
                return new Dictionary<string, object> { { "nickname", name } };
            };
            actions["update_user_shadow_info"] = r => { Need(r); return null; };
            actions["tell_open_the_page"] = r =>
            {
                Need(r).OpenedPages.Add(r.Str("the_page"));
                return null;
            };
            actions["get_game_coin_balance"] = r => new Dictionary<string, object>
            {
                { "tx_rets", new Dictionary<string, object> { { "ret", 0 }, { "msg", "" }, { "balance", Num(Need(r), "diamond") }, { "first_save", 0 }, { "gen_balance", 0 }, { "save_amt", 0 } } },
            };

            // Friends and rankings.
            actions["update_friends"] = r =>
            {
                UserRecord self = Need(r);
                foreach (object openId in r.Params.ContainsKey("friends") ? (r.Params["friends"] as List<object> ?? new List<object>()) : new List<object>())
                {
                    UserRecord friend = state.FindByOpenId(openId == null ? null : openId.ToString());
                    if (friend == null || friend == self) continue;
                    if (!self.Friends.Contains(friend.Uid)) self.Friends.Add(friend.Uid);
                    if (!friend.Friends.Contains(self.Uid)) friend.Friends.Add(self.Uid);
                }
                return null;
            };
            actions["get_friends"] = r => new Dictionary<string, object>
            {
                { "friends", Need(r).Friends.Select(state.Find).Where(f => f != null).Select(f => (object)new Dictionary<string, object>
                    {
                        { "uid", f.Uid }, { "name", f.Profile["name"] }, { "avatar_id", Num(f, "avatar_id") }, { "openid", f.OpenId },
                        { "fragment", Num(f, "fragment") }, { "left_time", PowerLeftTime(r.User, f.Uid) }, { "score", Num(f, "score") },
                        { "total_combat_force", Num(f, "total_combat_force") }, { "every_page_combat_force", CombatForce(f) }, { "pets_combat_force", new Dictionary<string, object>() },
                    }).ToList() },
            };
            actions["get_ranking"] = r => Ranking(Need(r), r.Str("type"), u => Num(u, "score"));
            actions["get_ranking_by_pve"] = r =>
            {
                // A level's ranking: the players who have won it, fastest first; the score is the winning time in seconds.
                int point = r.Int("point");
                IEnumerable<UserRecord> users = r.Str("type") == "friend" ? Need(r).Friends.Select(state.Find).Where(u => u != null).Concat(new[] { r.User }) : state.Users.Values;
                var table = users.Where(u => u.PveTimes.ContainsKey(point)).OrderBy(u => u.PveTimes[point]).ThenBy(u => u.Uid).Select((u, i) => (object)new Dictionary<string, object>
                {
                    { "uid", u.Uid }, { "name", u.Profile["name"] }, { "score", u.PveTimes[point] }, { "ranking", i + 1 }, { "avatar_id", Num(u, "avatar_id") },
                }).ToList();
                return new Dictionary<string, object> { { "type", r.Str("type") }, { "table", table } };
            };
            actions["get_fragment_count"] = r =>
            {
                var counts = new Dictionary<string, object>();
                foreach (UserRecord u in state.Users.Values)
                {
                    string key = Num(u, "fragment").ToString();
                    counts[key] = (counts.ContainsKey(key) ? (int)counts[key] : 0) + 1;
                }
                return new Dictionary<string, object> { { "list", counts } };
            };

            // Bag and market.
            actions["get_bag"] = r => new Dictionary<string, object> { { "bag", Bag(Need(r)) } };
            actions["get_market"] = r =>
            {
                Dictionary<string, object> market = MarketOf(r.Int("type"));
                market["type"] = r.Int("type");
                return market;
            };
            actions["purchase"] = r =>
            {
                UserRecord user = Need(r);
                int count = Math.Max(1, r.Int("count"));
                Dictionary<string, object> goods = ((List<object>)MarketOf(r.Int("type"))["market"]).Cast<Dictionary<string, object>>()
                    .FirstOrDefault(g => Convert.ToInt32(g["id"]) == r.Int("goods_id"));
                if (goods == null) throw new ServerError(1201, "no such goods");
                int price = Convert.ToInt32(goods["market_price"]) * count;
                int moneyType = Convert.ToInt32(goods["money_type"]);
                if (moneyType != 1 && moneyType != 2) throw new ServerError(1202, "goods not sold for game money");
                Pay(user, moneyType == 1 ? "coin" : "diamond", price);
                if (r.Int("type") == 1) Add(user.Buffs, r.Int("goods_id"), count);
                else if (goods.ContainsKey("coin")) user.Profile["coin"] = Num(user, "coin") + Convert.ToInt32(goods["coin"]) * count;
                else if (goods.ContainsKey("power")) user.Profile["power"] = Num(user, "power") + Convert.ToInt32(goods["power"]) * count;
                else if (goods.ContainsKey("full_power")) user.Profile["power"] = Math.Max(Num(user, "power"), Num(user, "grow_power_caps"));
                else Add(user.Bag, r.Int("goods_id"), count);
                return null;
            };
            actions["sell_in_bag"] = r =>
            {
                UserRecord user = Need(r);
                Take(user, r.Int("sid"), r.Int("count"));
                Dictionary<string, object> item = ItemConfig(r.Int("sid"));
                user.Profile["coin"] = Num(user, "coin") + (item != null && item.ContainsKey("sell_price") ? Convert.ToInt32(item["sell_price"]) : 0) * r.Int("count");
                return null;
            };
            actions["use_in_bag"] = r =>
            {
                Take(Need(r), r.Int("sid"), r.Int("count"));
                Dictionary<string, object> item = ItemConfig(r.Int("sid"));
                return new Dictionary<string, object> { { "msg", (item == null ? "item" : item["name"]) + " used" } };
            };

            // Buildings.
            actions["get_growth_status"] = r => new Dictionary<string, object>
            {
                { "growth_system", BuildingTypes.Where(t => Need(r).Buildings.ContainsKey(t)).Select(t => (object)new Dictionary<string, object> { { "name", t }, { "info", r.User.Buildings[t] } }).ToList() },
            };
            actions["growing_to"] = r =>
            {
                UserRecord user = Need(r);
                Dictionary<string, object> page = BuildingPage(user, r.Str("stage_type"), r.Int("page"));
                string stageKey = "S" + r.Int("stage_id");
                int level = page.ContainsKey(stageKey) ? Convert.ToInt32(page[stageKey]) : 0;
                if (level < 1) throw new ServerError(1301, "stage locked");
                Dictionary<string, object> next = BuildingLevel(r.Str("stage_type"), r.Int("page"), r.Int("stage_id"), level + 1);
                if (next == null) throw new ServerError(1302, "highest level");
                var condition = next.ContainsKey("condition") ? (Dictionary<string, object>)next["condition"] : new Dictionary<string, object>();
                if (condition.ContainsKey("materials_needed"))
                {
                    foreach (Dictionary<string, object> m in ((List<object>)condition["materials_needed"]).Cast<Dictionary<string, object>>())
                    {
                        int have;
                        if (!user.Bag.TryGetValue(Convert.ToInt32(m["id"]), out have) || have < Convert.ToInt32(m["count"])) throw new ServerError(1303, "not enough materials");
                    }
                }
                Pay(user, "coin", condition.ContainsKey("coin") ? Convert.ToInt32(condition["coin"]) : 0);
                if (condition.ContainsKey("materials_needed"))
                {
                    foreach (Dictionary<string, object> m in ((List<object>)condition["materials_needed"]).Cast<Dictionary<string, object>>())
                    {
                        Take(user, Convert.ToInt32(m["id"]), Convert.ToInt32(m["count"]));
                    }
                }
                page[stageKey] = level + 1;
                return null;
            };
            actions["unlock_stage"] = r =>
            {
                Dictionary<string, object> page = BuildingPage(Need(r), r.Str("stage_type"), r.Int("page"));
                int stage = r.Int("next_stage_id");
                if (BuildingLevel(r.Str("stage_type"), r.Int("page"), stage, 1) == null) throw new ServerError(1304, "no such stage");
                if (page.ContainsKey("S" + stage) && Convert.ToInt32(page["S" + stage]) > 0) throw new ServerError(1305, "stage already unlocked");
                page["S" + stage] = 1;
                page["highest_stage"] = Math.Max(stage, page.ContainsKey("highest_stage") ? Convert.ToInt32(page["highest_stage"]) : 0);
                return null;
            };
            actions["select_stage"] = r =>
            {
                UserRecord user = Need(r);
                Dictionary<string, object> page = BuildingPage(user, r.Str("stage_type"), r.Int("page"));
                int stage = r.Int("select_stage_id");
                if (!page.ContainsKey("S" + stage) || Convert.ToInt32(page["S" + stage]) < 1) throw new ServerError(1301, "stage locked");
                page["select_stage"] = stage;
                ((Dictionary<string, object>)user.Buildings[r.Str("stage_type")])["select_page"] = r.Int("page");
                return null;
            };

            // Avatars.
            actions["get_lock_avatar"] = r => new Dictionary<string, object>
            {
                { "avatar", new Dictionary<string, object> { { "lock", Need(r).UnlockedAvatars.Cast<object>().ToList() }, { "select_id", Num(r.User, "avatar_id") } } },
            };
            actions["select_avatar"] = r =>
            {
                if (!Need(r).UnlockedAvatars.Contains(r.Int("aid"))) throw new ServerError(1401, "avatar locked");
                r.User.Profile["avatar_id"] = r.Int("aid");
                return null;
            };

            // Mail.
            actions["get_mail"] = r => new Dictionary<string, object> { { "now", ServerState.Now() }, { "email", Need(r).Mail.Cast<object>().ToList() } };
            actions["read_mail"] = r =>
            {
                UserRecord user = Need(r);
                var mids = (r.Params.ContainsKey("mids") ? r.Params["mids"] as List<object> : null) ?? new List<object>();
                foreach (Dictionary<string, object> mail in user.Mail.Where(m => mids.Any(id => id.ToString() == m["mid"].ToString())))
                {
                    if (Convert.ToInt32(mail["state"]) != 0) continue;
                    mail["state"] = 1;
                    foreach (Dictionary<string, object> award in ((mail.ContainsKey("award") ? mail["award"] as List<object> : null) ?? new List<object>()).Cast<Dictionary<string, object>>())
                    {
                        Give(user, Convert.ToInt32(award["type"]), Convert.ToInt32(award["count"]));
                    }
                }
                return null;
            };
            actions["send_mail"] = r =>
            {
                UserRecord to = state.Find(r.Int("to"));
                if (to == null) throw new ServerError(1001, "no such user");
                bool power = r.Str("type") == "friend" && r.Params.ContainsKey("award"); // stamina to a friend: once a day
                if (power && PowerLeftTime(Need(r), to.Uid) > 0) throw new ServerError(2101, "stamina sent to this friend today");
                if (power) r.User.PowerSentDay[to.Uid] = ServerState.Now() / 86400;
                var mail = new Dictionary<string, object>
                {
                    { "type", r.Str("type") }, { "icon_id", Num(Need(r), "avatar_id").ToString() }, { "message", r.Str("message") },
                    { "expire", ServerState.Now() + 7 * 86400 }, { "from", r.User.Uid }, { "to", to.Uid }, { "state", 0 },
                    { "title", (string)r.User.Profile["name"] }, { "award", r.Params.ContainsKey("award") ? r.Params["award"] : new List<object>() },
                };
                state.AddMail(to, mail);
                return new Dictionary<string, object> { { "mid", mail["mid"] } };
            };

            // Tasks, activities, achievements.
            actions["get_task"] = r => new Dictionary<string, object> { { "task", Need(r).Tasks } };
            actions["refresh_task"] = r =>
            {
                Dictionary<string, object> task = Task(Need(r), r.Int("tid"));
                if (task["refresh"].ToString() != "True") throw new ServerError(1501, "task cannot be refreshed");
                task["refresh"] = "False";
                task["complete"] = 0;
                return null;
            };
            actions["commit_task"] = r =>
            {
                UserRecord user = Need(r);
                foreach (Dictionary<string, object> done in ((r.Params.ContainsKey("task") ? r.Params["task"] as List<object> : null) ?? new List<object>()).Cast<Dictionary<string, object>>())
                {
                    Dictionary<string, object> task = Task(user, Convert.ToInt32(done["tid"]));
                    task["complete"] = Math.Min(Convert.ToInt32(task["count"]), Convert.ToInt32(done["count"]));
                }
                return null;
            };
            actions["get_activity"] = r =>
            {
                UserRecord user = Need(r);
                foreach (Dictionary<string, object> activity in ((List<object>)Activities(user)["activity"]).Cast<Dictionary<string, object>>())
                {
                    ((Dictionary<string, object>)activity["schedule"])["server_time"] = ServerState.Now();
                }
                return new Dictionary<string, object>
                {
                    { "is_first_open_main", Opened(user, "main") ? 0 : 1 }, { "is_first_open_activity", Opened(user, "7d_activity") ? 0 : 1 },
                    { "is_first_open_in_time_main", Opened(user, "main") ? 0 : 1 }, { "is_first_open_in_time_daily_activity", Opened(user, "daily_activity") ? 0 : 1 },
                    { "a4_receive_log", Activities(user)["a4_receive_log"] }, { "activity", Activities(user)["activity"] },
                };
            };
            actions["activity_award"] = r =>
            {
                UserRecord user = Need(r);
                Dictionary<string, object> activity = ((List<object>)Activities(user)["activity"]).Cast<Dictionary<string, object>>()
                    .FirstOrDefault(x => Convert.ToInt32(x["id"]) == r.Int("aid"));
                if (activity == null) throw new ServerError(1601, "no such activity");
                var schedule = (Dictionary<string, object>)activity["schedule"];
                var log = (List<object>)Activities(user)["a4_receive_log"];
                var content = (Dictionary<string, object>)activity["content"];
                var awards = content.ContainsKey("award") ? (Dictionary<string, object>)content["award"] : new Dictionary<string, object>();
                string key;
                if (r.Int("amount") > 0)
                {
                    // A war-machine milestone: reached and not yet received.
                    if (Convert.ToInt32(schedule["wcnt"]) < r.Int("amount") || log.Any(x => Convert.ToInt32(x) == r.Int("amount"))) throw new ServerError(1602, "nothing to receive");
                    log.Add(r.Int("amount"));
                    key = r.Int("amount").ToString();
                }
                else
                {
                    // Today's login reward or supply, once.
                    if (Convert.ToInt32(schedule["state"]) == 2) throw new ServerError(1602, "nothing to receive");
                    schedule["state"] = 2;
                    schedule["day"] = Convert.ToInt32(schedule["day"]) + 1;
                    key = schedule["day"].ToString();
                }
                if (awards.ContainsKey(key))
                {
                    foreach (Dictionary<string, object> award in ((List<object>)awards[key]).Cast<Dictionary<string, object>>()) Give(user, Convert.ToInt32(award["goods_id"]), Convert.ToInt32(award["count"]));
                }
                if (Convert.ToInt32(activity["id"]) == 2) user.Profile["power"] = Num(user, "grow_power_caps");
                return new Dictionary<string, object> { { "aid", r.Int("aid") }, { "a4_receive_log", log } };
            };
            // Every level of the campaign ("l<id>"): the client marks the goals he reaches only in a level it has (PVETools.CompletePVEAchievement).
            actions["get_achievement_pve"] = r =>
            {
                UserRecord user = Need(r);
                return new Dictionary<string, object> { { "list", Enumerable.Range(1, CampaignLevels).ToDictionary(id => "l" + id, id => (object)(user.PveStars.ContainsKey(id) ? user.PveStars[id] : 0)) } };
            };
            actions["get_achievement_score"] = r => new Dictionary<string, object> { { "score", Num(Need(r), "achievement_score") } };
            actions["get_achievement_view"] = r => AchievementView(Need(r));
            actions["get_achievement_award"] = r =>
            {
                UserRecord user = Need(r);
                string key = r.Str("type") + ":" + r.Str("id");
                if (user.AchievementAwards.Contains(key)) throw new ServerError(1701, "already received");
                // The achievement of get_achievement_system, once reached: its award and its achievement points.
                var list = (Dictionary<string, object>)state.LoadData("get_achievement_system")["list"];
                var items = list.ContainsKey(r.Str("type")) ? (Dictionary<string, object>)list[r.Str("type")] : new Dictionary<string, object>();
                var item = items.ContainsKey(r.Str("id")) ? (Dictionary<string, object>)items[r.Str("id")] : null;
                if (item == null || AchievementStatus(user, key, item) != 2) throw new ServerError(1702, "not reached");
                user.AchievementAwards.Add(key);
                foreach (Dictionary<string, object> award in ((List<object>)item["award"]).Cast<Dictionary<string, object>>()) Give(user, Convert.ToInt32(award["goods_id"]), Convert.ToInt32(award["count"]));
                user.Profile["achievement_score"] = Num(user, "achievement_score") + Convert.ToInt32(item["score"]);
                return null;
            };
            actions["get_achievement_award_receive_log"] = r => new Dictionary<string, object>
            {
                { "Pandect", AwardLog(Need(r), "pandect") }, { "PVE", AwardLog(r.User, "pve") }, { "PVP", AwardLog(r.User, "pvp") },
            };

            // QQ invitations and game coins (no real money moves here).
            actions["report_of_invite_from_friend"] = r =>
            {
                Need(r).Profile["invite_amount"] = Num(r.User, "invite_amount") + r.Int("count");
                return new Dictionary<string, object> { { "count", r.User.Profile["invite_amount"] } };
            };
            actions["receive_invite_amount_award"] = r =>
            {
                if (Num(Need(r), "invite_amount") < r.Int("amount")) throw new ServerError(1801, "not enough invitations");
                return new Dictionary<string, object> { { "received", r.Int("amount") } };
            };
            actions["deduct_game_coin"] = r =>
            {
                Pay(Need(r), "diamond", r.Int("amount"));
                return new Dictionary<string, object> { { "tx_rets", new Dictionary<string, object> { { "ret", 0 }, { "msg", "" }, { "billno", Guid.NewGuid().ToString("N") }, { "balance", Num(r.User, "diamond") } } } };
            };
            actions["cancel_pay_game_coin"] = r => { Need(r); return null; };
            actions["present_game_coin"] = r => { Need(r); return null; };
            actions["game_start"] = r => { Need(r); return null; };
            // The end of a campaign level: the goals reached (slots 1 to 3) are kept as the level's stars; a win keeps his fastest time for the level's ranking; a first win raises pve_progress and gives the level's first-win drops (goods id -2 is coins).
            actions["game_finish"] = r =>
            {
                UserRecord user = Need(r);
                int point = r.Int("point");
                foreach (object slot in (r.Params.ContainsKey("achievement") ? r.Params["achievement"] as List<object> : null) ?? new List<object>())
                {
                    user.PveStars[point] = (user.PveStars.ContainsKey(point) ? user.PveStars[point] : 0) | 1 << (3 - Convert.ToInt32(slot));
                }
                double time;
                if (r.Int("result") == 1 && double.TryParse(r.Str("passed_time"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out time)
                    && (!user.PveTimes.ContainsKey(point) || time < user.PveTimes[point])) user.PveTimes[point] = time;
                if (r.Int("result") != 1 || point <= Num(user, "pve_progress")) return null;
                user.Profile["pve_progress"] = point;
                var drops = (Dictionary<string, object>)state.LoadData("get_point_first_award_rule")["list"];
                foreach (Dictionary<string, object> drop in (drops.ContainsKey("l" + point) ? (List<object>)drops["l" + point] : new List<object>()).Cast<Dictionary<string, object>>())
                {
                    if (Convert.ToInt32(drop["goods_id"]) == -2) user.Profile["coin"] = Num(user, "coin") + Convert.ToInt32(drop["count"]);
                    else Give(user, Convert.ToInt32(drop["goods_id"]), Convert.ToInt32(drop["count"]));
                }
                return null;
            };

            // Pets.
            actions["get_pet_info"] = r => new Dictionary<string, object> { { "server_time", ServerState.Now() }, { "list", Need(r).Pets } };
            actions["feed_the_pet"] = r =>
            {
                UserRecord user = Need(r);
                Dictionary<string, object> pet = Pet(user, r.Str("pet_id"));
                var foods = (r.Params.ContainsKey("foods_id") ? r.Params["foods_id"] as List<object> : null) ?? new List<object>();
                Dictionary<string, object> foodConfig = PetConfigPart("pet_food");
                foreach (object food in foods)
                {
                    Take(user, Convert.ToInt32(food), 1);
                    var config = foodConfig.ContainsKey(food.ToString()) ? (Dictionary<string, object>)foodConfig[food.ToString()] : new Dictionary<string, object>();
                    foreach (string key in new[] { "experience", "property_fire", "property_water", "property_wind" })
                    {
                        pet[key] = Convert.ToInt32(pet[key]) + (config.ContainsKey(key) ? Convert.ToInt32(config[key]) : 0);
                    }
                    // Each food's digestion time adds to what remains of the digestion under way.
                    long left = Math.Max(0, Convert.ToInt64(pet["eat_need_time"]) - (ServerState.Now() - Convert.ToInt64(pet["eat_begin_time"])));
                    pet["eat_begin_time"] = ServerState.Now();
                    pet["eat_need_time"] = left + (config.ContainsKey("eat_need_time") ? Convert.ToInt64(config["eat_need_time"]) : 0);
                }
                bool upgrade = false;
                Dictionary<string, object> levels = PetConfigPart("experience2level");
                // experience2level "l<n>" is the experience a pet of level n needs to go up (the feeding view reads it so); the rest carries over.
                string level = "l" + pet["level"];
                while (levels.ContainsKey(level) && Convert.ToInt32(pet["experience"]) >= Convert.ToInt32(levels[level]))
                {
                    pet["experience"] = Convert.ToInt32(pet["experience"]) - Convert.ToInt32(levels[level]);
                    pet["level"] = Convert.ToInt32(pet["level"]) + 1;
                    level = "l" + pet["level"];
                    upgrade = true;
                    // The pet takes on the newest fight and explore skills its level reaches.
                    pet["fight_form"] = ReachedSkill(PetConfigPart("fight_skill"), r.Str("pet_id"), Convert.ToInt32(pet["level"])) ?? pet["fight_form"];
                    pet["explore_form"] = ReachedSkill(PetConfigPart("explore_skill"), r.Str("pet_id"), Convert.ToInt32(pet["level"])) ?? pet["explore_form"];
                }
                return new Dictionary<string, object> { { "pet_id", r.Str("pet_id") }, { "upgrade", upgrade ? "True" : "False" }, { "server_time", ServerState.Now() }, { "pet_info", pet } };
            };
            actions["pet_go_explore"] = r =>
            {
                Dictionary<string, object> pet = Pet(Need(r), r.Str("pet_id"));
                if (!PetConfigPart("explore_map").ContainsKey(r.Str("location"))) throw new ServerError(1902, "no such map");
                PayCosts(r.User, (List<object>)((Dictionary<string, object>)PetConfigPart("explore_map")[r.Str("location")])["explore_consume"]);
                pet["explore_location"] = r.Str("location");
                pet["explore_begin_time"] = ServerState.Now();
                r.User.Profile["last_explore_time"] = ServerState.Now();
                return null;
            };
            actions["get_pet_explore_result"] = r =>
            {
                var list = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> entry in Need(r).Pets)
                {
                    var pet = (Dictionary<string, object>)entry.Value;
                    string location = pet["explore_location"].ToString();
                    Dictionary<string, object> maps = PetConfigPart("explore_map");
                    if (location.Length == 0 || !maps.ContainsKey(location)) continue;
                    var map = (Dictionary<string, object>)maps[location];
                    bool done = ServerState.Now() - Convert.ToInt64(pet["explore_begin_time"]) >= Convert.ToInt64(map["cycle_time"]);
                    var award = done ? (List<object>)map["basic_award"] : new List<object>();
                    // Each fall treasure drops with its probability in percent.
                    var treasure = done ? ((List<object>)map["fall_treasure"]).Cast<Dictionary<string, object>>().Where(t => new Random().Next(100) < Convert.ToInt32(t["probability"])).Cast<object>().ToList() : new List<object>();
                    if (done)
                    {
                        foreach (Dictionary<string, object> item in award.Concat(treasure).Cast<Dictionary<string, object>>()) Give(r.User, Convert.ToInt32(item["goods_id"]), Convert.ToInt32(item["count"]));
                        pet["explore_location"] = "";
                    }
                    list[entry.Key] = new Dictionary<string, object> { { "explore_state", done ? 1 : 0 }, { "award", new Dictionary<string, object> { { "base_award", award }, { "direct_award", new List<object>() }, { "fall_treasure_award", treasure } } } };
                }
                return new Dictionary<string, object> { { "list", list } };
            };
            actions["pet_go_fight_select"] = r =>
            {
                Pet(Need(r), r.Str("pet_id"));
                ((Dictionary<string, object>)r.User.Profile["pets"])["fighted"] = r.Str("pet_id");
                return null;
            };
            actions["unlock_pet_efficiency"] = r =>
            {
                Dictionary<string, object> pet = Pet(Need(r), r.Str("pet_id"));
                var unlocked = (Dictionary<string, object>)pet["efficiency_unlocked"];
                string level = r.Str("efficiency_level").ToLowerInvariant();
                if (!unlocked.ContainsKey(level)) unlocked[level] = new List<object>();
                var list = (List<object>)unlocked[level];
                if (list.Any(e => e.ToString() == r.Str("efficiency"))) throw new ServerError(1903, "already unlocked");
                var tier = PetConfigPart("efficiency_addition").ContainsKey(level) ? (Dictionary<string, object>)PetConfigPart("efficiency_addition")[level] : new Dictionary<string, object>();
                if (!tier.ContainsKey(r.Str("efficiency"))) throw new ServerError(1905, "no such efficiency");
                PayCosts(r.User, (List<object>)((Dictionary<string, object>)tier[r.Str("efficiency")])["unlock_consume"]);
                list.Add(r.Str("efficiency"));
                return null;
            };
            actions["change_pet_efficiency"] = r =>
            {
                Dictionary<string, object> pet = Pet(Need(r), r.Str("pet_id"));
                var unlocked = (Dictionary<string, object>)pet["efficiency_unlocked"];
                string level = r.Str("efficiency_level").ToLowerInvariant();
                if (!unlocked.ContainsKey(level) || !((List<object>)unlocked[level]).Any(e => e.ToString() == r.Str("efficiency"))) throw new ServerError(1904, "efficiency locked");
                ((Dictionary<string, object>)pet["efficiency_addition"])[level] = r.Str("efficiency");
                return null;
            };

            // Lottery.
            actions["get_present_prize_list"] = r => new Dictionary<string, object> { { "list", Lottery(Need(r)) } };
            actions["oab_lottery"] = r =>
            {
                UserRecord user = Need(r);
                Dictionary<string, object> lottery = Lottery(user);
                string kind = r.Str("type").Length > 0 ? r.Str("type") : "elementary";
                var costs = (Dictionary<string, object>)lottery["lottery_channel"];
                if (!costs.ContainsKey(kind)) throw new ServerError(2001, "no such wish");
                var cost = (Dictionary<string, object>)costs[kind];
                int costId = Convert.ToInt32(cost["goods_id"]);
                if (costId == -1) Pay(user, "diamond", Convert.ToInt32(cost["count"]));
                else Take(user, costId, Convert.ToInt32(cost["count"]));
                var prize = (Dictionary<string, object>)((Dictionary<string, object>)lottery["present_prize_list"])[kind];
                Give(user, Convert.ToInt32(prize["goods_id"]), Convert.ToInt32(prize["count"]));
                return new Dictionary<string, object> { { "list", new List<object> { prize } } };
            };
            actions["oab_refresh_by_user"] = r =>
            {
                UserRecord user = Need(r);
                var need = (Dictionary<string, object>)Lottery(user)["refresh_need"];
                Pay(user, "diamond", Convert.ToInt32(need["count"]));
                return null;
            };
            return actions;
        }

        private static UserRecord Need(HttpRequestData r)
        {
            if (r.User == null) throw new ServerError(1000, "uid missing");
            return r.User;
        }

        /// <summary>Seconds until the player may send this friend stamina again: the rest of the (UTC) day he last sent it on, else 0.</summary>
        private static long PowerLeftTime(UserRecord user, int friendUid)
        {
            long day, now = ServerState.Now();
            return user.PowerSentDay.TryGetValue(friendUid, out day) && day == now / 86400 ? 86400 - now % 86400 : 0;
        }

        private static int Num(UserRecord user, string key)
        {
            object value;
            int result;
            return user.Profile.TryGetValue(key, out value) && value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }

        private static bool Opened(UserRecord user, string page)
        {
            return user.OpenedPages.Contains(page);
        }

        private static void Add(Dictionary<int, int> bag, int id, int count)
        {
            int have;
            bag.TryGetValue(id, out have);
            bag[id] = have + count;
        }

        private static void Pay(UserRecord user, string currency, int amount)
        {
            if (Num(user, currency) < amount) throw new ServerError(currency == "coin" ? 1203 : 1204, "not enough " + currency);
            user.Profile[currency] = Num(user, currency) - amount;
        }

        private static void Take(UserRecord user, int id, int count)
        {
            int have;
            if (count < 1 || !user.Bag.TryGetValue(id, out have) || have < count) throw new ServerError(1205, "not enough items " + id);
            if (have == count) user.Bag.Remove(id);
            else user.Bag[id] = have - count;
        }

        /// <summary>Goods id -1 is diamonds (as the lottery reads it); any other id goes to the bag.</summary>
        private static void Give(UserRecord user, int id, int count)
        {
            if (id == -1) user.Profile["diamond"] = Num(user, "diamond") + count;
            else Add(user.Bag, id, count);
        }

        private Dictionary<string, object> MyInfo(UserRecord user)
        {
            Refill(user);
            var info = new Dictionary<string, object>(user.Profile);
            info["uid"] = user.Uid;
            info["global_ranking"] = state.Users.Values.OrderByDescending(u => Num(u, "score")).ThenBy(u => u.Uid).ToList().IndexOf(user) + 1;
            info["server_time"] = ServerState.Now();
            info["unread_mail_count"] = user.Mail.Count(m => Convert.ToInt32(m["state"]) == 0);
            info["buff"] = user.Buffs.Select(b => (object)new Dictionary<string, object> { { "id", b.Key }, { "count", b.Value } }).ToList();
            info["every_page_combat_force"] = CombatForce(user);
            return info;
        }

        /// <summary>Stamina as of now: a point back for each power_recover_time since PowerSince, up to grow_power_caps (at or above it the clock
        /// stands at now); power_past_time is the seconds since PowerSince, unlimited_power_expires the seconds of unlimited stamina left.</summary>
        private static void Refill(UserRecord user)
        {
            long now = ServerState.Now();
            int power = Num(user, "power"), caps = Num(user, "grow_power_caps");
            if (power < caps)
            {
                int points = (int)Math.Min(caps - power, (now - user.PowerSince) / Num(user, "power_recover_time"));
                user.Profile["power"] = power += points;
                user.PowerSince += points * Num(user, "power_recover_time");
            }
            if (power >= caps) user.PowerSince = now;
            user.Profile["power_past_time"] = (int)(now - user.PowerSince);
            user.Profile["unlimited_power_expires"] = (int)Math.Max(0, user.UnlimitedPowerUntil - now);
        }

        private static Dictionary<string, object> CombatForce(UserRecord user)
        {
            var result = new Dictionary<string, object>();
            foreach (string type in BuildingTypes)
            {
                int force = 0;
                if (user.Buildings.ContainsKey(type))
                {
                    foreach (KeyValuePair<string, object> page in (Dictionary<string, object>)user.Buildings[type])
                    {
                        var stages = page.Value as Dictionary<string, object>;
                        if (stages != null && stages.ContainsKey("combat_force")) force += Convert.ToInt32(stages["combat_force"]);
                    }
                }
                result[type] = force;
            }
            return result;
        }

        private Dictionary<string, object> Ranking(UserRecord self, string type, Func<UserRecord, int> score)
        {
            IEnumerable<UserRecord> users = type == "friend" ? self.Friends.Select(state.Find).Where(u => u != null).Concat(new[] { self }) : state.Users.Values;
            List<UserRecord> sorted = users.OrderByDescending(score).ThenBy(u => u.Uid).ToList();
            var table = sorted.Select((u, i) => (object)new Dictionary<string, object>
            {
                { "uid", u.Uid }, { "name", u.Profile["name"] }, { "score", score(u) }, { "ranking", i + 1 }, { "fragment", Num(u, "fragment") },
                { "avatar_id", Num(u, "avatar_id") }, { "before_today_last_rank", i + 1 }, { "current_rank", i + 1 },
            }).ToList();
            return new Dictionary<string, object>
            {
                { "type", type }, { "table", table },
                { "self", new Dictionary<string, object> { { "score", score(self) }, { "ranking", sorted.IndexOf(self) + 1 } } },
            };
        }

        private Dictionary<string, object> ItemConfig(int id)
        {
            Dictionary<string, object> material = state.LoadData("get_material");
            return material == null ? null : ((List<object>)material["material"]).Cast<Dictionary<string, object>>().FirstOrDefault(m => Convert.ToInt32(m["id"]) == id);
        }

        /// <summary>The bag split by each item's "type" in get_material: 0 consumables, 1 material, 2 special, 3 pet foods.</summary>
        private Dictionary<string, object> Bag(UserRecord user)
        {
            string[] kinds = { "consumables", "material", "special", "pet_foods" };
            var bag = kinds.ToDictionary(k => k, k => (object)new List<object>());
            foreach (KeyValuePair<int, int> item in user.Bag)
            {
                Dictionary<string, object> config = ItemConfig(item.Key);
                int kind = config != null && config.ContainsKey("type") ? Convert.ToInt32(config["type"]) : 1;
                ((List<object>)bag[kinds[kind >= 0 && kind < kinds.Length ? kind : 1]]).Add(new Dictionary<string, object> { { "id", item.Key }, { "count", item.Value } });
            }
            return bag;
        }

        private Dictionary<string, object> MarketOf(int type)
        {
            Dictionary<string, object> markets = state.LoadData("get_market") ?? new Dictionary<string, object>();
            var market = markets.ContainsKey(type.ToString()) ? (Dictionary<string, object>)markets[type.ToString()] : new Dictionary<string, object>();
            if (!market.ContainsKey("market")) market["market"] = new List<object>();
            return market;
        }

        /// <summary>The user's page record "P&lt;page&gt;" of a building type, e.g. {"S1":2,"S2":0,"select_stage":1,"highest_stage":1}.</summary>
        private static Dictionary<string, object> BuildingPage(UserRecord user, string type, int page)
        {
            var building = user.Buildings.ContainsKey(type) ? (Dictionary<string, object>)user.Buildings[type] : null;
            if (building == null || !building.ContainsKey("P" + page)) throw new ServerError(1306, "no such building page");
            return (Dictionary<string, object>)building["P" + page];
        }

        /// <summary>The level entry of get_building_all_config for type/page/stage/level, or null.</summary>
        private Dictionary<string, object> BuildingLevel(string type, int page, int stage, int level)
        {
            Dictionary<string, object> config = state.LoadData("get_building_all_config");
            if (config == null) return null;
            foreach (Dictionary<string, object> group in ((List<object>)config["growth_system_config"]).Cast<Dictionary<string, object>>())
            {
                if (!group.ContainsKey(type)) continue;
                foreach (Dictionary<string, object> pageEntry in ((Dictionary<string, object>)group[type]).Values.Cast<Dictionary<string, object>>())
                {
                    foreach (Dictionary<string, object> stageEntry in pageEntry.Values.Cast<Dictionary<string, object>>())
                    {
                        if (Convert.ToInt32(stageEntry["page"]) != page || Convert.ToInt32(stageEntry["stage_id"]) != stage) continue;
                        var levels = (Dictionary<string, object>)stageEntry["level"];
                        return levels.ContainsKey("L" + level) ? (Dictionary<string, object>)levels["L" + level] : null;
                    }
                }
            }
            return null;
        }

        private static Dictionary<string, object> Task(UserRecord user, int tid)
        {
            Dictionary<string, object> task = user.Tasks.Cast<Dictionary<string, object>>().FirstOrDefault(t => Convert.ToInt32(t["tid"]) == tid);
            if (task == null) throw new ServerError(1502, "no such task");
            return task;
        }

        /// <summary>The user's copy of Data/get_activity.json, made on first use; the war machine (id 3) counts his PVP wins.</summary>
        private Dictionary<string, object> Activities(UserRecord user)
        {
            if (user.Activities == null)
            {
                Dictionary<string, object> data = state.LoadData("get_activity") ?? new Dictionary<string, object>();
                if (!data.ContainsKey("activity")) data["activity"] = new List<object>();
                data["a4_receive_log"] = new List<object>();
                user.Activities = data;
            }
            foreach (Dictionary<string, object> warMachine in ((List<object>)user.Activities["activity"]).Cast<Dictionary<string, object>>().Where(x => Convert.ToInt32(x["id"]) == 3))
            {
                ((Dictionary<string, object>)warMachine["schedule"])["wcnt"] = Num(user, "won");
            }
            return user.Activities;
        }

        /// <summary>Each achievement's state; the summary's total_score is what all achievements give, the PVE part's stars the campaign goals he has reached.</summary>
        private Dictionary<string, object> AchievementView(UserRecord user)
        {
            Dictionary<string, object> config = state.LoadData("get_achievement_system") ?? new Dictionary<string, object>();
            var list = config.ContainsKey("list") ? (Dictionary<string, object>)config["list"] : new Dictionary<string, object>();
            Func<string, Dictionary<string, object>> part = kind =>
            {
                var items = list.ContainsKey(kind) ? (Dictionary<string, object>)list[kind] : new Dictionary<string, object>();
                return new Dictionary<string, object> { { "list", items.ToDictionary(k => k.Key, k => (object)AchievementStatus(user, kind + ":" + k.Key, (Dictionary<string, object>)k.Value)) } };
            };
            Dictionary<string, object> pandect = part("pandect"), pve = part("pve"), pvp = part("pvp");
            pandect["score"] = Num(user, "achievement_score");
            pandect["total_score"] = list.Values.Cast<Dictionary<string, object>>().SelectMany(items => items.Values.Cast<Dictionary<string, object>>()).Sum(item => Convert.ToInt32(item["score"]));
            pve["stars"] = user.PveStars.Values.Sum(stars => (stars & 4) / 4 + (stars & 2) / 2 + (stars & 1));
            var pvpAchievement = new Dictionary<string, object>();
            foreach (string name in new[] { "total", "melee_total", "normal_total", "won", "melee_won", "normal_won", "singled_total", "seize_total", "score_total", "singled_won", "score_won", "seize_won", "team_total", "team_won", "score" })
            {
                pvpAchievement[name] = Num(user, name);
            }
            pvp["pvp_achievement"] = pvpAchievement;
            return new Dictionary<string, object> { { "pandect", pandect }, { "pve", pve }, { "pvp", pvp } };
        }

        /// <summary>The client's AchievementCellItem.State numbers: 1 received, 2 reached (its counter, by type, at the threshold; "pve" counts the campaign levels he has won), 3 not reached.</summary>
        private static int AchievementStatus(UserRecord user, string awardKey, Dictionary<string, object> item)
        {
            if (user.AchievementAwards.Contains(awardKey)) return 1;
            string type = item["type"].ToString();
            return Num(user, type == "score" ? "achievement_score" : type == "pve" ? "pve_progress" : type) >= Convert.ToInt32(item["threshold"]) ? 2 : 3;
        }

        private static List<object> AwardLog(UserRecord user, string kind)
        {
            return user.AchievementAwards.Where(k => k.StartsWith(kind + ":", StringComparison.Ordinal)).Select(k => (object)k.Substring(kind.Length + 1)).ToList();
        }

        private static Dictionary<string, object> Pet(UserRecord user, string petId)
        {
            if (!user.Pets.ContainsKey(petId)) throw new ServerError(1901, "no such pet");
            return (Dictionary<string, object>)user.Pets[petId];
        }

        /// <summary>Goods id -2 is coins (as the explore preview reads it); any other id comes from the bag.</summary>
        private static void PayCosts(UserRecord user, List<object> costs)
        {
            foreach (Dictionary<string, object> cost in costs.Cast<Dictionary<string, object>>())
            {
                if (Convert.ToInt32(cost["goods_id"]) == -2) Pay(user, "coin", Convert.ToInt32(cost["count"]));
                else Take(user, Convert.ToInt32(cost["goods_id"]), Convert.ToInt32(cost["count"]));
            }
        }

        /// <summary>The last skill of the pet whose level condition the level reaches, or null.</summary>
        private static string ReachedSkill(Dictionary<string, object> skills, string petId, int level)
        {
            if (!skills.ContainsKey(petId)) return null;
            return ((Dictionary<string, object>)skills[petId]).Where(s => ((List<object>)((Dictionary<string, object>)s.Value)["unlock_need"]).Cast<Dictionary<string, object>>()
                .All(c => c["type"].ToString() != "level" || Convert.ToInt32(c["threshold"]) <= level)).Select(s => s.Key).LastOrDefault();
        }

        private Dictionary<string, object> PetConfigPart(string key)
        {
            Dictionary<string, object> config = state.LoadData("get_pet_config");
            return config != null && config.ContainsKey(key) ? (Dictionary<string, object>)config[key] : new Dictionary<string, object>();
        }

        private Dictionary<string, object> Lottery(UserRecord user)
        {
            Dictionary<string, object> lottery = state.LoadData("get_present_prize_list") ?? new Dictionary<string, object>();
            lottery["server_time"] = ServerState.Now();
            return lottery;
        }
    }
}
