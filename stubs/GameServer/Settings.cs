// Stand-in of the game server for this project: its settings, read from environment variables by Main;
// tests build a Settings directly (port 0 = a free loopback port).
using System;
using System.Globalization;
using System.IO;

namespace GameServer
{
    public class Settings
    {
        /// <summary>GAMES_SFS_PORT: the TCP port of the Sfs2X replacement; 0 picks a free one.</summary>
        public int TcpPort { get; set; } = 9933;
        /// <summary>GAMES_HTTP_PORT: the HTTP port of the .php endpoints; 0 picks a free one.</summary>
        public int HttpPort { get; set; } = 8088;
        /// <summary>GAMES_SERVER_VERSION: what getVersion.php answers as "M".</summary>
        public string ServerVersion { get; set; } = "1.0.0";
        /// <summary>GAMES_ACCOUNTS: the accounts data file.</summary>
        public string AccountsFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "accounts.json");
        /// <summary>GAMES_BULLETIN_MESSAGE / GAMES_BULLETIN_ACTIVE: what bulletin.php answers.</summary>
        public string BulletinMessage { get; set; } = "Welcome to Games! Good luck at the tables.";
        public bool BulletinActive { get; set; } = true;
        /// <summary>GAMES_BET_SECONDS: betting time of a game round.</summary>
        public int BetSeconds { get; set; } = 30;
        /// <summary>GAMES_SPIN_SECONDS: time from "no_more_bets" to "result".</summary>
        public int SpinSeconds { get; set; } = 8;
        /// <summary>GAMES_RESULT_SECONDS: time from "result" to the next round's "new_round".</summary>
        public int ResultSeconds { get; set; } = 6;
        /// <summary>GAMES_MAX_BET: the largest total one user may have on one seat in a round.</summary>
        public int MaxBet { get; set; } = 5000;
        /// <summary>GAMES_SEED: seed of the server's System.Random (each game room draws with its own Random seeded
        /// from it and the room id); null = time-based.</summary>
        public int? Seed { get; set; }
        /// <summary>GAMES_SIGNUP_BALANCE: the balance of an account made by sign-up.</summary>
        public int SignupBalance { get; set; } = 1000;
        /// <summary>Where the server's log lines go (stdout by default).</summary>
        public Action<string> Log { get; set; } = Console.WriteLine;

        public static Settings FromEnvironment()
        {
            var s = new Settings();
            s.TcpPort = Int("GAMES_SFS_PORT", s.TcpPort);
            s.HttpPort = Int("GAMES_HTTP_PORT", s.HttpPort);
            s.ServerVersion = Env("GAMES_SERVER_VERSION") ?? s.ServerVersion;
            s.AccountsFile = Env("GAMES_ACCOUNTS") ?? s.AccountsFile;
            s.BulletinMessage = Env("GAMES_BULLETIN_MESSAGE") ?? s.BulletinMessage;
            s.BulletinActive = Bool("GAMES_BULLETIN_ACTIVE", s.BulletinActive);
            s.BetSeconds = Int("GAMES_BET_SECONDS", s.BetSeconds);
            s.SpinSeconds = Int("GAMES_SPIN_SECONDS", s.SpinSeconds);
            s.ResultSeconds = Int("GAMES_RESULT_SECONDS", s.ResultSeconds);
            s.MaxBet = Int("GAMES_MAX_BET", s.MaxBet);
            if (Env("GAMES_SEED") != null) s.Seed = Int("GAMES_SEED", 0);
            s.SignupBalance = Int("GAMES_SIGNUP_BALANCE", s.SignupBalance);
            return s;
        }

        private static string Env(string name)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        private static int Int(string name, int fallback)
        {
            var v = Env(name);
            if (v == null) return fallback;
            if (int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            throw new ArgumentException(name + " is not a whole number: " + v);
        }

        private static bool Bool(string name, bool fallback)
        {
            var v = Env(name);
            if (v == null) return fallback;
            switch (v.Trim().ToLowerInvariant())
            {
                case "true": case "1": case "yes": case "on": return true;
                case "false": case "0": case "no": case "off": return false;
                default: throw new ArgumentException(name + " is not true or false: " + v);
            }
        }
    }
}
