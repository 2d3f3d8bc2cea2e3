// Part of the stand-in of the game server for this project: a game room with its round loop, bets and
// payouts. A System.Threading.Timer ticks every second while the server runs (whether or not anyone is
// in the room) and takes Server.Sync, like every request handler.
//
// Round: phase "bet" (Settings.BetSeconds; "timer" {timer} every second, then "no_more_bets" {}), phase
// "spin" (Settings.SpinSeconds), the draw (result and bonus) and a "result" to every user that bet or is
// in the room, phase "wait" (Settings.ResultSeconds), then "new_round" {roomId, drawTime, timer}.
//
// Requests (from a user in the room): "spawn", "bet", "undo", "clear"; refusals are "bet_error" {reason:
// "closed" | "no_coins" | "max_limit" | "bad_seat" | "bad_bet"}. Bets belong to the account, so they stay
// (and are settled) when the user leaves the room, logs out or loses its connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public enum RoundPhase { Bet, Spin, Wait }

    public class GameRoom : Room
    {
        public const int FirstRoundId = 1001;
        public const int HistoryLength = 10;

        /// <summary>One account's bets in the current round.</summary>
        private sealed class Player
        {
            public Account Account;
            public DateTime FirstPlaced;
            /// <summary>Seat -> total, in the order the seats were first bet.</summary>
            public readonly Dictionary<string, int> Totals = new Dictionary<string, int>();
            /// <summary>Seat -> its rule as of its first bet of the round (a Roulette group keeps its first numbers).</summary>
            public readonly Dictionary<string, SeatRule> Seats = new Dictionary<string, SeatRule>();
            public int InPlay => Totals.Values.Sum();
        }

        private sealed class Round
        {
            public string Id;
            public DateTime DrawAt;
            public string DrawTime;
            public readonly Dictionary<Account, Player> Players = new Dictionary<Account, Player>();
            /// <summary>Made when betting closes.</summary>
            public readonly Dictionary<Account, Ticket> Tickets = new Dictionary<Account, Ticket>();
        }

        private readonly List<Draw> draws = new List<Draw>();
        private readonly Random random;
        private Timer timer;
        private bool running;
        private int nextRoundId = FirstRoundId;
        private Round round;
        private int betLeft, phaseLeft;

        public GameRoom(Server server, int id, string name, GameRules rules) : base(server, id, name, true)
        {
            Rules = rules ?? throw new ArgumentNullException(nameof(rules));
            // One Random per room, seeded from Settings.Seed, so a room's draws do not depend on how the
            // rooms' timers interleave.
            var seed = server.Settings.Seed;
            random = seed.HasValue ? new Random(unchecked(seed.Value * 31 + id)) : new Random();
        }

        public GameRules Rules { get; }
        public RoundPhase Phase { get; private set; }
        public string RoundId => round?.Id;
        /// <summary>This room's draws, oldest first.</summary>
        public IReadOnlyList<Draw> Draws => draws;

        private Settings Settings => Server.Settings;
        private int BetSeconds => Math.Max(1, Settings.BetSeconds);
        private int SpinSeconds => Math.Max(0, Settings.SpinSeconds);
        private int ResultSeconds => Math.Max(0, Settings.ResultSeconds);

        private static string Format(DateTime t) => t.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture);

        // ---- the round loop ----

        public override void Start()
        {
            if (running) return;
            running = true;
            OpenRound();
            timer = new Timer(_ => Tick(), null, 1000, 1000);
        }

        public override void Stop()
        {
            running = false;
            timer?.Dispose();
            timer = null;
        }

        private void Tick()
        {
            lock (Server.Sync)
            {
                if (!running) return;
                try { Advance(); }
                catch (Exception e) { Server.Log(Name + ": round loop error: " + e); }
            }
        }

        private void Advance()
        {
            switch (Phase)
            {
                case RoundPhase.Bet:
                    betLeft = Math.Max(0, betLeft - 1);
                    var t = new SFSObject();
                    t.PutInt("timer", betLeft);
                    Broadcast("timer", t);
                    if (betLeft == 0) CloseBetting();
                    break;
                case RoundPhase.Spin:
                    if (--phaseLeft <= 0) DrawAndSettle();
                    break;
                case RoundPhase.Wait:
                    if (--phaseLeft <= 0) OpenRound();
                    break;
            }
        }

        private void OpenRound()
        {
            var now = DateTime.Now;
            var drawAt = now.AddSeconds(BetSeconds + SpinSeconds);
            round = new Round
            {
                Id = (nextRoundId++).ToString(CultureInfo.InvariantCulture),
                DrawAt = drawAt,
                DrawTime = Format(drawAt),
            };
            Phase = RoundPhase.Bet;
            betLeft = BetSeconds;
            var m = new SFSObject();
            m.PutUtfString("roomId", round.Id);
            m.PutUtfString("drawTime", round.DrawTime);
            m.PutInt("timer", betLeft);
            Broadcast("new_round", m);
        }

        private void CloseBetting()
        {
            Broadcast("no_more_bets", new SFSObject());
            // A ticket per account with bets in the round; settled at the draw.
            foreach (var player in round.Players.Values.Where(p => p.Totals.Count > 0))
            {
                var ticket = new Ticket
                {
                    Id = Server.Tickets.NextId(), Account = player.Account, User = player.Account.Name, Room = Name, RoundId = round.Id,
                    DrawAt = round.DrawAt, DrawTime = round.DrawTime, Placed = player.FirstPlaced, Staked = player.InPlay,
                };
                foreach (var (seat, total) in player.Totals)
                {
                    var rule = player.Seats[seat];
                    ticket.Bets[seat] = total;
                    ticket.Sections[seat] = rule.Section;
                    if (rule.Numbers != null) ticket.Numbers[seat] = rule.Numbers;
                }
                round.Tickets[player.Account] = ticket;
                Server.Tickets.All.Add(ticket);
            }
            Phase = RoundPhase.Spin;
            phaseLeft = SpinSeconds;
            if (phaseLeft <= 0) DrawAndSettle();
        }

        private void DrawAndSettle()
        {
            string result = Rules.Draw(random);
            int bonus = random.NextDouble() < 0.8 ? 1 : random.Next(2, 6);
            var draw = new Draw { Room = Name, RoundId = round.Id, Result = result, Bonus = bonus, DrawAt = round.DrawAt, DrawTime = round.DrawTime };
            draws.Add(draw);
            Server.Tickets.Draws.Add(draw);

            // Settle the round's tickets and credit the wins.
            long staked = 0, paid = 0;
            foreach (var ticket in round.Tickets.Values)
            {
                long win = 0, s = 0, d = 0, t = 0;
                foreach (var (seat, total) in ticket.Bets)
                {
                    var rule = round.Players[ticket.Account].Seats[seat];
                    long w = Rules.Win(rule, total, result, bonus);
                    ticket.Wins[seat] = (int)w;
                    win += w;
                    if (rule.Section == 'd') d += w; else if (rule.Section == 't') t += w; else s += w;
                }
                ticket.Win = (int)win;
                ticket.S = (int)s;
                ticket.D = (int)d;
                ticket.T = (int)t;
                ticket.Result = result;
                ticket.Bonus = bonus;
                ticket.Settled = true;
                ticket.Account.Balance += (int)win;
                staked += ticket.Staked;
                paid += win;
            }
            var tickets = round.Tickets;

            Server.Log(Name + " round " + round.Id + " (" + round.DrawTime + "): result " + result + " bonus " + bonus
                + ", " + tickets.Count + " ticket(s), staked " + staked + ", paid " + paid);

            // "result" to every user in the room and every user (wherever it is now) that bet.
            var history = History();
            var targets = new List<Session>(Users);
            foreach (var s in Server.Users)
                if (!targets.Contains(s) && s.Account != null && tickets.ContainsKey(s.Account)) targets.Add(s);
            foreach (var user in targets)
            {
                if (user.Account == null) continue;
                tickets.TryGetValue(user.Account, out var ticket);
                var m = new SFSObject();
                m.PutUtfString("result", result);
                m.PutInt("bonus", bonus);
                m.PutInt("win", ticket?.Win ?? 0);
                m.PutInt("s", ticket?.S ?? 0);
                m.PutInt("d", ticket?.D ?? 0);
                m.PutInt("t", ticket?.T ?? 0);
                m.PutInt("balance", user.Account.Balance);
                m.PutSFSArray("history", history);
                Send(user, "result", m);
            }

            Phase = RoundPhase.Wait;
            phaseLeft = ResultSeconds;
            if (phaseLeft <= 0) OpenRound();
        }

        /// <summary>The room's last results, newest first: {result, bonus, time}.</summary>
        private SFSArray History()
        {
            var a = new SFSArray();
            for (int i = draws.Count - 1; i >= 0 && i >= draws.Count - HistoryLength; i--)
            {
                var o = new SFSObject();
                o.PutUtfString("result", draws[i].Result);
                o.PutInt("bonus", draws[i].Bonus);
                o.PutUtfString("time", draws[i].DrawTime);
                a.AddSFSObject(o);
            }
            return a;
        }

        // ---- requests ----

        public override bool OnExtensionRequest(Session user, string cmd, ISFSObject p)
        {
            switch (cmd)
            {
                case "spawn": Spawn(user); return true;
                case "bet": PlaceBets(user, p); return true;
                case "undo": Undo(user, p); return true;
                case "clear": Clear(user); return true;
                default: return false;
            }
        }

        private Player PlayerOf(Account a, bool create)
        {
            if (round.Players.TryGetValue(a, out var p) || !create) return p;
            p = new Player { Account = a, FirstPlaced = DateTime.Now };
            round.Players[a] = p;
            return p;
        }

        private static SFSArray SeatTotals(IEnumerable<string> seats, Player player)
        {
            var a = new SFSArray();
            foreach (var seat in seats)
            {
                var o = new SFSObject();
                o.PutUtfString("seat", seat);
                o.PutInt("total", player != null && player.Totals.TryGetValue(seat, out int t) ? t : 0);
                a.AddSFSObject(o);
            }
            return a;
        }

        private void Refuse(Session user, string reason, string detail)
        {
            Server.Log(user + " " + Name + " round " + round.Id + ": bet refused (" + reason + ")" + (detail != null ? ": " + detail : ""));
            var m = new SFSObject();
            m.PutUtfString("reason", reason);
            Send(user, "bet_error", m);
        }

        private void Spawn(Session user)
        {
            var player = PlayerOf(user.Account, false);
            var m = new SFSObject();
            m.PutUtfString("roomId", round.Id);
            m.PutUtfString("state", Phase == RoundPhase.Bet ? "bet" : Phase == RoundPhase.Spin ? "spin" : "wait");
            m.PutInt("timer", Phase == RoundPhase.Bet ? betLeft : 0);
            m.PutUtfString("drawTime", round.DrawTime);
            m.PutInt("balance", user.Account.Balance);
            m.PutInt("inPlay", player?.InPlay ?? 0);
            m.PutSFSArray("history", History());
            m.PutSFSObject("prices", Rules.Prices());
            m.PutSFSArray("bets", SeatTotals(player != null ? player.Totals.Keys : Enumerable.Empty<string>(), player));
            Send(user, "spawn", m);
        }

        /// <summary>A bet item's numbers as "1,2,3": a utf/text string as sent, or an array of numbers.</summary>
        private static string NumbersOf(ISFSObject item)
        {
            var w = item.GetData("numbers");
            if (w == null) return null;
            if (w.Data is ISFSArray arr)
            {
                var parts = new List<string>();
                for (int i = 0; i < arr.Size(); i++) parts.Add(arr.GetUtfString(i));
                return string.Join(",", parts);
            }
            return item.GetUtfString("numbers");
        }

        private void PlaceBets(Session user, ISFSObject p)
        {
            if (Phase != RoundPhase.Bet) { Refuse(user, "closed", null); return; }
            var items = p.GetSFSArray("bets");
            if (items == null || items.Size() == 0) { Refuse(user, "bad_bet", "no bets"); return; }

            var existing = PlayerOf(user.Account, false);
            var wanted = new List<(string seat, long bet)>();
            var rules = new Dictionary<string, SeatRule>();
            for (int i = 0; i < items.Size(); i++)
            {
                var item = items.GetSFSObject(i);
                if (item == null) { Refuse(user, "bad_bet", "item " + i + " is not an object"); return; }
                string seat = item.GetText("seat");
                if (!rules.ContainsKey(seat ?? ""))
                {
                    SeatRule rule = null;
                    if (seat != null && existing != null) existing.Seats.TryGetValue(seat, out rule);
                    rule ??= Rules.Seat(seat, NumbersOf(item));
                    if (rule == null) { Refuse(user, "bad_seat", "seat '" + seat + "' numbers '" + NumbersOf(item) + "'"); return; }
                    rules[seat] = rule;
                }
                long bet = item.GetLong("bet");
                if (bet <= 0) { Refuse(user, "bad_bet", "bet " + bet + " on '" + seat + "'"); return; }
                wanted.Add((seat, bet));
            }

            var newTotals = new Dictionary<string, long>();
            foreach (var (seat, bet) in wanted)
            {
                if (!newTotals.TryGetValue(seat, out long t)) t = existing != null && existing.Totals.TryGetValue(seat, out int had) ? had : 0;
                newTotals[seat] = t + bet;
            }
            var over = newTotals.FirstOrDefault(kv => kv.Value > Settings.MaxBet);
            if (over.Key != null) { Refuse(user, "max_limit", "'" + over.Key + "' would be " + over.Value + " > " + Settings.MaxBet); return; }
            long sum = wanted.Sum(w => w.bet);
            if (sum > user.Account.Balance) { Refuse(user, "no_coins", sum + " > balance " + user.Account.Balance); return; }

            var player = PlayerOf(user.Account, true);
            foreach (var (seat, total) in newTotals)
            {
                player.Totals[seat] = (int)total;
                if (!player.Seats.ContainsKey(seat)) player.Seats[seat] = rules[seat];
            }
            user.Account.Balance -= (int)sum;

            var m = new SFSObject();
            m.PutSFSArray("bets", SeatTotals(wanted.Select(w => w.seat), player));
            if (p.ContainsKey("group")) m.PutUtfString("group", p.GetUtfString("group"));
            m.PutInt("balance", user.Account.Balance);
            m.PutInt("inPlay", player.InPlay);
            Send(user, "bet", m);
            Server.Log(user + " " + Name + " round " + round.Id + ": bet " + Describe(wanted) + " (balance " + user.Account.Balance + ", in play " + player.InPlay + ")");
        }

        private void Undo(Session user, ISFSObject p)
        {
            if (Phase != RoundPhase.Bet) { Refuse(user, "closed", null); return; }
            var items = p.GetSFSArray("bets");
            var player = PlayerOf(user.Account, false);
            var seats = new List<string>();
            var taken = new List<(string seat, long bet)>();
            long refund = 0;
            for (int i = 0; items != null && i < items.Size(); i++)
            {
                var item = items.GetSFSObject(i);
                if (item == null) continue;
                string seat = item.GetText("seat");
                seats.Add(seat);
                if (seat == null || player == null || !player.Totals.TryGetValue(seat, out int total)) continue;
                long take = Math.Min(Math.Max(0, item.GetLong("bet")), total);
                if (take == 0) continue;
                total -= (int)take;
                if (total == 0) player.Totals.Remove(seat); else player.Totals[seat] = total;
                refund += take;
                taken.Add((seat, take));
            }
            user.Account.Balance += (int)refund;

            var m = new SFSObject();
            m.PutSFSArray("bets", SeatTotals(seats, player));
            m.PutInt("balance", user.Account.Balance);
            m.PutInt("inPlay", player?.InPlay ?? 0);
            Send(user, "undo", m);
            Server.Log(user + " " + Name + " round " + round.Id + ": undo " + Describe(taken) + " (balance " + user.Account.Balance + ", in play " + (player?.InPlay ?? 0) + ")");
        }

        private void Clear(Session user)
        {
            if (Phase != RoundPhase.Bet) { Refuse(user, "closed", null); return; }
            var player = PlayerOf(user.Account, false);
            int refund = player?.InPlay ?? 0;
            player?.Totals.Clear(); // the seats' rules (a Roulette group's numbers) stay for the round
            user.Account.Balance += refund;
            var m = new SFSObject();
            m.PutInt("balance", user.Account.Balance);
            m.PutInt("inPlay", 0);
            Send(user, "clear", m);
            Server.Log(user + " " + Name + " round " + round.Id + ": clear, refunded " + refund + " (balance " + user.Account.Balance + ")");
        }

        private static string Describe(IEnumerable<(string seat, long bet)> bets)
        {
            var sb = new StringBuilder();
            foreach (var (seat, bet) in bets) sb.Append(sb.Length > 0 ? ", " : "").Append(seat).Append('=').Append(bet);
            return sb.Length > 0 ? sb.ToString() : "nothing";
        }
    }
}
