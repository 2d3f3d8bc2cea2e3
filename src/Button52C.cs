/*
 * A Unity UI bet cell that adds itself to GameManager.betButtons52C on Start, sends bet requests
 * to the game controller when clicked, and shows the resulting stake on its own chip image and on
 * a linked wheel button. valueUpdates receives the seat's running total and records each increase
 * in betHistory. OnUndo and Undo take those increases back off, and clear resets the display, and
 * also the play buttons once no seat or group bets remain. parentName and groupBetCount record, in
 * order, whether each bet was direct ("S") or made through a named group button, so UndoBet can
 * lower that group's count. Start must run before any click or value update, since betHistory is
 * created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Button52C : MonoBehaviour, IPointerClickHandler
{
    public Text valueTxt;
    public Image suiteImg;
    public Transform betChip;
    /// <summary>
    /// Holds increases, not totals: totals of 10 and then 30 are stored as 10 and 20.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }
    public List<string> parentName = new List<string>();
    [HideInInspector]
    public string seat;
    /// <summary>
    /// Last total passed to valueUpdates, used to turn the next total into an increase.
    /// </summary>
    int lastBet = 0;
    [HideInInspector]
    public int chipValue { get; set; }
    Aptitude.GameController gameController;
    public Transform wheelButton;

    // Number of times a bet has been placed on this button, directly or through a group button
    public int groupBetCount = 0;

    void Start()
    {
        gameController = Aptitude.GameController.Instance;
        GameManager.betButtons52C.Add(this);
        // The GameObject name is the key for seatBetDict and for clear requests.
        seat = name;
        betHistory = new LinkedList<int>();
    }


        /// <summary>
        /// A right click asks the controller to clear only the most recent increase. The undo sound
        /// plays even when nothing is bet.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (betHistory.Count > 0)
            {
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat, false);
            }
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
        }
    }

    /// <summary>
    /// The bet is requested by GameObject name, and the REPEAT button is disabled as soon as a new
    /// bet starts.
    /// </summary>
    public void ButtonClick()
    {
        // Remove mode
        if (UIManager.Instance.RemoveMode)
        {
            UndoBet();
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
        }
        else
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            Aptitude.GameController.Instance.SendBetRequest(gameObject.name, OnError);
            // Counted before the bet request has succeeded; OnError takes a refused bet's "S" entry
            // back.
            groupBetCount = groupBetCount + 1;
            // "S" marks a direct bet. Any other entry is a group button name that UndoBet looks up
            // with GameObject.Find.
            parentName.Add("S");
        }
    }

    // Undo the last bet, also taking it off the group button it was placed through
    public void UndoBet()
    {
        if (betHistory.Count > 0)
        {
            // groupBetCount is decremented first and then used as an index, so a count of 3 reads
            // parentName[2], the newest entry.
            if (parentName.Count > 0 && groupBetCount > 0)
            {
                groupBetCount = groupBetCount - 1;
                if (parentName[groupBetCount] != "S")
                {
                    GroupButtonJJ GB = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();

                    // A row group is indexed by the first character of this button's name, any
                    // other group by the second. For example, name "25" gives 2 for a row and 5
                    // otherwise.
                    if (GB.row == true)
                    {
                        if (GB.childBetValue[int.Parse(name.Substring(0, 1))] > 0)
                        {
                            GB.childBetValue[int.Parse(name.Substring(0, 1))] = GB.childBetValue[int.Parse(name.Substring(0, 1))] - 1;
                            if (GB.chipValueHistory.Count > 0)
                            {
                                GB.chipValueHistory.Remove(GB.chipValueHistory.Last<int>());
                            }
                        }
                        GB.UpdateTotalAmount();
                    }
                    else
                    {
                        if (GB.childBetValue[int.Parse(name.Substring(1, 1))] > 0)
                        {
                            GB.childBetValue[int.Parse(name.Substring(1, 1))] = GB.childBetValue[int.Parse(name.Substring(1, 1))] - 1;
                            if (GB.chipValueHistory.Count > 0)
                            {
                                GB.chipValueHistory.Remove(GB.chipValueHistory.Last<int>());
                            }
                        }
                        GB.UpdateTotalAmount();
                    }
                    Debug.Log(parentName[groupBetCount] + " last of list");
                    UIManager.Instance.UpdateTotalBalanceGroupJJ();
                }
                parentName.RemoveAt(groupBetCount);
            }

            // Only the request is sent here. betHistory itself is not changed by this method.
            gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat, false);
        }
    }

    /// <summary>
    /// The status message is shown only while a game exists, but the counter and entry rollback
    /// always runs.
    /// </summary>
    public void OnError(System.Exception e)
    {
        if (UIManager.Instance.game != null)
        {
            if (e is NotEnoughCoinsException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
            UIManager.Instance.Blink();
        }
        groupBetCount = groupBetCount - 1;
        // Removes the newest "S", the entry ButtonClick added for the refused bet.
        parentName.RemoveAt(parentName.LastIndexOf("S"));
    }

    /// <summary>
    /// Resets this button and its wheel button. The play buttons are reset only when neither seat
    /// nor group bets remain.
    /// </summary>
    public void clear()
    {
        chipValue = 0;
        groupBetCount = 0;
        parentName.Clear();
        transform.GetChild(1).GetChild(0).GetComponent<Image>().enabled = false;
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "";

        if (wheelButton)
        {
            wheelButton.GetChild(1).GetChild(0).GetComponent<Image>().enabled = false;
            wheelButton.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "";
        }

        betHistory.Clear();
        lastBet = 0;

        
        
        UIManager.Instance.UpdateTotalBalanceGroupJJ();

        if (gameController.seatBetDict.Count <= 0 && gameController.groupBetDict.Count <= 0)
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false); ;
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            UIManager.Instance.chipHighlight.gameObject.SetActive(true);
            // Leave remove mode
            UIManager.Instance.RemoveMode = false;

            // REPEAT is offered only if bets from a previous round are stored.
            if (gameController.previousBet.Count > 0 || gameController.previousGroupBet.Count > 0)
            {
                // Repeat
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
            }
            else
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        }
    }

    //undo all selected chips
    public void Undo()
    {
        // The sum of all increases equals the current total, e.g. 10 + 20 = 30, which brings
        // lastBet from 30 to 0.
        int totalBet = 0;
        foreach (int chip in betHistory)
        {
            totalBet += chip;
        }
        lastBet -= totalBet;
        valueUpdates(totalBet, true);
        // Dropped before clear, so that clear sees an empty table and resets the play buttons.
        gameController.seatBetDict.Remove(seat);
        clear();
        // Chips in play drop by the removed total, and the shown in-play amount is refreshed.
        gameController.inPlay -= totalBet;
        Aptitude.GameUI.Instance.UpdateInPlayChips(gameController.inPlay);
    }

    //undo last selected chip
    public void OnUndo(int chip)
    {
        // Callers must only use this with a non-empty history, since RemoveLast throws on an empty
        // list. chip is the new total to display.
        int lastStep = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= lastStep;
        valueUpdates(chip, true);
        if (betHistory.Count <= 0)
        {
            gameController.seatBetDict.Remove(seat);
            clear();
        }
    }

    /// <summary>
    /// chip is the seat's new total. A total of zero or less clears the button instead of drawing a
    /// chip.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        chipValue = chip;
        if (chip > 0)
        {
            betChip.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            betChip.GetComponent<Image>().enabled = true;
            betChip.gameObject.SetActive(true);
            wheelButton.GetChild(1).GetChild(0).gameObject.SetActive(true);
            betButtonChipUpdate();
            wheelButton.GetChild(1).GetChild(0).GetComponent<Image>().enabled = true;
            wheelButton.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = chip.ToString();

            if (!undo)
            {
                // With lastBet 10 and chip 30, this stores 20. In undo mode the history is left
                // alone, because OnUndo has already removed the entry.
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }

            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
        }
        else
        {
            clear();
        }
        UIManager.Instance.UpdateTotalBalanceGroupJJ();
    }

    // Clear the "Play" text on this button and its wheel button
    public void clearPlay(bool enable)
    {
        // Text is cleared only when it reads exactly "Play" and enable is true.
        if (gameObject.transform.GetChild(3).GetChild(0).GetComponent<Text>().text == "Play")
        {
            if (enable)
            {
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "";
                wheelButton.GetChild(3).GetChild(0).GetComponent<Text>().text = "";
            }
        }
    }

    /// <summary>
    /// Every entry is checked, so the sprite of the last chip in selectedChip whose value is at
    /// most the total wins. For example, chips 5, 25 and 100 with a total of 30 give the 25 sprite.
    /// </summary>
    private void betButtonChipUpdate()
    {
        int total = chipValue;
        for (int i = 0; i < UIManager.Instance.selectedChip.Length; i++)
        {
            if (total >= UIManager.Instance.selectedChip[i].GetComponent<HoverButton>().chips)
            {
                betChip.GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;

                wheelButton.GetChild(1).GetChild(0).GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;
            }
        }
    }

    /// <summary>
    /// Unregisters from the shared list so destroyed buttons are no longer reachable through it.
    /// </summary>
    void OnDestroy()
    {
        if (betHistory != null)
        {
            betHistory.Clear();
        }
        GameManager.betButtons52C.Remove(this);
    }
}
