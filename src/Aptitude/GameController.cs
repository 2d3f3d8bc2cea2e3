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

        /// <summary>
        /// The error callbacks of the bet requests still waiting for their reply, oldest first.
        /// </summary>
        readonly Queue<Action<Exception>> pendingBets = new Queue<Action<Exception>> ();
        readonly System.Random random = new System.Random ();

        public void OnLogout () {
            UIManager.Instance.RestLoginAndLobby (true, false);
            UIManager.Instance.EnableHeader (false);
        }

        public void AddListener () {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        public void RemoveListener () {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }

        public void SendSpawnRequest () {
            SFSConnect.Instance.SendExtensionRequest ("spawn", new SFSObject ());
        }

        public void ClearHistory () {
            gameHistoryList.Clear ();
        }

        public void Disconnect () {
            SFSConnect.Instance.Disconnect ();
        }

        public void SendBetRequest (string seat, Action<Exception> onError) {
            SendBets (new[] { seat }, curChip, onError);
        }

        /// <summary>
        /// A row or column of a section: row n holds the seats n0-n9, column n the seats 0n-9n, and
        /// the triple section adds the tab's hundreds.
        /// </summary>
        public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError) {
            List<string> seats = new List<string> ();
            for (int i = 0; i < 10; i++) {
                int seat = row ? Convert.ToInt32 (name) * 10 + i : i * 10 + Convert.ToInt32 (name);
                seats.Add (section == 3 ? (tab * 100 + seat).ToString ("D3") : seat.ToString ("D2"));
            }
            SendBets (seats, curChip, onError);
        }

        public void SendGroupBetRequest (string group, string name, Action<Exception> onError) {
        }

        public void SendClearSingleBetRequest (int chip, string seat, bool group = false) {
            ISFSArray bets = new SFSArray ();
            bets.AddSFSObject (Bet (seat, chip));
            SendUndoGroupBetRequest (bets);
        }

        public void SendUndoGroupBetRequest (ISFSArray seats) {
            ISFSObject data = new SFSObject ();
            data.PutSFSArray ("bets", seats);
            SFSConnect.Instance.SendExtensionRequest ("undo", data);
        }

        public void SendClearRequest () {
            SFSConnect.Instance.SendExtensionRequest ("clear", new SFSObject ());
        }

        public void SendRebetRequest (Action<Exception> onError) {
            SendBets (previousBet, onError);
        }

        public void SendDoubleRequest (Action<Exception> onError) {
            SendBets (new Dictionary<string, int> (seatBetDict), onError);
        }

        /// <summary>
        /// Bets the chip on randomChip seats of the section drawn at random; with too low a balance
        /// on as many as it covers (PARTIAL), or on none.
        /// </summary>
        public RandomBet GenRandomBet (int section, int randomChip, Action<Exception> onError) {
            int count = Math.Min (randomChip, curChip > 0 ? balance / curChip : 0);
            if (count <= 0) {
                return RandomBet.NONE;
            }
            // The triple section's random seats stay in the open tab.
            int size = section == 3 ? 100 : (int) Math.Pow (10, section);
            int first = section == 3 ? tripleBetTabIndex * 100 : 0;
            HashSet<string> seats = new HashSet<string> ();
            while (seats.Count < Math.Min (count, size)) {
                seats.Add ((first + random.Next (size)).ToString ("D" + section));
            }
            SendBets (seats, curChip, onError);
            return count < randomChip ? RandomBet.PARTIAL : RandomBet.FULL;
        }

        void SendBets (IEnumerable<string> seats, int chip, Action<Exception> onError) {
            Dictionary<string, int> bets = new Dictionary<string, int> ();
            foreach (string seat in seats) {
                bets[seat] = chip;
            }
            SendBets (bets, onError);
        }

        void SendBets (Dictionary<string, int> bets, Action<Exception> onError) {
            if (bets.Count == 0) {
                return;
            }
            ISFSArray items = new SFSArray ();
            foreach (KeyValuePair<string, int> bet in bets) {
                items.AddSFSObject (Bet (bet.Key, bet.Value));
            }
            ISFSObject data = new SFSObject ();
            data.PutSFSArray ("bets", items);
            pendingBets.Enqueue (onError);
            SFSConnect.Instance.SendExtensionRequest ("bet", data);
        }

        static ISFSObject Bet (string seat, int chip) {
            ISFSObject bet = new SFSObject ();
            bet.PutText ("seat", seat);
            bet.PutInt ("bet", chip);
            return bet;
        }

        void OnExtensionResponse (string cmd, ISFSObject data) {
            UIManager ui = UIManager.Instance;
            if (ui.game == null) {
                return;
            }
            switch (cmd) {
                case "spawn":
                    OnNewRound (data);
                    betPriceMap.Clear ();
                    ISFSObject prices = data.GetSFSObject ("prices");
                    foreach (string length in prices.GetKeys ()) {
                        betPriceMap[Convert.ToInt32 (length)] = prices.GetInt (length);
                    }
                    UpdateHistory (data.GetSFSArray ("history"));
                    UpdateBalance (data.GetInt ("balance"));
                    UpdateSeats (data.GetSFSArray ("bets"), false);
                    GameUI.Instance.UpdateMsg (data.GetUtfString ("state") == "bet");
                    break;
                case "new_round":
                    OnNewRound (data);
                    GameUI.Instance.UpdateMsg (true);
                    break;
                case "timer":
                    GameUI.Instance.UpdateTimer (data.GetInt ("timer"));
                    break;
                case "no_more_bets":
                    OnNoMoreBets ();
                    break;
                case "result":
                    OnResult (data);
                    break;
                case "bet":
                    pendingBets.Dequeue ();
                    UpdateSeats (data.GetSFSArray ("bets"), false);
                    UpdateBalance (data.GetInt ("balance"));
                    UpdateInPlay (data.GetInt ("inPlay"));
                    break;
                case "undo":
                    UpdateSeats (data.GetSFSArray ("bets"), true);
                    UpdateBalance (data.GetInt ("balance"));
                    UpdateInPlay (data.GetInt ("inPlay"));
                    break;
                case "clear":
                    ClearBoard ();
                    UpdateBalance (data.GetInt ("balance"));
                    UpdateInPlay (0);
                    break;
                case "bet_error":
                    OnBetError (data.GetUtfString ("reason"));
                    break;
                case "close_game":
                    CloseGame ();
                    break;
            }
        }

        void OnNewRound (ISFSObject data) {
            UIManager.Instance.UpdateHID (data.GetUtfString ("roomId"));
            GameUI.Instance.UpdateRoomID (data.GetUtfString ("roomId"));
            UIManager.Instance.UpdateDrawTime (data.GetUtfString ("drawTime"));
            GameUI.Instance.UpdateTimer (data.GetInt ("timer"));
        }

        void OnBetError (string reason) {
            Action<Exception> onError = pendingBets.Count > 0 ? pendingBets.Dequeue () : null;
            if (reason == "no_coins" && onError != null) {
                onError (new NotEnoughCoinsException ());
            } else if (reason == "max_limit" && onError != null) {
                onError (new MaxLimitReachedException ());
            } else if (reason == "closed") {
                UIManager.Instance.UpdateStatusMsg (Constants.NO_MORE_BETS);
            }
        }

        void OnNoMoreBets () {
            UIManager ui = UIManager.Instance;
            GameUI.Instance.UpdateMsg (false);
            ui.HighLightReset ();
            ui.CancelTweens ();
            ui.isWheelSpinning = true;
            AudioManager.Instance.wheelSpinSound.Play ();
            switch (ui.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:
                    ui.wheel.GetComponent<Wheel> ().StartCenterWheelRotation ("WheelSpin");
                    break;
            }
        }

        void OnResult (ISFSObject data) {
            UIManager ui = UIManager.Instance;
            string result = data.GetUtfString ("result");
            int win = data.GetInt ("win");
            powerSpinValue = data.GetInt ("bonus");
            powerSpinMode = powerSpinValue > 1;
            playerBonus = powerSpinMode;
            ui.UpdatePowerModeBeforeSpin (powerSpinMode, powerSpinValue);
            switch (ui.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:
                    ui.wheel.GetComponent<Wheel> ().StopCenterWheelRotation ("WheelSpin");
                    ui.HighlightLastWinNumber (result.Substring (0, 1), result.Substring (1, 1), result.Substring (2, 1));
                    break;
            }
            ui.GetResultTxt ().text = result;
            ui.UpdatePowerModeAfterSpin (powerSpinMode, powerSpinValue);
            ui.HighlightWonNumber (result, win, data.GetInt ("s"), data.GetInt ("d"), data.GetInt ("t"));
            ui.UpdateWonChips (win.ToString ());
            ui.EnableWinLabel (true);
            if (win > 0) {
                ShowWin (ui, win, data);
            }
            UpdateBalance (data.GetInt ("balance"));
            UpdateHistory (data.GetSFSArray ("history"));

            // The round is over: its bets become the ones Repeat places again.
            if (seatBetDict.Count > 0) {
                previousBet = new Dictionary<string, int> (seatBetDict);
            }
            ClearBoard ();
            UpdateInPlay (0);
            ui.UpdatePowerModeOnRest (powerSpinMode, powerSpinValue);
            ui.SwitchDouble (false);
            ui.EnablePlayButton (UIManager.ButtonType.REPEAT, previousBet.Count > 0);
        }

        void ShowWin (UIManager ui, int win, ISFSObject data) {
            switch (ui.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:
                    Game game = ui.game.GetComponent<Game> ();
                    ui.wheel.GetComponent<Wheel> ().ThrowCoins ();
                    if (powerSpinValue > 1) {
                        game.windialog2X.GetComponent<WindialogSTW> ().SetWinData (win.ToString (), powerSpinValue);
                        game.windialog2X.GetComponent<WindialogSTW> ().EnableDialog (true);
                    } else {
                        game.winDialog.GetComponent<WinDialog> ().SetWinData (win.ToString (), data.GetInt ("s").ToString (), data.GetInt ("d").ToString (), data.GetInt ("t").ToString ());
                        game.winDialog.GetComponent<WinDialog> ().EnableDialog (true);
                    }
                    ui.ShowWinDialog ();
                    break;
            }
        }

        void UpdateBalance (int value) {
            balance = value;
            GameUI.Instance.UpdateBalance (balance);
        }

        void UpdateInPlay (int value) {
            inPlay = value;
            GameUI.Instance.UpdateInPlayChips (inPlay);
            UIManager.Instance.UpdatePlayForChips (inPlay.ToString ());
        }

        void UpdateHistory (ISFSArray history) {
            for (int i = 0; i < history.Size (); i++) {
                ISFSObject item = history.GetSFSObject (i);
                UIManager.Instance.UpdateGamePlayHistory (i, item.GetUtfString ("result"), item.GetInt ("bonus"), item.GetUtfString ("time"));
            }
        }

        /// <summary>
        /// The seats' new totals after an accepted bet or undo, shown on each seat's button and on
        /// the section's tray.
        /// </summary>
        void UpdateSeats (ISFSArray bets, bool undo) {
            UIManager ui = UIManager.Instance;
            for (int i = 0; i < bets.Size (); i++) {
                string seat = bets.GetSFSObject (i).GetUtfString ("seat");
                int total = bets.GetSFSObject (i).GetInt ("total");
                if (total > 0) {
                    seatBetDict[seat] = total;
                }
                switch (ui.gameType) {
                    case UIManager.GameType.TRIPLE_CHANCE:
                        UISetup button = ui.GetSeatBySeatNo (seat).GetComponent<UISetup> ();
                        if (undo) {
                            button.OnUndo (total);
                        } else {
                            button.valueUpdates (total);
                        }
                        break;
                    case UIManager.GameType.DOUBLE_CHANCE:
                        ButtonDC buttonDC = ui.GetSeatBySeatNo (seat).GetComponent<ButtonDC> ();
                        if (undo) {
                            buttonDC.OnUndo (total);
                        } else {
                            buttonDC.valueUpdates (total);
                        }
                        break;
                }
            }
            for (int section = 1; section <= 3; section++) {
                int sectionTotal = 0;
                foreach (KeyValuePair<string, int> bet in seatBetDict) {
                    sectionTotal += bet.Key.Length == section ? bet.Value : 0;
                }
                ui.UpdateButtonControl (section, sectionTotal, sectionTotal > 0);
            }
        }

        /// <summary>
        /// Every bet of the board is gone: the seats, the triple tabs and the trays are reset.
        /// </summary>
        void ClearBoard () {
            UIManager ui = UIManager.Instance;
            GameManager.instatnce.clrAction ();
            seatBetDict.Clear ();
            if (ui.gameType == UIManager.GameType.TRIPLE_CHANCE) {
                ui.game.GetComponent<Game> ().rightPanel.GetComponent<tripleNumberPanelSwitch> ().Reset ();
            }
            ui.ResetInplayBets ();
            ui.CloseActiveTrays ();
        }

        /// <summary>
        /// The server took the player back to the lobby: the game goes and the lobby shows.
        /// </summary>
        void CloseGame () {
            UIManager ui = UIManager.Instance;
            RemoveListener ();
            pendingBets.Clear ();
            seatBetDict.Clear ();
            Destroy (ui.game);
            ui.game = null;
            ui.gameType = UIManager.GameType.NO_GAME;
            ui.frontPanel.SetActive (true);
            ui.SwitchTab (true, UIManager.GameType.NO_GAME);
        }
    }
}
