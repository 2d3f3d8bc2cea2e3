/*
 * Holds the single SmartFox client and is the only path the app uses to reach the server. Login
 * stores the credentials. If a client is already connected, it sends the login at once. Otherwise
 * it creates a client, registers the listeners and connects, and OnConnection sends the stored
 * login once the socket is up. Server events are queued and handled only when Update calls
 * ProcessEvents, so every handler runs on Unity's frame loop. Login results go to the
 * LoginController on the same GameObject, room joins go to the lobby or game screens, and
 * extension replies go to onExtensionResponse subscribers.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Aptitude {

    /// <summary>
    /// The one connection to the game server. Events are raised from Update, on the frame loop.
    /// </summary>
    public class SFSConnect : MonoBehaviour {

        public const string LOBBY_ROOM = "Lobby";

        public string Host = "127.0.0.1";
        public int TcpPort = 9933;
        public string Zone = "Games";

        public delegate void ExtensionResponseHandler (string cmd, ISFSObject data);

        public event ExtensionResponseHandler onExtensionResponse;

        /// <summary>
        /// Set in Awake, so other scripts can reach it only after this component has awoken.
        /// </summary>
        public static SFSConnect Instance { get; private set; }

        SmartFox sfs;
        string userName, password;
        ISFSObject loginParams;

        void Awake () {
            Instance = this;
        }

        void Update () {
            if (sfs != null) {
                sfs.ProcessEvents ();
            }
        }

        /// <summary>
        /// Connects when needed, then sends the login with the given parameters.
        /// </summary>
        public void Login (string name, string pass, ISFSObject parameters) {
            userName = name;
            password = pass;
            loginParams = parameters;
            // A live connection is reused as it stands, and its listeners are already registered.
            if (sfs != null && sfs.IsConnected) {
                sfs.Send (new LoginRequest (userName, password, Zone, loginParams));
                return;
            }
            // Any existing client that is not connected is replaced rather than reused.
            sfs = new SmartFox ();
            sfs.AddEventListener (SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener (SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener (SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener (SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener (SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener (SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener (SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtension);
            sfs.Connect (Host, TcpPort);
        }

        public void JoinRoom (string roomName) {
            // Needs a client: sfs is null before the first Login and after a failed connect or a
            // lost connection.
            sfs.Send (new JoinRoomRequest (roomName));
        }

        public void SendExtensionRequest (string cmd, ISFSObject data) {
            // The request targets the room joined last, so after a game room is joined, commands
            // go there rather than to the lobby.
            sfs.Send (new ExtensionRequest (cmd, data, sfs.LastJoinedRoom));
        }

        public void SendLogoutRequest () {
            if (sfs != null && sfs.IsConnected) {
                sfs.Send (new LogoutRequest ());
            }
        }

        public void Disconnect () {
            if (sfs != null) {
                // sfs is cleared and the listeners are removed before disconnecting, so a
                // CONNECTION_LOST raised by this disconnect cannot reach OnConnectionLost and open
                // the network error panel.
                SmartFox closing = sfs;
                sfs = null;
                closing.RemoveAllEventListeners ();
                closing.Disconnect ();
            }
        }

        public void OnApplicationQuit () {
            Disconnect ();
        }

        void OnConnection (BaseEvent evt) {
            if ((bool) evt.Params["success"]) {
                sfs.Send (new LoginRequest (userName, password, Zone, loginParams));
            } else {
                sfs = null;
                // Going through LoginController means a pending sign-up shows this message on its
                // own form.
                LoginController ().OnLoginError ("Unable to connect to server");
            }
        }

        void OnConnectionLost (BaseEvent evt) {
            sfs = null;
            UIManager.Instance.networkErrorPanel.SetActive (true);
        }

        void OnLogin (BaseEvent evt) {
            LoginController ().OnLogin ((ISFSObject) evt.Params["data"]);
            // Each successful login joins the lobby, and OnRoomJoin then opens the lobby screen.
            JoinRoom (LOBBY_ROOM);
        }

        void OnLoginError (BaseEvent evt) {
            LoginController ().OnLoginError ((string) evt.Params["errorMessage"]);
        }

        void OnLogout (BaseEvent evt) {
            GameController.Instance.OnLogout ();
        }

        void OnRoomJoin (BaseEvent evt) {
            Room room = (Room) evt.Params["room"];
            // Any room other than the lobby is treated as a game room whose name maps to a game
            // type.
            if (room.Name == LOBBY_ROOM) {
                UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
            } else {
                UIManager.Instance.SwitchGame (GameController.GetGameType (room.Name));
            }
        }

        void OnRoomJoinError (BaseEvent evt) {
            UIManager.Instance.ShowAlertDialog ((string) evt.Params["errorMessage"]);
        }

        void OnExtension (BaseEvent evt) {
            if (onExtensionResponse != null) {
                onExtensionResponse ((string) evt.Params["cmd"], (ISFSObject) evt.Params["params"]);
            }
        }

        LoginController LoginController () {
            return GetComponent<LoginController> ();
        }
    }
}
