using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Aptitude {

    /// <summary>
    /// The player's and the open game's state, and the requests and replies of the game server.
    /// </summary>
    public class GameController : MonoBehaviour {

        public enum RandomBet {
            FULL,
            PARTIAL,
            NONE
        }

        /// <summary>
        /// Game rooms by name: the names of the lobby's game tiles.
        /// </summary>
        static readonly Dictionary<string, UIManager.GameType> roomGameTypes = new Dictionary<string, UIManager.GameType> {
            { "TripleChance", UIManager.GameType.TRIPLE_CHANCE },
            { "DoubleChance", UIManager.GameType.DOUBLE_CHANCE },
            { "SpinToWin", UIManager.GameType.GameS2W },
            { "Joker", UIManager.GameType.GameJJ },
            { "Cards16", UIManager.GameType.GameJJ16C },
            { "Cards52", UIManager.GameType.GameJJ52C },
            { "Roulette", UIManager.GameType.RT1 }
        };

        public static GameController Instance { get; private set; }

        public string userName;
        public int balance;
        public List<string> assginedGames = new List<string> ();
        public List<History> gameHistoryList = new List<History> ();

        public int curChip;
        public int inPlay;
        public int tripleBetTabIndex;
        public int powerSpinValue;
        public bool powerSpinMode;
        public bool playerBonus;

        public Dictionary<string, int> seatBetDict = new Dictionary<string, int> ();
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int> ();
        public Dictionary<string, int> previousBet = new Dictionary<string, int> ();
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int> ();
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int> ();

        void Awake () {
            Instance = this;
        }

        public static UIManager.GameType GetGameType (string roomName) {
            return roomGameTypes[roomName];
        }

        public void OnLogout () {
            UIManager.Instance.RestLoginAndLobby (true, false);
            UIManager.Instance.EnableHeader (false);
        }

        public void AddListener () {
        }

        public void RemoveListener () {
        }

        public void SendSpawnRequest () {
        }

        public void ClearHistory () {
            gameHistoryList.Clear ();
        }

        public void Disconnect () {
            SFSConnect.Instance.Disconnect ();
        }

        public void SendBetRequest (string seat, Action<Exception> onError) {
        }

        public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError) {
        }

        public void SendGroupBetRequest (string group, string name, Action<Exception> onError) {
        }

        public void SendClearSingleBetRequest (int chip, string seat, bool group = false) {
        }

        public void SendUndoGroupBetRequest (ISFSArray seats) {
        }

        public void SendClearRequest () {
        }

        public void SendRebetRequest (Action<Exception> onError) {
        }

        public void SendDoubleRequest (Action<Exception> onError) {
        }

        public RandomBet GenRandomBet (int section, int randomChip, Action<Exception> onError) {
            return RandomBet.NONE;
        }
    }
}
