/*
 * Pushes game state onto the screen for whichever game is active: user name, balance, room ID,
 * countdown, in-play amount, and whether betting controls are blocked. Start finds GameController
 * once, and the two button handlers send disconnect and clear requests to it. Every other method
 * is called from outside to push values in. Most of them switch on UIManager.Instance.gameType,
 * take the component that matches that game from UIManager.Instance.game, and write to its labels
 * or blocker images, usually only when that object exists and is active. The static Instance stays
 * null until this component's Start has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude {

    public class GameUI : MonoBehaviour {

        /// <summary>
        /// Public fields are serialized by Unity, so these labels are assigned on the object in the
        /// scene; nothing in this class sets them. UpdateUserName and UpdateBalance write to them.
        /// </summary>
        public Text txtUserName, txtBalance;

        /// <summary>
        /// Filled only in Start. Both button handlers call through it, so they depend on Start
        /// having run first.
        /// </summary>
        GameController gameController;

        /// <summary>
        /// Assigned in Start rather than at construction, so Instance reads null before then, and
        /// each GameUI that starts overwrites it with itself.
        /// </summary>
        private static GameUI instance;

        public static GameUI Instance { get { return instance; } }


        // Use this for initialization
        void Start () {
            instance = this;
            // GameObject.Find matches the exact object name and only returns active objects. The
            // camera must carry this name, be active when Start runs, and hold a GameController
            // component.
            gameController = GameObject.Find ("Main Camera").GetComponent<GameController> ();
        }

        public void OnDisconnectButtonClick () {
            // Only forwards the request; no label or blocker here is changed by the click.
            gameController.Disconnect ();
        }

        public void OnClearButtonClick () {
            // Forwards the clear request and leaves every label here untouched.
            gameController.SendClearRequest ();
        }

        public void UpdateUserName (string name) {
            txtUserName.text = name;
        }

        public void UpdateBalance (int bal) {
            // The balance goes to two places, this object's label and UIManager's game balance, as
            // the same decimal string; 1500 becomes "1500" in both.
            txtBalance.text = Convert.ToString (bal);
            UIManager.Instance.UpdateGameBalance (Convert.ToString (bal));
        }


        /// <summary>
        /// Builds the displayed room ID in two passes. The first inserts the game's two-letter code
        /// into the middle of the raw ID. The second writes the result to that game's label, and
        /// the header always gets it at the end. A game type with no case leaves the ID as
        /// received.
        /// </summary>
        public void UpdateRoomID (string roomid) {

            int len;
            string second;


            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    if (roomid.Length >= 2) {
                        // Integer halving puts the extra character of an odd-length ID into the
                        // second half. For example, "12345" gives len 2, so "12" + "TC" + "345" =
                        // "12TC345", while "1234" gives "12TC34".
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "TC" + second;
                    } else {
                        // IDs shorter than two characters get the code appended instead: "7"
                        // becomes "7TC" and "" becomes "TC".
                        roomid = roomid + "TC";
                    }
                    break;

                case UIManager.GameType.GameS2W:

                    if (roomid.Length >= 2) {
                        // Same midpoint split as triple chance, with SW inserted: "1234" becomes
                        // "12SW34".
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "SW" + second;
                    } else {
                        roomid = roomid + "SW";
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    if (roomid.Length >= 2) {
                        // Same split with DC: "abc" gives len 1, so "a" + "DC" + "bc" = "aDCbc".
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "DC" + second;
                    } else {
                        roomid = roomid + "DC";
                    }
                    break;

                case UIManager.GameType.GameJJ:
                    if (roomid.Length >= 2) {
                        // The joker game inserts JJ at the midpoint, the same way as the cases
                        // above.
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "JJ" + second;
                    } else {
                        roomid = roomid + "JJ";
                    }
                    break;

                case UIManager.GameType.GameJJ16C:
                    if (roomid.Length >= 2) {
                        // The code for this type is SC, and GameJJ52C below uses FC, so the
                        // inserted letters do not follow the enum names.
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "SC" + second;
                    } else {
                        roomid = roomid + "SC";
                    }
                    break;

                case UIManager.GameType.GameJJ52C:
                    if (roomid.Length >= 2) {
                        len = roomid.Length / 2;
                        string first = roomid.Substring (0, len);
                        second = roomid.Substring (len, roomid.Length - len);
                        roomid = first + "FC" + second;
                    } else {
                        roomid = roomid + "FC";
                    }
                    break;

                case UIManager.GameType.RT1:
                    if (roomid.Length >= 2) {
                        // RT1 joins the two halves with nothing between them, so its ID is shown
                        // as received.
                        len = roomid.Length / 2;
                        string first = roomid.Substring(0, len);
                        second = roomid.Substring(len, roomid.Length - len);
                        roomid = first + second;
                    }
                    else {
                        roomid = (roomid != null) ? roomid : "";
                    }
                    break;
            }

            // The second pass picks which label shows the ID. Game types without a case here skip
            // straight to the header update below.
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    // The lookup yields null when the game object is missing or inactive; the text is
                    // then skipped and the header below still gets the ID.
                    Text txttitle = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game> ().txtRoomID : null;
                    // The Unity object test is false for both a null reference and a destroyed
                    // Text, so either case is skipped without an exception.
                    if (txttitle) {
                        txttitle.text = roomid;
                    }
                    break;

                case UIManager.GameType.GameS2W:

                    // The spin game receives the ID through its own UpdateGameID method instead of
                    // having a Text field set here.
                    UIManager.Instance.game.GetComponent<GameSpin> ().UpdateGameID (roomid);
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    // Same guarded lookup as the triple-chance case, made against GameDCPrint.
                    Text txttitleDC = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint> ().txtRoomID : null;
                    if (txttitleDC) {
                        txttitleDC.text = roomid;
                    }
                    break;

                case UIManager.GameType.GameJJ:

                    Text txttitleJJ = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().txtRoomID : null;
                    if (txttitleJJ) {
                        txttitleJJ.text = roomid;
                    }
                    break;

                case UIManager.GameType.GameJJ16C:

                    // Game16C and Game52C expose a txtRoomID field of the same name as the other
                    // game components, so each case differs only in the component type requested.
                    Text txttitle16C = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().txtRoomID : null;
                    if (txttitle16C) {
                        txttitle16C.text = roomid;
                    }
                    break;

                case UIManager.GameType.GameJJ52C:

                    Text txttitle52C = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().txtRoomID : null;
                    if (txttitle52C) {
                        txttitle52C.text = roomid;
                    }
                    break;

                case UIManager.GameType.RT1:

                    // RT1's room label is on GameR and follows the same guarded pattern.
                    Text txttitleRT1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().txtRoomID : null;
                    if (txttitleRT1) { 
                        txttitleRT1.text = roomid;
                    }
                    break;
            }
            // Runs for every game type after both switches, so the header shows the tagged ID even
            // when no game label was found or written.
            UIManager.Instance.header.GetComponent<Header>().UpdateGameID(roomid);
        
        }


        /// <summary>
        /// Shows the remaining seconds in each game's own format and colour scheme. Every case
        /// returns, so a game type not listed here changes nothing on screen.
        /// </summary>
        public void UpdateTimer (int sec) {

            Text txttimer;
            string minutes, seconds;

            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game> ().txtTimer : null;
                    if (txttimer != null) {
                        // D2 pads to at least two digits, so 7 shows as "07"; 120 shows as "120".
                        txttimer.text = sec.ToString ("D2");

                        // Three colour bands: above 15 uses RGB 232,232,64; 6 to 15 uses
                        // 255,157,6; 5 and below is pure red.
                        if ((sec <= 15) && (sec > 5)) {
                            txttimer.color = new Color32 (255, 157, 6, 255);
                        } else if (sec <= 5) {
                            txttimer.color = new Color32 (255, 0, 0, 255);
                        } else {
                            txttimer.color = new Color32 (232, 232, 64, 255);
                        }
                    }


                    return;

                case UIManager.GameType.GameS2W:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin> ().txtTimer : null;

                    if (txttimer != null) {
                        // sec / 60 is integer division before Mathf.Floor sees it. For 75 seconds
                        // that gives minutes "01", and 75 % 60 gives seconds "15", shown as
                        // "01:15".
                        minutes = Mathf.Floor (sec / 60).ToString ("00");
                        seconds = Mathf.Floor (sec % 60).ToString ("00");
                        txttimer.text = minutes + ":" + seconds;
                        // Only two colours here: red at 5 seconds or fewer, and the pale RGB
                        // 255,250,149 otherwise.
                        if (sec <= 5) {
                            txttimer.color = Color.red;
                        } else {
                            txttimer.color = new Color32 (255, 250, 149, 255);
                        }
                        // GameSpin also receives the raw seconds, so its loading background
                        // follows the same count.
                        UIManager.Instance.game.GetComponent<GameSpin> ().UpdateLoadingBG (sec);
                    }
                    return;

                case UIManager.GameType.DOUBLE_CHANCE:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint> ().txtTimer : null;
                    if (txttimer != null) {
                        // The plain ToString has no padding, so 7 shows as "7".
                        txttimer.text = sec.ToString ();
                        // Fraction of a 120-second round already gone. elapsed is a float, so the
                        // division is not truncated: sec 90 gives 30 / 120 = 0.25, and sec 120
                        // gives 0.
                        float elapsed = 120 - sec;
                        UIManager.Instance.game.GetComponent<GameDCPrint> ().UpdateTimerBar (elapsed / 120);
                        if (sec <= 5) {
                            txttimer.color = Color.red;
                        } else {
                            txttimer.color = Color.white;
                        }
                    }
                    return;

                case UIManager.GameType.GameJJ:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().txtTimer : null;
                    if (txttimer != null) {
                        // Colour is set before the text in this case. There are two bands: red at
                        // 5 seconds or fewer, green otherwise.
                        if (sec <= 5) {
                            txttimer.color = Color.red;
                        } else {
                            txttimer.color = Color.green;
                        }
                        txttimer.text = sec.ToString ("D2");
                    }
                    // GameJoker is also handed the raw seconds for its image timer, outside the
                    // label check above.
                    UIManager.Instance.game.GetComponent<GameJoker> ().UpdateImageTimer (sec);
                    return;

                case UIManager.GameType.GameJJ16C:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().txtTimer : null;
                    if (txttimer != null) {
                        // Yellow from 15 down to 6, red at 5 and below, green above 15.
                        if (sec <= 15 && sec > 5) {
                            txttimer.color = Color.yellow;
                        } else if (sec <= 5) {
                            txttimer.color = Color.red;
                        } else {
                            txttimer.color = Color.green;
                        }
                        // Same minutes:seconds format as the spin game: 9 seconds gives "00:09",
                        // 61 gives "01:01".
                        minutes = Mathf.Floor (sec / 60).ToString ("00");
                        seconds = Mathf.Floor (sec % 60).ToString ("00");
                        txttimer.text = minutes + ":" + seconds;
                    }
                    // Game16C also gets the raw seconds for its image timer, as does Game52C in
                    // the next case.
                    UIManager.Instance.game.GetComponent<Game16C> ().UpdateImageTimer (sec);
                    return;

                case UIManager.GameType.GameJJ52C:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().txtTimer : null;
                    if (txttimer != null) {
                        if (sec <= 15 && sec > 5) {
                            txttimer.color = Color.yellow;
                        } else if (sec <= 5) {
                            txttimer.color = Color.red;
                        } else {
                            txttimer.color = Color.green;
                        }
                        minutes = Mathf.Floor (sec / 60).ToString ("00");
                        seconds = Mathf.Floor (sec % 60).ToString ("00");
                        txttimer.text = minutes + ":" + seconds;
                    }
                    UIManager.Instance.game.GetComponent<Game52C> ().UpdateImageTimer (sec);
                    return;

                case UIManager.GameType.RT1:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().TimerTxt0 : null;
                    Text txttimer1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().TimerTxt1 : null;
                    if (txttimer != null) {
                        // RT1 shows the unpadded count on two labels at once: 7 appears as "7" on
                        // both.
                        txttimer.text = sec.ToString();
                        txttimer1.text = sec.ToString();

                        // Branch order decides 25: it passes the first test, so 25 gives "y". 26
                        // and above give "g", 11 to 24 give "y", and 10 or less give "r".
                        if (sec <= 25 && sec > 10) {
                            UIManager.Instance.game.GetComponent<GameR>().TimerProgress("y");
                        }
                        else if (sec >= 25) {
                            UIManager.Instance.game.GetComponent<GameR>().TimerProgress("g");
                        } else {
                            UIManager.Instance.game.GetComponent<GameR>().TimerProgress("r");
                        }
                    }
                    return;
            }
        
        }

        /// <summary>
        /// Writes the in-play amount to the active game's label or labels. Most games show the
        /// plain number; the differences per game are noted below.
        /// </summary>
        public void UpdateInPlayChips (int inp) {
            Text txtInPlay;
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game> ().txtInPlay : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString (inp);
                    }
                    break;

                case UIManager.GameType.GameS2W:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin> ().txtInPlay : null;
                    if (txtInPlay != null) {
                        // The spin game shows an empty label at zero instead of "0"; any other
                        // value is shown as is.
                        txtInPlay.text = (inp == 0) ? "" : inp.ToString ();
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint> ().txtInPlay : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString (inp);
                    }
                    break;

                case UIManager.GameType.GameJJ:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().txtInPlay0 : null;
                    // The joker, 16C and 52C games mirror the amount on two labels. Each label is
                    // checked on its own, so either one can be absent without stopping the other.
                    Text txtInPlay1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().txtInPlay1 : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString (inp);
                    }
                    if (txtInPlay1) {
                        txtInPlay1.text = Convert.ToString (inp);
                    }
                    break;

                case UIManager.GameType.GameJJ16C:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().txtInPlay0 : null;
                    // txtInPlay1 was declared in the GameJJ section. C# switch sections share one
                    // scope, so here it is only assigned, not declared again.
                    txtInPlay1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().txtInPlay1 : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString (inp);
                    }
                    if (txtInPlay1) {
                        txtInPlay1.text = Convert.ToString (inp);
                    }
                    break;

                case UIManager.GameType.GameJJ52C:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().txtInPlay0 : null;
                    txtInPlay1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().txtInPlay1 : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString (inp);
                    }
                    if (txtInPlay1) {
                        txtInPlay1.text = Convert.ToString (inp);
                    }
                    break;

                case UIManager.GameType.RT1:

                    txtInPlay = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().txtInPlay0 : null;
                    // Named txtInPlay_1 because txtInPlay1 is already declared in this switch's
                    // shared scope, so the same name cannot be declared again in a later section.
                    Text txtInPlay_1 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().txtInPlay1 : null;
                    if (txtInPlay != null) {
                        txtInPlay.text = Convert.ToString(inp);
                        txtInPlay_1.text = Convert.ToString(inp);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens or closes betting on the current game screen. A false flag shows the game's two
        /// blocker images and posts NO_MORE_BETS to the status message; a true flag hides both
        /// blockers.
        /// </summary>
        public void UpdateMsg (bool flag) {
            Debug.Log("UpdateMsg: " + flag);
            Text txttimer;
            Image ButtonBlocker, ButtonBlocker2;
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    txttimer = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game> ().txtTimer : null;
                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game>().ButtonBlocker2 : null;

                    // Only the closing direction posts a status message. Reopening hides the
                    // blockers and leaves the status text to other callers.
                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.GameS2W:

                    // The spin, double-chance, joker, 16C and 52C cases repeat the same toggle
                    // against their own component types.
                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin> ().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin> ().ButtonBlocker2 : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint> ().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint> ().ButtonBlocker2 : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        Debug.Log("blocker active: ");
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.GameJJ:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker> ().ButtonBlocker2 : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.GameJJ16C:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C> ().ButtonBlocker2 : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.GameJJ52C:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C> ().ButtonBlocker2 : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive (true);
                        ButtonBlocker2.gameObject.SetActive (true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    } else {
                        ButtonBlocker.gameObject.SetActive (false);
                        ButtonBlocker2.gameObject.SetActive (false);
                    }
                    break;

                case UIManager.GameType.RT1:

                    // GameR exposes a single blocker, so RT1 toggles one image instead of two.
                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().ButtonBlocker : null;

                    if (!flag) {
                        ButtonBlocker.gameObject.SetActive(true);
                        UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    }
                    else {
                        ButtonBlocker.gameObject.SetActive(false);
                    }
                    break;

            }

            // Blink is called after the switch on every call, for both flag values and for any
            // game type, including ones without a case.
            UIManager.Instance.Blink ();
        }

        /// <summary>
        /// Toggles the same blocker images as UpdateMsg, but posts no status message and does not
        /// call Blink. The switch only selects the images; the show or hide happens once after it.
        /// </summary>
        public void EnableBlocker (bool enabled) {

            // Both start as null because C# requires a definite value on every path after the
            // switch. RT1 never assigns the second one.
            Image ButtonBlocker = null, ButtonBlocker2 = null;

            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.TRIPLE_CHANCE:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game>().ButtonBlocker2 : null;
                    break;

                case UIManager.GameType.GameS2W:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameSpin>().ButtonBlocker2 : null;
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameDCPrint>().ButtonBlocker2 : null;
                    break;

                case UIManager.GameType.GameJJ:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameJoker>().ButtonBlocker2 : null;
                    break;

                case UIManager.GameType.GameJJ16C:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game16C>().ButtonBlocker2 : null;
                    break;
                case UIManager.GameType.GameJJ52C:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C>().ButtonBlocker : null;
                    ButtonBlocker2 = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<Game52C>().ButtonBlocker2 : null;
                    break;

                case UIManager.GameType.RT1:

                    ButtonBlocker = (UIManager.Instance.game != null && UIManager.Instance.game.activeSelf) ? UIManager.Instance.game.GetComponent<GameR>().ButtonBlocker : null;
                    break;
            }

            if (enabled) {
                ButtonBlocker.gameObject.SetActive (true);
                // The Unity object test is false for null, which is how RT1's missing second
                // blocker is skipped when showing.
                if (ButtonBlocker2) {
                    ButtonBlocker2.gameObject.SetActive (true);
                }
            } else {
                ButtonBlocker.gameObject.SetActive (false);
                // The same test guards hiding, so a one-blocker game is handled the same way in
                // both directions.
                if (ButtonBlocker2) {
                    ButtonBlocker2.gameObject.SetActive (false);
                }
            }
        }
    }
}
