// Part of the stand-in of the game server for this project: the info panel's HTTP endpoints, answered
// from the draws and tickets in Server.Tickets (settled tickets only: a ticket shows once its round is drawn).
//   /api/playerGamesNew.php  username, game, fromDate, toDate, offset: the user's tickets of that game in
//                            those days, newest first, PageSize a page, as {totalCount, data {printer, normal}}.
//   /api/listTodayGames.php  username, game, time (UTC "yyyy-MM-dd HH:mm:ss.fff") or fromDate, toDate: the
//                            game's draws of that time's day (or of those days), newest first, as an array.
//   /api/playerGames.php     username, fromDate, toDate: the user's totals over every game in those days.
// A date is the milliseconds of the local day at 00:00 read as UTC, since 1970-01-01 (as the client's
// calendars send it); toDate is a whole day. A parameter left out does not filter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public static class InfoEndpoints
    {
        public const int PageSize = 100;

        /// <summary>The client's game codes (game=) and the game rooms.</summary>
        public static readonly IReadOnlyDictionary<string, string> Rooms = new Dictionary<string, string>
        {
            ["TC1"] = "TripleChance", ["DC1"] = "DoubleChance", ["STW1"] = "SpinToWin", ["JJ1"] = "Joker",
            ["SC1"] = "Cards16", ["FC1"] = "Cards52", ["RT1"] = "Roulette",
        };

        public static void Map(Server server)
        {
            server.Http.Map("/api/playerGamesNew.php", r => { lock (server.Sync) return History(server, r); });
            server.Http.Map("/api/listTodayGames.php", r => { lock (server.Sync) return Results(server, r); });
            server.Http.Map("/api/playerGames.php", r => { lock (server.Sync) return Report(server, r); });
        }

        static string Time(DateTime t) => t.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture);

        /// <summary>The day a date parameter names; null when it is left out.</summary>
        static DateTime? Day(HttpRequest r, string name)
        {
            string v = r.Get(name);
            if (string.IsNullOrEmpty(v)) return null;
            return new DateTime(1970, 1, 1).AddMilliseconds(long.Parse(v, CultureInfo.InvariantCulture)).Date;
        }

        static bool InDays(DateTime at, DateTime? from, DateTime? to)
            => (from == null || at.Date >= from) && (to == null || at.Date <= to);

        static bool OfGame(string room, string game)
            => game == null || (Rooms.TryGetValue(game, out var name) && name == room);

        static IEnumerable<Ticket> TicketsOf(Server server, HttpRequest r, string game)
            => server.Tickets.All.Where(t => t.Settled && t.User == r.Get("username") && OfGame(t.Room, game)
                && InDays(t.DrawAt, Day(r, "fromDate"), Day(r, "toDate")));

        static HttpResponse History(Server server, HttpRequest r)
        {
            var tickets = TicketsOf(server, r, r.Get("game")).OrderByDescending(t => t.Id).ToList();
            int offset = string.IsNullOrEmpty(r.Get("offset")) ? 0 : int.Parse(r.Get("offset"), CultureInfo.InvariantCulture);
            var printer = tickets.Skip(offset).Take(PageSize).Select(t =>
            {
                // Card games' seats are cards and Roulette's spots groups of numbers: the client lists
                // them as group bets; digit seats and Roulette's single numbers as bets.
                bool cards = t.Room == "Joker" || t.Room == "Cards16" || t.Room == "Cards52";
                bool Group(string seat) => cards || (t.Room == "Roulette" && RouletteGame.SingleNumber(seat) < 0);
                return new
                {
                    ticketId = t.Id, playedChips = t.Staked, winChips = t.Win, claimed = true,
                    gameId = int.Parse(t.RoundId, CultureInfo.InvariantCulture), stokezPoints = 0.0m, luckyNo = t.Result,
                    bonusSpinVal = t.Bonus, spinTime = t.DrawTime, ticketTime = Time(t.Placed), cancelled = false,
                    bets = t.Bets.Where(b => !Group(b.Key)).Select(b => new { seatNo = b.Key, chips = b.Value, prize = t.Wins[b.Key] }),
                    groupBets = t.Bets.Where(b => Group(b.Key)).Select(b => new
                    {
                        group = b.Key,
                        seatNo = t.Numbers.TryGetValue(b.Key, out var n) ? string.Join(",", n) : b.Key,
                        chips = b.Value, prize = t.Wins[b.Key],
                    }),
                };
            }).ToList();
            return HttpResponse.Json(new { totalCount = tickets.Count, data = new { printer, normal = new object[0] } });
        }

        static HttpResponse Results(Server server, HttpRequest r)
        {
            DateTime? from = Day(r, "fromDate"), to = Day(r, "toDate");
            if (from == null && to == null && !string.IsNullOrEmpty(r.Get("time")))
            {
                var time = DateTime.ParseExact(r.Get("time"), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                from = to = time.ToLocalTime().Date;
            }
            var draws = server.Tickets.Draws.Where(d => OfGame(d.Room, r.Get("game")) && InDays(d.DrawAt, from, to)).Reverse();
            return HttpResponse.Json(draws.Select(d => new
            {
                spinTime = d.DrawTime, luckyNo = d.Result, bonusSpinVal = d.Bonus.ToString(CultureInfo.InvariantCulture),
            }).ToList());
        }

        static HttpResponse Report(Server server, HttpRequest r)
        {
            var tickets = TicketsOf(server, r, null).ToList();
            int played = tickets.Sum(t => t.Staked), won = tickets.Sum(t => t.Win);
            // Wins are credited at the draw, so every win is claimed; the stand-in takes no commission.
            return HttpResponse.Json(new
            {
                playedChips = played, winChips = won, claimedChips = won, unClaimedChips = 0, stokezPoints = 0, ntp = played - won,
            });
        }
    }
}
