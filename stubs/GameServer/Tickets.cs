// Part of the stand-in of the game server for this project: the draws and tickets of the game rooms,
// kept in memory only (gone when the server stops), in plain public lists for the HTTP endpoints
// (history, results, report). Read and written holding Server.Sync.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServer
{
    /// <summary>One round's draw in one game room.</summary>
    public sealed class Draw
    {
        /// <summary>The game room's name, e.g. "TripleChance".</summary>
        public string Room { get; init; }
        /// <summary>The round id, e.g. "1001" (per room).</summary>
        public string RoundId { get; init; }
        public string Result { get; init; }
        public int Bonus { get; init; }
        /// <summary>When the draw was scheduled, local time; DrawTime is the same as "hh:mm:ss tt".</summary>
        public DateTime DrawAt { get; init; }
        public string DrawTime { get; init; }
    }

    /// <summary>One user's bets in one round of one game room: made when betting closes ("no_more_bets"),
    /// settled at the draw (Result, Bonus, Wins, Win, S/D/T filled, Settled true).</summary>
    public sealed class Ticket
    {
        /// <summary>Global counter, from 1.</summary>
        public int Id { get; init; }
        /// <summary>The account's name.</summary>
        public string User { get; init; }
        /// <summary>The account (not serialized: it holds the password).</summary>
        [JsonIgnore] public Account Account { get; init; }
        public string Room { get; init; }
        public string RoundId { get; init; }
        public DateTime DrawAt { get; init; }
        public string DrawTime { get; init; }
        /// <summary>When the user's first accepted bet of the round was placed, local time.</summary>
        public DateTime Placed { get; init; }
        /// <summary>Seat name -> total staked on it.</summary>
        public Dictionary<string, int> Bets { get; } = new Dictionary<string, int>();
        /// <summary>Roulette: seat name -> numbers it covers (single numbers and group spots); empty for other games.</summary>
        public Dictionary<string, int[]> Numbers { get; } = new Dictionary<string, int[]>();
        /// <summary>Seat name -> its win (0 for a losing seat); filled when settled.</summary>
        public Dictionary<string, int> Wins { get; } = new Dictionary<string, int>();
        /// <summary>Seat name -> section 's', 'd' or 't'.</summary>
        public Dictionary<string, char> Sections { get; } = new Dictionary<string, char>();
        public int Staked { get; set; }
        public int Win { get; set; }
        /// <summary>The win per section (as in "result").</summary>
        public int S { get; set; }
        public int D { get; set; }
        public int T { get; set; }
        /// <summary>Null until settled.</summary>
        public string Result { get; set; }
        public int Bonus { get; set; }
        public bool Settled { get; set; }
    }

    public sealed class Tickets
    {
        private int lastId;

        /// <summary>Every draw of every game room, oldest first.</summary>
        public List<Draw> Draws { get; } = new List<Draw>();
        /// <summary>Every ticket, oldest first.</summary>
        public List<Ticket> All { get; } = new List<Ticket>();

        public int NextId() => ++lastId;
    }
}
