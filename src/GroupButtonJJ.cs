/*
 * Manages a group bet that spans several single-seat ButtonJJ objects, named in ConnectButtons. A
 * click either sends a bet request for the whole group through GameController or, in remove mode,
 * builds an undo request for the connected seats. Two sets of state are kept. chipValueHistory,
 * childBetValue and GroupbetCount feed GetTotalWinAmt, whose result UpdateTotalAmount shows.
 * betHistory, lastBet and ChipValue track the amounts passed to valueUpdates and OnUndo. clear
 * resets the second set and clearV the first, and each instance joins GameManager.groupButtonsJJ
 * in Start and leaves it in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GroupButtonJJ : MonoBehaviour
{
    public bool isButtonGroup = false;
    /// <summary>
    /// Each entry is used both as a GameObject.Find name and as a key of
    /// gameController.seatBetDict. hasAllConnectbuttons reads the first three entries when row is
    /// true and the first four otherwise, so the array needs at least that many.
    /// </summary>
    [Header("Buttons")] public string[] ConnectButtons;
    [Space]
    GameController gameController;
    public enum GroupBetType
    {
        AH, AS, AD, AC, AJ, AQ, AK, AA
    }

    public GroupBetType _groupBetTypes;

    /// <summary>
    /// Chip values of group bets, newest last; Undo sends and removes the last one, and
    /// GetTotalWinAmt sums them all.
    /// </summary>
    public List<int> chipValueHistory = new List<int>();
    /// <summary>
    /// Base from which valueUpdates derives each betHistory entry; ClickBtn overwrites it with the
    /// current chip, OnUndo lowers it and clear sets it to 0.
    /// </summary>
    private int lastBet;
    public string seat = string.Empty;
    public bool row;
    public int tab;
    public bool isGroupbet = false;
    public int ChipValue { get; set; }
    public GameObject valueChipG { get; set; }
    /// <summary>
    /// One counter per ConnectButtons entry, sized in Start; Undo lowers each positive counter by
    /// one and clearV zeroes them.
    /// </summary>
    public int[] childBetValue;

    /// <summary>
    /// Number of group bets placed; GetTotalWinAmt returns 0 while it is 0.
    /// </summary>
    public int GroupbetCount = 0;
    public int totalGroupAmount;
    /// <summary>
    /// Increments recorded by valueUpdates, newest last; OnUndo pops from the end.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }

    void Start()
    {
        // ConnectButtons must be filled before Start runs, and GetTotalWinAmt reads element 0, so
        // at least one entry is needed.
        childBetValue = new int[ConnectButtons.Length];
        GroupbetCount = 0;
        chipValueHistory.Clear();
        seat = name;
        gameController = GameController.Instance;
        betHistory = new LinkedList<int>();
        GameManager.groupButtonsJJ.Add(this);
        // Reuses an existing Button or adds one, so clicks reach ClickBtn either way.
        if (!GetComponent<Button>())
        {
            gameObject.AddComponent<Button>().onClick.AddListener(() => { ClickBtn(); });
        }
        else
        {
            GetComponent<Button>().onClick.AddListener(() => { ClickBtn(); });
        }
    }

    public void ClickBtn()
    {
        // In remove mode a click takes back the latest group bet instead of placing one.
        if (UIManager.Instance.RemoveMode)
        {
            Undo();
        }
        else
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
            // The next valueUpdates call without undo records its chip minus this stored value in
            // betHistory.
            lastBet = gameController.curChip;
            // OnError turns a coins or limit exception from this request into a status message.
            gameController.SendBetArrayRequest(2, row, tab, this.name, OnError);
        }
    }

    private int[] betValues;
    public int temp;
    /// <summary>
    /// Adds one SFSObject per connected seat present in seatBetDict, holding the seat name and the
    /// amount to remove; other seats are skipped. The amount is the last chipValueHistory entry
    /// when that list is non-empty, otherwise the child ButtonJJ's last betHistory value. The row
    /// and non-row branches run the same steps. Example: history [10, 20] with three connected
    /// seats, all with bets, gives three objects with bet 20, after which history is [10].
    /// </summary>
    private void Undo()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
        var seatarray = new SFSArray();

        // Floors at 0, so repeated undos never make the count negative.
        if (GroupbetCount > 0)
        {
            GroupbetCount--;
        }

        Debug.Log(chipValueHistory.Count + " chipvalue history");
        // Counters already at 0 stay there.
        for (int i = 0; i < childBetValue.Length; i++)
        {
            if (childBetValue[i] > 0)
            {
                childBetValue[i] -= 1;
            }
        }

        if (chipValueHistory.Count > 0)
        {
            if (row)
            {
                foreach (var childButton in ConnectButtons)
                {
                    string seatNumber = childButton;
                    if (gameController.seatBetDict.ContainsKey(seatNumber))
                    {
                        if (GameObject.Find(seatNumber).GetComponent<ButtonJJ>())
                        {
                            // Each child drops one group-bet count and the last occurrence of this
                            // group's name from its parentName list before the total is redrawn.
                            GameObject.Find(seatNumber).GetComponent<ButtonJJ>().groupBetCount -= 1;
                            GameObject.Find(seatNumber).GetComponent<ButtonJJ>().parentName.RemoveAt(GameObject.Find(seatNumber).GetComponent<ButtonJJ>().parentName.LastIndexOf(name));
                            UpdateTotalAmount();
                        }

                        // Every seat in one undo gets the same amount, the newest group chip
                        // value.
                        int lastvalue = chipValueHistory[chipValueHistory.Count - 1];
                        var sfsObject = new SFSObject();
                        sfsObject.PutText("seat", seatNumber);
                        sfsObject.PutInt("bet", lastvalue);
                        seatarray.AddSFSObject(sfsObject);
                    }
                }
            }
            else
            {
                foreach (var childButton in ConnectButtons)
                {
                    string seatNumber = childButton;
                    if (gameController.seatBetDict.ContainsKey(seatNumber))
                    {
                        if (GameObject.Find(seatNumber).GetComponent<ButtonJJ>())
                        {
                            GameObject.Find(seatNumber).GetComponent<ButtonJJ>().groupBetCount -= 1;
                            GameObject.Find(seatNumber).GetComponent<ButtonJJ>().parentName.RemoveAt(GameObject.Find(seatNumber).GetComponent<ButtonJJ>().parentName.LastIndexOf(name));
                            UpdateTotalAmount();
                        }

                        int lastvalue = chipValueHistory[chipValueHistory.Count - 1];
                        var sfsObject = new SFSObject();
                        sfsObject.PutText("seat", seatNumber);
                        sfsObject.PutInt("bet", lastvalue);
                        seatarray.AddSFSObject(sfsObject);
                    }
                }
            }

            // Popped only after all seats are listed, so each of them carried that value.
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        }
        else
        {
            if (row)
            {
                foreach (var childButton in ConnectButtons)
                {
                    string seatNumber = childButton;
                    if (gameController.seatBetDict.ContainsKey(seatNumber))
                    {
                        ButtonJJ buttonJJChild = null;
                        if (GameObject.Find(seatNumber).GetComponent<ButtonJJ>())
                        {
                            buttonJJChild = GameObject.Find(seatNumber).GetComponent<ButtonJJ>();
                            buttonJJChild.groupBetCount -= 1;
                            UpdateTotalAmount();
                        }

                        // LastOrDefault gives 0 when the child's betHistory is empty.
                        int lastvalue = buttonJJChild.betHistory.LastOrDefault();
                        var sfsObject = new SFSObject();
                        sfsObject.PutText("seat", seatNumber);
                        sfsObject.PutInt("bet", lastvalue);
                        seatarray.AddSFSObject(sfsObject);
                    }
                }
            }
            else
            {
                foreach (var childButton in ConnectButtons)
                {
                    string seatNumber = childButton;
                    if (gameController.seatBetDict.ContainsKey(seatNumber))
                    {
                        ButtonJJ buttonJJChild = null;
                        if (GameObject.Find(seatNumber).GetComponent<ButtonJJ>())
                        {
                            buttonJJChild = GameObject.Find(seatNumber).GetComponent<ButtonJJ>();
                            buttonJJChild.groupBetCount -= 1;
                            UpdateTotalAmount();
                        }

                        int lastvalue = buttonJJChild.betHistory.LastOrDefault();
                        var sfsObject = new SFSObject();
                        sfsObject.PutText("seat", seatNumber);
                        sfsObject.PutInt("bet", lastvalue);
                        seatarray.AddSFSObject(sfsObject);
                    }
                }
            }
        }

        // Reset in both branches; the collected seats then go out in one request, and an empty
        // array is still sent when no connected seat had a bet.
        isGroupbet = false;
        gameController.SendUndoGroupBetRequest(seatarray);
        Debug.Log(chipValueHistory.Count + " chipvalue history after after");
    }


    /// <summary>
    /// Only the two known exception types get a message; any other exception leaves it empty, and
    /// nothing is shown while UIManager has no game.
    /// </summary>
    void OnError(Exception e)
    {
        string message = "";
        if (e is NotEnoughCoinsException)
        {
            message = Constants.NOT_ENOUGH_POINTS;
        }
        else if (e is MaxLimitReachedException)
        {
            message = Constants.MAX_LIMIT_REACHED;
        }

        if (UIManager.Instance.game != null)
        {
            UIManager.Instance.UpdateStatusMsg(message);
        }
    }

    /// <summary>
    /// Resets this button's label, ChipValue, betHistory and lastBet, and drops its entry from
    /// groupBetDict; chipValueHistory and childBetValue are left for clearV. When neither seat nor
    /// group bets remain, it turns off clear, double and remove, leaves remove mode and shows the
    /// chip highlight. Repeat is enabled only if a previous seat or group bet exists.
    /// </summary>
    public void clear()
    {
        gameController.groupBetDict.Remove(this.name);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
                // GameJJ shows the "Play" placeholder with the chip image hidden; the 16C and 52C
                // types only blank the label.
                valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                valueChipG.GetComponent<Image>().enabled = false;
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
                break;

            case UIManager.GameType.GameJJ16C:
            case UIManager.GameType.GameJJ52C:
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = "";
                break;
        }

        ChipValue = 0;
        betHistory.Clear();
        lastBet = 0;


        if ((gameController.seatBetDict.Count <= 0) && (gameController.groupBetDict.Count <= 0))
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            UIManager.Instance.chipHighlight.gameObject.SetActive(true);
            UIManager.Instance.RemoveMode = false;
            if ((gameController.previousBet.Count > 0) || (gameController.previousGroupBet.Count > 0))
            {
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
            }
            else
            {
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            }
        }
    }

    /// <summary>
    /// Takes back the newest betHistory entry: lastBet drops by that amount, and the display is set
    /// to chip without adding history. RemoveLast throws InvalidOperationException on an empty
    /// list, so at least one entry must exist. Example: history [10, 15], lastBet 25, OnUndo(10)
    /// leaves [10], lastBet 10 and a label of 10.
    /// </summary>
    public void OnUndo(int chip)
    {
        int lastValue = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= lastValue;
        valueUpdates(chip, true);

        // Once the last entry is gone the button is fully reset; a chip of 0 or less has already
        // reached clear through valueUpdates.
        if (betHistory.Count <= 0)
        {
            clear();
            gameController.groupBetDict.Remove(gameObject.name);
        }
    }

    /// <summary>
    /// Shows chip as the current amount and, unless undo is set, appends the increase since
    /// lastBet: lastBet 10 and chip 25 append 15 and set lastBet to 25. A chip of 0 or less clears
    /// the button instead, and any positive amount enables double, clear and remove.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        ChipValue = chip;
        if (chip > 0)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ:
                    valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                    valueChipG.GetComponent<Image>().enabled = false;
                    valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                    // Child index 3 must carry an Image and a first child with a Text, which
                    // mirror the chip label.
                    transform.GetChild(3).GetComponent<Image>().enabled = false;
                    transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();
                    transform.GetChild(3).GetChild(0).GetComponent<Text>().color = Color.white;
                    break;

                case UIManager.GameType.GameJJ16C:
                case UIManager.GameType.GameJJ52C:
                    break;
            }

            betButtonChipUpdate();
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }


            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.SwitchDouble(true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
        }
        else
        {
            clear();
        }
    }

    /// <summary>
    /// Resets the state read by GetTotalWinAmt, which clear leaves alone.
    /// </summary>
    public void clearV()
    {
        for (int i = 0; i < childBetValue.Length; i++)
        {
            childBetValue[i] = 0;
        }

        chipValueHistory.Clear();
    }

    /// <summary>
    /// Blanks the label only when it shows "Play" and enable is true; otherwise nothing changes.
    /// </summary>
    public void clearPlay(bool enable)
    {
        if (valueChipG.transform.GetChild(0).GetComponent<Text>().text == "Play")
        {
            if (enable)
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = "";
            }
        }
    }

    /// <summary>
    /// Each selected chip whose value is at most the group total overwrites the sprite, so the last
    /// match in array order wins. With chips 10, 50 and 100 and a total of 60, the 50 sprite stays.
    /// If no chip matches, the sprite is left unchanged.
    /// </summary>
    private void betButtonChipUpdate()
    {
        int betValue = GetTotalWinAmt();
        for (int i = 0; i < UIManager.Instance.selectedChip.Length; i++)
        {
            if (betValue >= UIManager.Instance.selectedChip[i].GetComponent<HoverButton>().chips)
            {
                valueChipG.GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;
            }
        }

        valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;
    }

    /// <summary>
    /// For GameJJ the total is shown, or "Play" with the chip image hidden when it is 0 or less;
    /// other game types only get the chip sprite update.
    /// </summary>
    public void UpdateTotalAmount()
    {
        totalGroupAmount = GetTotalWinAmt();
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = (GetTotalWinAmt() <= 0) ? "Play" : GetTotalWinAmt().ToString();
                valueChipG.GetComponent<Image>().enabled = (GetTotalWinAmt() > 0);

                transform.GetChild(3).GetComponent<Image>().enabled = false;
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = (GetTotalWinAmt() <= 0) ? "Play" : GetTotalWinAmt().ToString();
                transform.GetChild(3).GetChild(0).GetComponent<Text>().color = (GetTotalWinAmt() <= 0) ? Color.white : Color.white;
                break;
            case UIManager.GameType.GameJJ16C:
            case UIManager.GameType.GameJJ52C:
                break;
        }

        betButtonChipUpdate();
    }

    public int totalWinAmt;

    /// <summary>
    /// Returns the sum of chipValueHistory only when every required connected seat holds a positive
    /// bet and GroupbetCount is above 0; otherwise it returns 0. Example: history [10, 20], a count
    /// of 2 and bets on all seats give 30, while one seat without a bet gives 0. The result is also
    /// kept in totalWinAmt.
    /// </summary>
    public int GetTotalWinAmt()
    {
        totalWinAmt = 0;
        betValues = childBetValue;
        // temp ends as the smallest childBetValue entry; betValues refers to the same array, not a
        // copy.
        temp = betValues[0];

        foreach (var i in betValues)
        {
            if (i < temp)
            {
                temp = i;
            }
        }

        if (hasAllConnectbuttons())
        {
            if (GroupbetCount > 0)
            {
                foreach (var bet in chipValueHistory)
                {
                    totalWinAmt += bet;
                }
            }
            else
            {
                totalWinAmt = 0;
            }
        }
        else
        {
            totalWinAmt = 0;
        }

        return totalWinAmt;
    }

    /// <summary>
    /// True only if each required ConnectButtons entry is a key of seatBetDict with a value above
    /// 0; TryGetValue leaves a missing key's value at 0. Row mode checks three seats and otherwise
    /// four, and any further entries are ignored.
    /// </summary>
    bool hasAllConnectbuttons()
    {
        bool hasAllConnectButtons = false;
        if (row)
        {
            int firstBet,
                secondBet,
                thirdBet;
            gameController.seatBetDict.TryGetValue(ConnectButtons[0], out firstBet);
            gameController.seatBetDict.TryGetValue(ConnectButtons[1], out secondBet);
            gameController.seatBetDict.TryGetValue(ConnectButtons[2], out thirdBet);
            if (gameController.seatBetDict.ContainsKey(ConnectButtons[0]) &&
                gameController.seatBetDict.ContainsKey(ConnectButtons[1]) && gameController.seatBetDict.ContainsKey(ConnectButtons[2]))
            {
                if (firstBet > 0 && secondBet > 0 && thirdBet > 0)
                {
                    hasAllConnectButtons = true;
                }
                else
                {
                    hasAllConnectButtons = false;
                }
            }
            else
            {
                hasAllConnectButtons = false;
            }
        }
        else
        {
            int firstBet,
                secondBet,
                thirdBet,
                fourthBet;
            gameController.seatBetDict.TryGetValue(ConnectButtons[0], out firstBet);
            gameController.seatBetDict.TryGetValue(ConnectButtons[1], out secondBet);
            gameController.seatBetDict.TryGetValue(ConnectButtons[2], out thirdBet);
            gameController.seatBetDict.TryGetValue(ConnectButtons[3], out fourthBet);
            if (gameController.seatBetDict.ContainsKey(ConnectButtons[0]) && gameController.seatBetDict.ContainsKey(ConnectButtons[1]) &&
                gameController.seatBetDict.ContainsKey(ConnectButtons[2]) && gameController.seatBetDict.ContainsKey(ConnectButtons[3]))
            {
                if (firstBet > 0 && secondBet > 0 && thirdBet > 0 && fourthBet > 0)
                {
                    hasAllConnectButtons = true;
                }
                else
                {
                    hasAllConnectButtons = false;
                }
            }
            else
            {
                hasAllConnectButtons = false;
            }
        }

        return hasAllConnectButtons;
    }

    /// <summary>
    /// betHistory is still null if Start never ran, hence the check before clearing.
    /// </summary>
    private void OnDestroy()
    {
        if (betHistory != null)
        {
            betHistory.Clear();
        }

        GameManager.groupButtonsJJ.Remove(this);
    }
}
