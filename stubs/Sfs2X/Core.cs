// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// the events SmartFox raises from ProcessEvents().
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; }
        public IDictionary<string, object> Params { get; }

        public BaseEvent(string type, IDictionary<string, object> parameters = null)
        {
            Type = type;
            Params = parameters ?? new Dictionary<string, object>();
        }

        public override string ToString() => Type;
    }

    /// <summary>
    /// Event types and their Params:
    /// CONNECTION: success (bool), errorMessage (string, null on success).
    /// CONNECTION_LOST: reason (string: "manual" after Disconnect(), "closed" when the server closed
    /// the connection, "error" when it broke).
    /// LOGIN: user (User), data (ISFSObject, what the server sent back). LOGIN_ERROR: errorMessage (string).
    /// LOGOUT: none. ROOM_JOIN: room (Room). ROOM_JOIN_ERROR: errorMessage (string).
    /// EXTENSION_RESPONSE: cmd (string), params (ISFSObject), room (Room, or null for a zone-level reply).
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary<string, object> parameters = null) : base(type, parameters) { }
    }
}
