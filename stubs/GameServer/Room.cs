// Stand-in of the game server for this project: a room (the lobby or one game) with its users and the
// per-room hooks a game-round loop hangs on. The server calls every hook holding Server.Sync; a loop of
// its own (a timer or thread started in Start) must take Server.Sync too before touching state.
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;

namespace GameServer
{
    public class Room
    {
        internal readonly List<Session> users = new List<Session>();

        public Room(Server server, int id, string name, bool isGame)
        {
            Server = server;
            Id = id;
            Name = name;
            IsGame = isGame;
        }

        public Server Server { get; }
        public int Id { get; }
        public string Name { get; }
        /// <summary>A game room: only accounts whose games list names it may join.</summary>
        public bool IsGame { get; }
        public IReadOnlyList<Session> Users => users;

        /// <summary>When the server starts (after binding) and stops.</summary>
        public virtual void Start() { }
        public virtual void Stop() { }

        /// <summary>After the user joined and got its ROOM_JOIN.</summary>
        public virtual void OnUserJoined(Session user) { }
        /// <summary>After the user left: another room, close_game, logout, a login elsewhere, a lost connection.</summary>
        public virtual void OnUserLeft(Session user) { }
        /// <summary>An extension request the zone does not handle, from a user in this room. False: unknown (logged, ignored).</summary>
        public virtual bool OnExtensionRequest(Session user, string cmd, ISFSObject parameters) => false;

        /// <summary>An EXTENSION_RESPONSE to one user, marked as coming from this room.</summary>
        public void Send(Session user, string cmd, ISFSObject parameters) => user.SendExtension(cmd, parameters, this);

        /// <summary>An EXTENSION_RESPONSE to every user in this room.</summary>
        public void Broadcast(string cmd, ISFSObject parameters)
        {
            foreach (var u in users.ToArray()) u.SendExtension(cmd, parameters, this);
        }

        public SFSObject ToEntity() => Wire.Entity(Id, Name);
        public override string ToString() => Name;
    }
}
