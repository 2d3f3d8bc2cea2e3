// Stand-in of the game server for this project: the accounts, loaded from the data file and kept in
// memory (sign-up and password changes live until the server stops). Accessed under Server.Sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
    public class Account
    {
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("password")] public string Password { get; set; }
        [JsonPropertyName("balance")] public int Balance { get; set; }
        /// <summary>The lobby tile names (= game room names) the account may play.</summary>
        [JsonPropertyName("games")] public List<string> Games { get; set; } = new List<string>();
        [JsonPropertyName("email")] public string Email { get; set; }
        [JsonPropertyName("dob")] public string Dob { get; set; }

        public bool MayPlay(string game) => Games.Contains(game, StringComparer.Ordinal);
    }

    public class AccountStore
    {
        private readonly List<Account> accounts;

        public AccountStore(IEnumerable<Account> accounts) { this.accounts = accounts.ToList(); }

        public static AccountStore Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("accounts data file not found: " + path, path);
            var list = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path),
                new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            foreach (var a in list)
            {
                if (string.IsNullOrEmpty(a.Name) || a.Password == null) throw new InvalidDataException(path + ": an account without name or password");
                a.Games ??= new List<string>();
            }
            return new AccountStore(list);
        }

        public IReadOnlyList<Account> All => accounts;

        /// <summary>Names are matched without regard to case.</summary>
        public Account Find(string name) => accounts.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));

        public void Add(Account a) => accounts.Add(a);
    }
}
