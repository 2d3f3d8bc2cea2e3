// Stand-in of the game server for this project: one client connection (and, once logged in, its user).
// Reads on its own thread; writes go through a queue to a writer thread so a slow client never holds
// Server.Sync.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;

namespace GameServer
{
    public class Session
    {
        private readonly TcpClient tcp;
        private readonly BlockingCollection<string> outgoing = new BlockingCollection<string>();
        private int closed;

        internal Session(int connectionId, TcpClient tcp)
        {
            ConnectionId = connectionId;
            this.tcp = tcp;
        }

        public int ConnectionId { get; }
        /// <summary>The logged-in account; null before login and after logout.</summary>
        public Account Account { get; internal set; }
        /// <summary>The user id given at login (the client's MySelf.Id).</summary>
        public int UserId { get; internal set; }
        public string UserName => Account?.Name;
        public Room Room { get; internal set; }
        public bool IsClosed => closed != 0;

        public override string ToString() => Account != null ? Account.Name + "#" + UserId : "connection " + ConnectionId;

        /// <summary>Runs the reader on this thread and the writer on a new one; returns when the connection ends.</summary>
        internal void Run(Action<Session, SFSObject> handle, Action<string> log)
        {
            var stream = tcp.GetStream();
            new Thread(() => WriteLoop(stream)) { IsBackground = true, Name = "GameServer write " + ConnectionId }.Start();
            try
            {
                using var reader = new StreamReader(stream, Wire.Utf8, false);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    SFSObject msg;
                    try { msg = Wire.Decode(line); }
                    catch (FormatException e) { log("bad message from " + this + " (" + e.Message + "): " + line); continue; }
                    handle(this, msg);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            Close();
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
            catch (Exception) { Close(); }
        }

        public void Send(ISFSObject msg)
        {
            if (IsClosed) return;
            try { outgoing.Add(Wire.Encode(msg)); } catch (InvalidOperationException) { }
        }

        /// <summary>An EXTENSION_RESPONSE; room null = zone level.</summary>
        public void SendExtension(string cmd, ISFSObject parameters, Room room = null)
        {
            var m = new SFSObject();
            m.PutUtfString(Msg.Kind, Msg.Ext);
            m.PutUtfString("cmd", cmd);
            m.PutSFSObject("params", parameters ?? new SFSObject());
            if (room != null) m.PutSFSObject("room", room.ToEntity());
            Send(m);
        }

        /// <summary>Closes the socket; the client sees CONNECTION_LOST. Lines already queued are written first when possible.</summary>
        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) != 0) return;
            outgoing.CompleteAdding();
            // Give the writer a moment to flush what was queued before the socket goes.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                for (int i = 0; i < 50 && outgoing.Count > 0; i++) Thread.Sleep(10);
                try { tcp.Client.Shutdown(SocketShutdown.Both); } catch { }
                try { tcp.Close(); } catch { }
            });
        }
    }
}
