// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// the client. One TCP connection to the server stand-in (stubs/GameServer), one typed JSON message per
// line (see Wire.cs). Socket reads and writes run on background threads; everything the server sends
// is queued and raised as events on the caller's thread by ProcessEvents(), which the game calls
// every frame. The client's own state (MySelf, LastJoinedRoom) changes when its event is raised.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly ConcurrentQueue<Func<BaseEvent>> queue = new ConcurrentQueue<Func<BaseEvent>>();
        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        private volatile Connection current;

        public SmartFox() { }

        public bool IsConnected { get { var c = current; return c != null && c.Connected && !c.Closed; } }

        /// <summary>The logged-in user: set when LOGIN is raised, null again after LOGOUT or CONNECTION_LOST.</summary>
        public User MySelf { get; private set; }

        /// <summary>The room of the last ROOM_JOIN; null after LOGOUT or CONNECTION_LOST.</summary>
        public Room LastJoinedRoom { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (eventType == null || listener == null) return;
            lock (listeners)
            {
                if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
                list.Add(listener);
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (listeners) listeners.Clear();
        }

        /// <summary>Connects in the background; CONNECTION tells how it went. Ignored while a connection is open.</summary>
        public void Connect(string host, int port)
        {
            var old = current;
            if (old != null && !old.Closed)
            {
                Console.Error.WriteLine("Sfs2X: Connect ignored, already connected or connecting");
                return;
            }
            var conn = new Connection(this);
            current = conn;
            var t = new Thread(() => conn.Run(host, port)) { IsBackground = true, Name = "Sfs2X connect/read" };
            t.Start();
        }

        /// <summary>Closes the connection and queues CONNECTION_LOST with reason "manual".</summary>
        public void Disconnect()
        {
            var conn = current;
            if (conn == null) return;
            conn.Close("manual");
        }

        public void Send(IRequest request)
        {
            var conn = current;
            if (conn == null || !conn.Connected || conn.Closed)
            {
                Console.Error.WriteLine("Sfs2X: not connected, " + request?.GetType().Name + " dropped");
                return;
            }
            var msg = new SFSObject();
            switch (request)
            {
                case LoginRequest r:
                    msg.PutUtfString(Msg.Kind, Msg.Login);
                    msg.PutUtfString("user", r.UserName ?? "");
                    msg.PutUtfString("pass", r.Password ?? "");
                    msg.PutUtfString("zone", r.ZoneName ?? "");
                    msg.PutSFSObject("params", r.Parameters ?? new SFSObject());
                    break;
                case LogoutRequest _:
                    msg.PutUtfString(Msg.Kind, Msg.Logout);
                    break;
                case JoinRoomRequest r:
                    msg.PutUtfString(Msg.Kind, Msg.Join);
                    msg.PutUtfString("room", r.RoomName ?? "");
                    break;
                case ExtensionRequest r:
                    msg.PutUtfString(Msg.Kind, Msg.Ext);
                    msg.PutUtfString("cmd", r.Command ?? "");
                    msg.PutSFSObject("params", r.Parameters ?? new SFSObject());
                    msg.PutInt("room", r.Room != null ? r.Room.Id : -1);
                    break;
                default:
                    throw new ArgumentException("unsupported request: " + request?.GetType().Name);
            }
            conn.Write(Wire.Encode(msg));
        }

        /// <summary>Raises, on the caller's thread, the events queued so far.</summary>
        public void ProcessEvents()
        {
            int n = queue.Count;
            for (int i = 0; i < n && queue.TryDequeue(out var make); i++)
            {
                var evt = make();
                if (evt == null) continue;
                EventListenerDelegate[] targets;
                lock (listeners)
                {
                    if (!listeners.TryGetValue(evt.Type, out var list)) continue;
                    targets = list.ToArray();
                }
                foreach (var l in targets)
                {
                    try { l(evt); }
                    catch (Exception e) { Console.Error.WriteLine("Sfs2X: listener of " + evt.Type + " threw: " + e); }
                }
            }
        }

        // ---- turning what the server sent into events (runs in ProcessEvents) ----

        private static Dictionary<string, object> P(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        private Room RoomOf(ISFSObject o)
        {
            if (o == null) return null;
            int id = o.GetInt("id");
            if (!rooms.TryGetValue(id, out var room)) rooms[id] = room = new Room(id, o.GetUtfString("name"));
            else room.Name = o.GetUtfString("name");
            return room;
        }

        private BaseEvent FromServer(SFSObject msg)
        {
            switch (msg.GetUtfString(Msg.Kind))
            {
                case Msg.Login:
                    var u = msg.GetSFSObject("user");
                    MySelf = new User(u?.GetInt("id") ?? 0, u?.GetUtfString("name"));
                    return new SFSEvent(SFSEvent.LOGIN, P("user", MySelf, "data", msg.GetSFSObject("data") ?? new SFSObject()));
                case Msg.LoginError:
                    return new SFSEvent(SFSEvent.LOGIN_ERROR, P("errorMessage", msg.GetUtfString("message")));
                case Msg.Logout:
                    MySelf = null;
                    LastJoinedRoom = null;
                    return new SFSEvent(SFSEvent.LOGOUT);
                case Msg.Join:
                    LastJoinedRoom = RoomOf(msg.GetSFSObject("room"));
                    return new SFSEvent(SFSEvent.ROOM_JOIN, P("room", LastJoinedRoom));
                case Msg.JoinError:
                    return new SFSEvent(SFSEvent.ROOM_JOIN_ERROR, P("errorMessage", msg.GetUtfString("message")));
                case Msg.Ext:
                    return new SFSEvent(SFSEvent.EXTENSION_RESPONSE, P("cmd", msg.GetUtfString("cmd"),
                        "params", msg.GetSFSObject("params") ?? new SFSObject(), "room", RoomOf(msg.GetSFSObject("room"))));
                default:
                    Console.Error.WriteLine("Sfs2X: unknown message from server: " + msg.ToJson());
                    return null;
            }
        }

        private BaseEvent Lost(string reason)
        {
            MySelf = null;
            LastJoinedRoom = null;
            rooms.Clear();
            return new SFSEvent(SFSEvent.CONNECTION_LOST, P("reason", reason));
        }

        // ---- one connection: connect, read loop, writer thread ----

        private sealed class Connection
        {
            private readonly SmartFox owner;
            private readonly BlockingCollection<string> outgoing = new BlockingCollection<string>();
            private readonly object gate = new object();
            private TcpClient tcp;
            private volatile bool connected, closed;

            public Connection(SmartFox owner) { this.owner = owner; }
            public bool Connected => connected;
            public bool Closed => closed;

            /// <summary>Queues an event unless the connection is already closed, so that nothing follows CONNECTION_LOST.</summary>
            private void Enqueue(Func<BaseEvent> make)
            {
                lock (gate) { if (!closed) owner.queue.Enqueue(make); }
            }

            public void Run(string host, int port)
            {
                try
                {
                    var client = new TcpClient { NoDelay = true };
                    lock (gate)
                    {
                        if (closed) { client.Dispose(); return; }
                        tcp = client;
                    }
                    client.Connect(host, port);
                }
                catch (Exception e)
                {
                    lock (gate)
                    {
                        if (closed) return;
                        closed = true;
                        owner.queue.Enqueue(() => new SFSEvent(SFSEvent.CONNECTION, P("success", false, "errorMessage", e.Message)));
                    }
                    try { tcp?.Dispose(); } catch { }
                    return;
                }

                NetworkStream stream;
                lock (gate)
                {
                    if (closed) return; // Disconnect() while connecting: it queued CONNECTION_LOST
                    stream = tcp.GetStream();
                    connected = true;
                    owner.queue.Enqueue(() => new SFSEvent(SFSEvent.CONNECTION, P("success", true, "errorMessage", null)));
                }
                new Thread(() => WriteLoop(stream)) { IsBackground = true, Name = "Sfs2X write" }.Start();

                // The reasons "closed" and "error" exist only in this stub, whereas the
                // SmartFoxServer 2X client reports CONNECTION_LOST with reasons such as "manual",
                // "idle", "kick", "ban" or "unknown".
                string reason = "closed";
                try
                {
                    using var reader = new StreamReader(stream, Wire.Utf8, false);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0) continue;
                        SFSObject msg;
                        try { msg = Wire.Decode(line); }
                        catch (FormatException e) { Console.Error.WriteLine("Sfs2X: bad message from server (" + e.Message + "): " + line); continue; }
                        Enqueue(() => owner.FromServer(msg));
                    }
                }
                catch (Exception) { reason = "error"; }
                Close(reason);
            }

            private void WriteLoop(NetworkStream stream)
            {
                try
                {
                    foreach (var line in outgoing.GetConsumingEnumerable())
                    {
                        var bytes = Wire.Utf8.GetBytes(line + "\n");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception) { Close("error"); }
            }

            public void Write(string line)
            {
                try { outgoing.Add(line); } catch (InvalidOperationException) { } // closed meanwhile
            }

            /// <summary>Closes once; the first close queues CONNECTION_LOST with its reason.</summary>
            public void Close(string reason)
            {
                lock (gate)
                {
                    if (closed) return;
                    owner.queue.Enqueue(() => owner.Lost(reason));
                    closed = true;
                }
                try { outgoing.CompleteAdding(); } catch { }
                try { tcp?.Close(); } catch { }
            }
        }
    }
}
