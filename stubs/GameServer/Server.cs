// Stand-in of the game server for this project: the zone "Games" on a TCP port for the Sfs2X
// replacement (login, sign-up, logout, rooms, extension requests; wire form in stubs/Sfs2X/Wire.cs)
// and the HTTP endpoints. Every answer is computed from what the client sent and the accounts in memory.
// All state changes happen holding Sync.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;

namespace GameServer
{
    public class Server
    {
        public const string Zone = "Games";
        public const string LobbyName = "Lobby";
        /// <summary>The game rooms: lobby tile names, what the client joins.</summary>
        public static readonly string[] GameNames = { "TripleChance", "DoubleChance", "SpinToWin", "Joker", "Cards16", "Cards52", "Roulette" };

        public const string MsgInvalidLogin = "Invalid username or password";
        public const string MsgRequired = "Username and password are required";
        public const string MsgNameTaken = "Username already exists";

        private readonly List<Session> sessions = new List<Session>();
        private readonly List<Room> rooms = new List<Room>();
        private TcpListener listener;
        private int nextConnectionId, nextUserId;
        private bool started, stopped;

        public Server(Settings s)
        {
            Settings = s ?? new Settings();
            Random = Settings.Seed.HasValue ? new Random(Settings.Seed.Value) : new Random();
            Accounts = AccountStore.Load(Settings.AccountsFile);
            Http = new HttpEndpoints(Log);
            rooms.Add(CreateRoom(1, LobbyName, false));
            for (int i = 0; i < GameNames.Length; i++) rooms.Add(CreateRoom(i + 2, GameNames[i], true));
            foreach (var a in Accounts.All)
                foreach (var g in a.Games.Where(g => !GameNames.Contains(g)))
                    Log("account " + a.Name + " names an unknown game: " + g);
            MapHttp();
        }

        public Settings Settings { get; }
        /// <summary>Held while handling a request and by anything (a round loop) that touches the state below.</summary>
        public object Sync { get; } = new object();
        public Random Random { get; }
        public AccountStore Accounts { get; }
        public HttpEndpoints Http { get; }
        /// <summary>The game rooms' draws and tickets, in memory (see Tickets.cs).</summary>
        public Tickets Tickets { get; } = new Tickets();
        public IReadOnlyList<Room> Rooms => rooms;
        public Room Lobby => rooms[0];
        /// <summary>The real ports after Start() (useful with port 0).</summary>
        public int TcpPort { get; private set; }
        public int HttpPort => Http.Port;

        public void Log(string line) => Settings.Log?.Invoke("GameServer: " + line);

        /// <summary>Where a game room with its round loop comes in: return a subclass of Room for the game's name.</summary>
        protected virtual Room CreateRoom(int id, string name, bool isGame)
        {
            var rules = isGame ? GameRules.For(name) : null;
            return rules != null ? new GameRoom(this, id, name, rules) : new Room(this, id, name, isGame);
        }

        public Room FindRoom(string name) => rooms.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        public Room FindRoom(int id) => rooms.FirstOrDefault(r => r.Id == id);
        /// <summary>The logged-in users.</summary>
        public IReadOnlyList<Session> Users { get { lock (Sync) return sessions.Where(s => s.Account != null).ToList(); } }

        public void Start()
        {
            lock (Sync)
            {
                if (started) throw new InvalidOperationException("already started");
                started = true;
            }
            listener = new TcpListener(IPAddress.Loopback, Settings.TcpPort);
            listener.Start();
            TcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            try { Http.Start(Settings.HttpPort); }
            catch { listener.Stop(); throw; }
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer TCP" }.Start();
            lock (Sync) foreach (var r in rooms) r.Start();
        }

        /// <summary>Stops listening and closes every client connection (clients see CONNECTION_LOST).</summary>
        public void Stop()
        {
            Session[] all;
            lock (Sync)
            {
                if (stopped || !started) return;
                stopped = true;
                foreach (var r in rooms) r.Stop();
                all = sessions.ToArray();
            }
            try { listener.Stop(); } catch { }
            Http.Stop();
            foreach (var s in all) s.Close();
            Log("stopped");
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // stopped
                c.NoDelay = true;
                Session s;
                lock (Sync)
                {
                    if (stopped) { c.Close(); return; }
                    s = new Session(++nextConnectionId, c);
                    sessions.Add(s);
                }
                new Thread(() =>
                {
                    s.Run(Handle, Log);
                    lock (Sync)
                    {
                        if (s.Account != null) Log("connection lost: " + s);
                        LeaveRoom(s);
                        s.Account = null;
                        sessions.Remove(s);
                    }
                }) { IsBackground = true, Name = "GameServer read " + s.ConnectionId }.Start();
            }
        }

        private void Handle(Session s, SFSObject msg)
        {
            lock (Sync)
            {
                if (stopped) return;
                try
                {
                    switch (msg.GetUtfString(Msg.Kind))
                    {
                        case Msg.Login: HandleLogin(s, msg.GetUtfString("user"), msg.GetUtfString("pass"), msg.GetUtfString("zone"), msg.GetSFSObject("params") ?? new SFSObject()); break;
                        case Msg.Logout: Logout(s, "logout"); break;
                        case Msg.Join: HandleJoin(s, msg.GetUtfString("room")); break;
                        case Msg.Ext: HandleExtension(s, msg.GetUtfString("cmd"), msg.GetSFSObject("params") ?? new SFSObject(), msg.ContainsKey("room") ? msg.GetInt("room") : -1); break;
                        default: Log("unknown message from " + s + ": " + msg.ToJson()); break;
                    }
                }
                catch (Exception e) { Log("error handling " + msg.ToJson() + " from " + s + ": " + e); }
            }
        }

        // ---- login, sign-up, logout ----

        private void HandleLogin(Session s, string name, string password, string zone, ISFSObject p)
        {
            name = (name ?? "").Trim();
            password ??= "";
            bool signup = p.GetBool("signup");
            string error = null;
            Account account = null;
            if (s.Account != null) error = "Already logged in as " + s.Account.Name;
            else if (zone != Zone) error = "Zone not found: " + zone;
            else if (name.Length == 0 || password.Length == 0) error = MsgRequired;
            else if (signup)
            {
                if (Accounts.Find(name) != null) error = MsgNameTaken;
                else
                {
                    account = new Account
                    {
                        Name = name, Password = password, Balance = Settings.SignupBalance, Games = GameNames.ToList(),
                        Email = p.GetUtfString("email"), Dob = p.GetUtfString("dob"),
                    };
                    Accounts.Add(account);
                    Log("sign-up: " + name + " (email " + account.Email + ", dob " + account.Dob + ")");
                }
            }
            else
            {
                account = Accounts.Find(name);
                if (account == null || account.Password != password) { account = null; error = MsgInvalidLogin; }
            }

            if (error != null)
            {
                Log("login refused for '" + name + "': " + error);
                var e = new SFSObject();
                e.PutUtfString(Msg.Kind, Msg.LoginError);
                e.PutUtfString("message", error);
                s.Send(e);
                return;
            }

            foreach (var other in sessions.Where(o => o != s && o.Account == account).ToArray())
            {
                Log(account.Name + " logs in on another connection: logged out there");
                Logout(other, "login elsewhere");
            }
            s.Account = account;
            s.UserId = ++nextUserId;
            Log("login: " + s);

            var data = new SFSObject();
            data.PutUtfString("name", account.Name);
            data.PutInt("balance", account.Balance);
            var games = new SFSArray();
            foreach (var g in account.Games) games.AddUtfString(g);
            data.PutSFSArray("games", games);
            var m = new SFSObject();
            m.PutUtfString(Msg.Kind, Msg.Login);
            m.PutSFSObject("user", Wire.Entity(s.UserId, account.Name));
            m.PutSFSObject("data", data);
            s.Send(m);
        }

        private void Logout(Session s, string why)
        {
            if (s.Account != null) Log("logout (" + why + "): " + s);
            LeaveRoom(s);
            s.Account = null;
            var m = new SFSObject();
            m.PutUtfString(Msg.Kind, Msg.Logout);
            s.Send(m);
        }

        // ---- rooms ----

        private void HandleJoin(Session s, string roomName)
        {
            if (s.Account == null) { JoinError(s, "Not logged in"); return; }
            var room = FindRoom(roomName);
            if (room == null) { JoinError(s, "Room not found: " + roomName); return; }
            if (room.IsGame && !s.Account.MayPlay(room.Name))
            {
                Log(s + " may not join " + room.Name);
                var p = new SFSObject();
                p.PutUtfString("message", "not authorized");
                p.PutUtfString("room", room.Name);
                s.SendExtension("join_room", p);
                return;
            }
            JoinRoom(s, room);
        }

        private void JoinError(Session s, string message)
        {
            Log("join refused for " + s + ": " + message);
            var m = new SFSObject();
            m.PutUtfString(Msg.Kind, Msg.JoinError);
            m.PutUtfString("message", message);
            s.Send(m);
        }

        /// <summary>Moves the user into room (leaving its previous room) and sends ROOM_JOIN; joining the room it is in sends ROOM_JOIN again.</summary>
        public void JoinRoom(Session s, Room room)
        {
            bool moved = s.Room != room;
            if (moved)
            {
                LeaveRoom(s);
                room.users.Add(s);
                s.Room = room;
                Log(s + " joined " + room.Name);
            }
            var m = new SFSObject();
            m.PutUtfString(Msg.Kind, Msg.Join);
            m.PutSFSObject("room", room.ToEntity());
            s.Send(m);
            if (moved) room.OnUserJoined(s);
        }

        public void LeaveRoom(Session s)
        {
            var room = s.Room;
            if (room == null) return;
            room.users.Remove(s);
            s.Room = null;
            room.OnUserLeft(s);
        }

        // ---- extension requests ----

        private void HandleExtension(Session s, string cmd, ISFSObject p, int roomId)
        {
            if (s.Account == null) { Log("extension request '" + cmd + "' before login ignored"); return; }
            switch (cmd)
            {
                case "password_change":
                    {
                        string cur = p.GetText("cur_password"), next = p.GetText("new_password");
                        bool ok = cur == s.Account.Password && !string.IsNullOrEmpty(next);
                        if (ok) s.Account.Password = next;
                        Log("password change for " + s + ": " + (ok ? "done" : "current password wrong"));
                        s.SendExtension(ok ? "password_change_success" : "password_change_invalid", new SFSObject());
                        return;
                    }
                case "close_game":
                    Log(s + " closes " + (s.Room?.Name ?? "no room"));
                    JoinRoom(s, Lobby);
                    s.SendExtension("close_game", new SFSObject());
                    return;
            }
            var room = roomId >= 0 ? FindRoom(roomId) : s.Room;
            if (room != null && room == s.Room && room.OnExtensionRequest(s, cmd, p)) return;
            Log("unknown extension command '" + cmd + "' from " + s + " (room " + (room?.Name ?? "none") + ") ignored: " + p.ToJson());
        }

        // ---- HTTP ----

        private void MapHttp()
        {
            Http.Map("/api/getVersion.php", _ => HttpResponse.Json(new { P = "", D = "", M = Settings.ServerVersion }));
            Http.Map("/api/bulletin.php", _ => HttpResponse.Json(new { message = Settings.BulletinMessage, active = Settings.BulletinActive }));
            InfoEndpoints.Map(this);
        }
    }
}
