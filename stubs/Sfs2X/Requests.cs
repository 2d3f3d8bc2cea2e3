// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// the requests SmartFox.Send takes.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        public string UserName { get; }
        public string Password { get; }
        public string ZoneName { get; }
        public ISFSObject Parameters { get; }

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Parameters = parameters;
        }
    }

    public class LogoutRequest : IRequest { }

    public class JoinRoomRequest : IRequest
    {
        public string RoomName { get; }
        /// <summary>
        /// Takes only a room name, unlike the SmartFoxServer 2X client, which also accepts a room
        /// id or Room and a password.
        /// </summary>
        public JoinRoomRequest(string roomName) { RoomName = roomName; }
    }

    public class ExtensionRequest : IRequest
    {
        public string Command { get; }
        public ISFSObject Parameters { get; }
        /// <summary>null: a zone-level request.</summary>
        public Room Room { get; }

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            Command = extCmd;
            Parameters = parameters;
            Room = room;
        }
    }
}
