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
            UIManager.Instance.ResetLoginAndLobby (true, false);
            UIManager.Instance.EnableHeader (false);
            // Header.SwitchToLobby shows the bulletin with the lobby.
            UIManager.Instance.bulletinMessage.SetActive (false);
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
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.GameS2W:
                    // Odds ("O") and Evens ("E"): the spots 1, 3, 5, 7, 9 or 0, 2, 4, 6, 8.
                    for (int i = name == "O" ? 1 : 0; i < 10; i += 2) {
                        seats.Add (i.ToString ());
                    }
                    SendBets (seats, curChip, onError);
                    return;
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    SendGroupBetJJ (name, curChip, onError);
                    return;
            }
            for (int i = 0; i < 10; i++) {
                int seat = row ? Convert.ToInt32 (name) * 10 + i : i * 10 + Convert.ToInt32 (name);
                seats.Add (section == 3 ? (tab * 100 + seat).ToString ("D3") : seat.ToString ("D2"));
            }
            SendBets (seats, curChip, onError);
        }

        /// <summary>
        /// Roulette: the chip on a group spot; its bet names the spot's numbers (see Bet).
        /// </summary>
        public void SendGroupBetRequest (string group, string name, Action<Exception> onError) {
            SendBets (new[] { group }, curChip, onError);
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
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    SendBetsJJ (previousBet, previousGroupBet, onError);
                    return;
            }
            SendBets (WithGroups (previousBet, previousGroupBet), onError);
        }

        public void SendDoubleRequest (Action<Exception> onError) {
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    SendBetsJJ (seatBetDict, groupBetDict, onError);
                    return;
            }
            SendBets (WithGroups (seatBetDict, groupBetDict), onError);
        }

        /// <summary>
        /// Joker and 16 Cards: what the seats hold beyond their groups' bets as single bets, then each
        /// group's bet as a group bet, so that the groups count them again and the undo code takes
        /// the newest step back first.
        /// </summary>
        void SendBetsJJ (Dictionary<string, int> seats, Dictionary<string, int> groups, Action<Exception> onError) {
            Dictionary<string, int> singles = new Dictionary<string, int> ();
            foreach (KeyValuePair<string, int> seat in seats) {
                int single = seat.Value;
                foreach (KeyValuePair<string, int> group in groups) {
                    single -= Array.IndexOf (GroupJJ (group.Key).ConnectButtons, seat.Key) >= 0 ? group.Value : 0;
                }
                if (single > 0) {
                    singles[seat.Key] = single;
                }
            }
            SendBets (singles, onError);
            foreach (KeyValuePair<string, int> group in groups) {
                SendGroupBetJJ (group.Key, group.Value, onError);
            }
        }

        /// <summary>
        /// A Joker or 16 Cards group bet: the chip on each of the group's cards, the reply naming the group.
        /// </summary>
        void SendGroupBetJJ (string group, int chip, Action<Exception> onError) {
            Dictionary<string, int> bets = new Dictionary<string, int> ();
            foreach (string seat in GroupJJ (group).ConnectButtons) {
                bets[seat] = chip;
            }
            SendBets (bets, onError, group);
        }

        static GroupButtonJJ GroupJJ (string name) {
            return GameObject.Find (name).GetComponent<GroupButtonJJ> ();
        }

        /// <summary>
        /// The seats' bets and Roulette's group spots' bets, in one request.
        /// </summary>
        static Dictionary<string, int> WithGroups (Dictionary<string, int> seats, Dictionary<string, int> groups) {
            Dictionary<string, int> bets = new Dictionary<string, int> (seats);
            foreach (KeyValuePair<string, int> group in groups) {
                bets[group.Key] = group.Value;
            }
            return bets;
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
            // The card games draw their cards here, so the loop below adds no seat to them.
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.GameJJ52C:
                    AddRandomCards (seats, count, 52, 13);
                    break;
                case UIManager.GameType.GameJJ:
                    AddRandomCards (seats, count, 12, 4);
                    break;
                case UIManager.GameType.GameJJ16C:
                    AddRandomCards (seats, count, 16, 4);
                    break;
            }
            while (seats.Count < Math.Min (count, size)) {
                seats.Add ((first + random.Next (size)).ToString ("D" + section));
            }
            SendBets (seats, curChip, onError);
            return count < randomChip ? RandomBet.PARTIAL : RandomBet.FULL;
        }

        /// <summary>
        /// count different cards of a card game at random: the first digit, then the second as a number
        /// (card / perFirst, card % perFirst).
        /// </summary>
        void AddRandomCards (HashSet<string> seats, int count, int cards, int perFirst) {
            while (seats.Count < Math.Min (count, cards)) {
                int card = random.Next (cards);
                seats.Add (card / perFirst + "" + card % perFirst);
            }
        }

        void SendBets (IEnumerable<string> seats, int chip, Action<Exception> onError) {
            Dictionary<string, int> bets = new Dictionary<string, int> ();
            foreach (string seat in seats) {
                bets[seat] = chip;
            }
            SendBets (bets, onError);
        }

        void SendBets (Dictionary<string, int> bets, Action<Exception> onError, string group = null) {
            if (bets.Count == 0) {
                return;
            }
            ISFSArray items = new SFSArray ();
            foreach (KeyValuePair<string, int> bet in bets) {
                items.AddSFSObject (Bet (bet.Key, bet.Value));
            }
            ISFSObject data = new SFSObject ();
            data.PutSFSArray ("bets", items);
            if (group != null) {
                data.PutUtfString ("group", group);
            }
            pendingBets.Enqueue (onError);
            SFSConnect.Instance.SendExtensionRequest ("bet", data);
        }

        static ISFSObject Bet (string seat, int chip) {
            ISFSObject bet = new SFSObject ();
            bet.PutText ("seat", seat);
            bet.PutInt ("bet", chip);
            PutGroupNumbers (bet, seat);
            return bet;
        }

        /// <summary>
        /// Roulette: a group spot's bet carries the numbers it covers ("1,2,4,5"); the server pays
        /// it by their count.
        /// </summary>
        static void PutGroupNumbers (ISFSObject bet, string seat) {
            ButtonConnecter group = GameManager.groupButtonsR.Find (spot => spot.seat == seat);
            if (group != null) {
                bet.PutUtfString ("numbers", string.Join (",", group.ConnectButtons));
            }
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
                    UpdateInPlay (data.GetInt ("inPlay"));
                    GameUI.Instance.UpdateMsg (data.GetUtfString ("state") == "bet");
                    // Joined while the wheel spins: the same state as a player who saw "No More Bets."
                    if (data.GetUtfString ("state") == "spin") {
                        OnNoMoreBets ();
                    }
                    break;
                case "new_round":
                    OnNewRound (data);
                    ui.UpdatePowerModeOnReset (powerSpinMode, powerSpinValue);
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
                    if (data.ContainsKey ("group")) {
                        UpdateGroupBetJJ (data.GetUtfString ("group"));
                    }
                    UpdateBalance (data.GetInt ("balance"));
                    UpdateInPlay (data.GetInt ("inPlay"));
                    break;
                case "undo":
                    // In play first: a Roulette spot whose last chip goes resets the table buttons
                    // only when nothing is in play.
                    UpdateInPlay (data.GetInt ("inPlay"));
                    UpdateSeats (data.GetSFSArray ("bets"), true);
                    UndoGroupBetsJJ ();
                    UpdateBalance (data.GetInt ("balance"));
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
            // Roulette keeps its own GameR.wheelSpinning; only the other games set this one back.
            if (ui.gameType != UIManager.GameType.RT1) {
                ui.isWheelSpinning = true;
            }
            AudioManager.Instance.wheelSpinSound.Play ();
            switch (ui.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:
                    ui.wheel.GetComponent<Wheel> ().StartCenterWheelRotation ("WheelSpin");
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    ui.wheel.GetComponent<WheelDC> ().StartCenterWheelRotation ("WheelSpin");
                    break;
                case UIManager.GameType.GameS2W:
                    // The frame shows still while the wheel spins; the result plays its highlight.
                    ui.highlight.SetActive (true);
                    ui.highlight.GetComponent<HighlightSTW> ().StopHighlightAnim ();
                    ui.wheel.GetComponent<WheelSTW> ().StartCenterWheelRotation ("WheelSpin");
                    ui.EnablePlayButton (UIManager.ButtonType.ODDS, false);
                    ui.EnablePlayButton (UIManager.ButtonType.EVENS, false);
                    break;
                case UIManager.GameType.GameJJ52C:
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    // The highlight is on (and blank) while the wheel spins, so it has started by
                    // the result; the last win's colours go and the "Play" captions blank.
                    ui.highlight.SetActive (true);
                    ui.UpdateJokerResult ("");
                    ui.OpenPanel (true);
                    ui.SwitchSpritePlayWinJJ (false);
                    GameManager.Instance.DisablePlay (true);
                    ui.wheel.GetComponent<WheelJJ> ().StartCenterWheelRotation ("WheelSpin");
                    break;
                case UIManager.GameType.RT1:
                    // The last spin's ball goes; the wheel panel slides in for the spin.
                    ui.wheel.GetComponent<WheelR1> ().StopWheelSpin ();
                    ui.OpenPanel (true);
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
                case UIManager.GameType.DOUBLE_CHANCE:
                    ui.wheel.GetComponent<WheelDC> ().StopCenterWheelRotation ("WheelIdle");
                    HighlightLastWinNumberDC (ui, result);
                    break;
                case UIManager.GameType.GameS2W:
                    ui.wheel.GetComponent<WheelSTW> ().StopCenterWheelRotation ("WheelSpin");
                    ui.highlight.GetComponent<HighlightSTW> ().HighLightBG.SetActive (true);
                    ui.highlight.GetComponent<HighlightSTW> ().PlayHighlightAnim ();
                    ui.EnablePlayButton (UIManager.ButtonType.ODDS, true);
                    ui.EnablePlayButton (UIManager.ButtonType.EVENS, true);
                    break;
                case UIManager.GameType.GameJJ52C:
                    ui.wheel.GetComponent<WheelJJ> ().StopCenterWheelRotation ("idle");
                    ShowCardResult (ui, result);
                    break;
                case UIManager.GameType.GameJJ:
                    ui.wheel.GetComponent<WheelJJ> ().StopCenterWheelRotation ("idle");
                    ShowCardResult (ui, result);
                    KeepGroupBetsJJ ();
                    break;
                case UIManager.GameType.GameJJ16C:
                    ui.wheel.GetComponent<WheelJJ> ().StopCenterWheelRotation ("idle");
                    ShowCardResult (ui, result);
                    ui.game.GetComponent<Game16C> ().EnableScoreAnim ();
                    KeepGroupBetsJJ ();
                    break;
                case UIManager.GameType.RT1:
                    // The wheel shows the number, the win and "Place your bets." itself once the
                    // ball lands. The round's number and group bets are the ones Repeat places again.
                    ui.wheel.GetComponent<WheelR1> ().SpinWheelSeq1 (result, win, powerSpinValue);
                    if (seatBetDict.Count > 0 || groupBetDict.Count > 0) {
                        previousBet = new Dictionary<string, int> (seatBetDict);
                        previousGroupBet = new Dictionary<string, int> (groupBetDict);
                    }
                    break;
            }
            // The card games have no result text: ShowCardResult shows their card.
            if (ui.GetResultTxt () != null) {
                ui.GetResultTxt ().text = result;
            }
            ui.UpdatePowerModeAfterSpin (powerSpinMode, powerSpinValue);
            // Roulette's wheel highlights the number itself once the ball lands.
            if (ui.gameType != UIManager.GameType.RT1) {
                ui.HighlightWonNumber (result, win, data.GetInt ("s"), data.GetInt ("d"), data.GetInt ("t"));
            }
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
            ui.SwitchDouble (false);
            ui.EnablePlayButton (UIManager.ButtonType.REPEAT, previousBet.Count > 0 || previousGroupBet.Count > 0);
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
                    // CloseWinDialog shrinks the dialog to 0.1 as it hides it: the next one opens at full size.
                    (powerSpinValue > 1 ? game.windialog2X : game.winDialog).transform.localScale = Vector3.one;
                    ui.ShowWinDialog ();
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    GameDCPrint gameDC = ui.game.GetComponent<GameDCPrint> ();
                    ui.wheel.GetComponent<WheelDC> ().ThrowCoins ();
                    if (powerSpinValue > 1) {
                        gameDC.windialog2X.GetComponent<WindialogSTW> ().SetWinData (win.ToString (), powerSpinValue);
                        gameDC.windialog2X.GetComponent<WindialogSTW> ().EnableDialog (true);
                    } else {
                        gameDC.winDialog.GetComponent<WinDialog> ().SetWinData (win.ToString (), data.GetInt ("s").ToString (), data.GetInt ("d").ToString (), "");
                        gameDC.winDialog.GetComponent<WinDialog> ().EnableDialog (true);
                    }
                    // CloseWinDialog shrinks the dialog to 0.1 as it hides it: the next one opens at full size.
                    (powerSpinValue > 1 ? gameDC.windialog2X : gameDC.winDialog).transform.localScale = Vector3.one;
                    break;
                case UIManager.GameType.GameS2W:
                    // GameSpin.ShowWinDialog is empty and UIManager.ShowWinDialog knows only Game:
                    // the popup (base and total above a multiplier of 1) is shown here.
                    WindialogSTW dialogSTW = ui.game.GetComponent<GameSpin> ().winDialogPrefab.GetComponent<WindialogSTW> ();
                    ui.wheel.GetComponent<WheelSTW> ().ThrowCoins ();
                    dialogSTW.SetWinData (win.ToString (), powerSpinValue);
                    dialogSTW.EnableDialog (true);
                    break;
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    // 16 Cards' win dialog opens from its HighlightWonNumber; Joker has none.
                    ui.wheel.GetComponent<WheelJJ> ().ThrowCoins ();
                    break;
            }
        }

        /// <summary>
        /// The drawn card of a card game: the result card, and its value and suit on the wheel's highlights.
        /// </summary>
        void ShowCardResult (UIManager ui, string result) {
            ui.UpdatePowerModeOnSpin (powerSpinValue, powerSpinMode);
            ui.ResultJJ.gameObject.SetActive (true);
            ui.UpdateJokerResult (result);
            HighLightJJ highlight = ui.highlight.GetComponent<HighLightJJ> ();
            highlight.ShowHighlight (1, result);
            highlight.ShowHighlight (0, result);
            highlight.PlayHighlightAnim ();
        }

        /// <summary>
        /// The Double Chance result's digits on the wheel's mid and inner highlights.
        /// </summary>
        void HighlightLastWinNumberDC (UIManager ui, string result) {
            Highlight highlight = ui.highlight.GetComponent<Highlight> ();
            ui.highlight.SetActive (true);
            highlight.midHighlight.SetActive (true);
            highlight.midHighlight.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = result.Substring (0, 1);
            highlight.innerHighlight.SetActive (true);
            highlight.innerHighlight.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = result.Substring (1, 1);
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
                    case UIManager.GameType.GameS2W:
                        Button_STW spot = ui.game.GetComponent<GameSpin> ().GetSeatBySeatNo (seat).GetComponent<Button_STW> ();
                        if (undo) {
                            spot.OnUndo (total);
                        } else {
                            spot.valueUpdates (total);
                        }
                        break;
                    case UIManager.GameType.GameJJ52C:
                        Button52C card52 = ui.game.GetComponent<Game52C> ().GetSeatBySeatNo (seat).GetComponent<Button52C> ();
                        if (undo) {
                            card52.OnUndo (total);
                        } else {
                            card52.valueUpdates (total);
                        }
                        break;
                    case UIManager.GameType.GameJJ:
                    case UIManager.GameType.GameJJ16C:
                        ButtonJJ card = GameObject.Find (seat).GetComponent<ButtonJJ> ();
                        if (undo) {
                            card.OnUndo (total);
                        } else {
                            card.valueUpdates (total);
                        }
                        break;
                    case UIManager.GameType.RT1:
                        UpdateRouletteSpot (seat, total, undo);
                        break;
                }
            }
            // Double Chance's tray has no triple section.
            for (int section = 1; section <= (ui.gameType == UIManager.GameType.DOUBLE_CHANCE ? 2 : 3); section++) {
                int sectionTotal = 0;
                foreach (KeyValuePair<string, int> bet in seatBetDict) {
                    sectionTotal += bet.Key.Length == section ? bet.Value : 0;
                }
                ui.UpdateButtonControl (section, sectionTotal, sectionTotal > 0);
            }
        }

        /// <summary>
        /// Joker and 16 Cards: an accepted group bet counts on the group and on each of its cards as
        /// the undo code (ButtonJJ.UndoBet, GroupButtonJJ.Undo) reads it back; groupBetDict holds the
        /// group's total on each card.
        /// </summary>
        void UpdateGroupBetJJ (string name) {
            GroupButtonJJ group = GroupJJ (name);
            int chip = 0;
            for (int i = 0; i < group.ConnectButtons.Length; i++) {
                ButtonJJ card = GameObject.Find (group.ConnectButtons[i]).GetComponent<ButtonJJ> ();
                card.groupBetCount++;
                card.parentName.Add (name);
                group.childBetValue[i]++;
                chip = card.betHistory.Last.Value;
            }
            group.GroupbetCount++;
            group.chipValueHistory.Add (chip);
            groupBetDict[name] = group.GetTotalWinAmt ();
            group.valueUpdates (groupBetDict[name]);
            UIManager.Instance.UpdateTotalBalanceGroupJJ ();
        }

        /// <summary>
        /// Joker and 16 Cards: after an accepted undo, each group whose chip it took back (by
        /// GroupButtonJJ.Undo, or ButtonJJ.UndoBet of a card's group step) shows its new total.
        /// </summary>
        void UndoGroupBetsJJ () {
            foreach (GroupButtonJJ group in GameManager.groupButtonsJJ) {
                if (group.betHistory.Count > group.chipValueHistory.Count) {
                    int total = group.GetTotalWinAmt ();
                    group.OnUndo (total);
                    if (total > 0) {
                        groupBetDict[group.name] = total;
                    }
                }
            }
        }

        /// <summary>
        /// The round's group bets become the ones Repeat places again, with what previousBet holds
        /// beyond them.
        /// </summary>
        void KeepGroupBetsJJ () {
            if (seatBetDict.Count > 0) {
                previousGroupBet = new Dictionary<string, int> (groupBetDict);
            }
        }

        /// <summary>
        /// Roulette: the seat is a number spot or a group spot; a group's total is kept in
        /// groupBetDict, not seatBetDict.
        /// </summary>
        void UpdateRouletteSpot (string seat, int total, bool undo) {
            ButtonConnecter group = GameManager.groupButtonsR.Find (spot => spot.seat == seat);
            if (group == null) {
                BetButton number = GameManager.betButtonsR.Find (spot => spot.seat == seat);
                if (undo) {
                    number.OnUndo (total);
                } else {
                    number.valueUpdates (total);
                }
                return;
            }
            seatBetDict.Remove (seat);
            if (total > 0) {
                groupBetDict[seat] = total;
            }
            if (undo) {
                group.OnUndo (total);
            } else {
                group.valueUpdates (total);
            }
        }

        /// <summary>
        /// Every bet of the board is gone: the seats, the triple tabs and the trays are reset.
        /// </summary>
        void ClearBoard () {
            UIManager ui = UIManager.Instance;
            // Emptied first: the card games' spots reset the play buttons only on an empty table.
            seatBetDict.Clear ();
            GameManager.Instance.clrAction ();
            if (ui.gameType == UIManager.GameType.TRIPLE_CHANCE) {
                ui.game.GetComponent<Game> ().rightPanel.GetComponent<tripleNumberPanelSwitch> ().Reset ();
            }
            switch (ui.gameType) {
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.GameJJ16C:
                    // The groups' counts of their cards' bets go too (GroupButtonJJ.clear leaves them).
                    ui.ClearGroupButtonValueJJ ();
                    break;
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
            groupBetDict.Clear ();
            Destroy (ui.game);
            ui.game = null;
            ui.gameType = UIManager.GameType.NO_GAME;
            ui.frontPanel.SetActive (true);
            ui.SwitchTab (true, UIManager.GameType.NO_GAME);
        }
    }
}
