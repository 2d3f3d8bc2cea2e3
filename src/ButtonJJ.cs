/*
 * Runs one seat button of a JJ-style betting board. A left-click handler calls numberSelection,
 * which sends a bet request for the seat and tags the bet "S" in parentName. When a bet total
 * comes back, valueUpdates records the step in betHistory and redraws the chip. Undoing sends a
 * clear request for the last step, and OnUndo pops that step once the new total comes back. Both
 * UndoBet and OnError rely on groupBetCount matching the length of parentName. When a seat
 * empties, clear resets the seat and, if the whole table is empty, the play buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using Aptitude;
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class ButtonJJ : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Counts the entries in parentName; UndoBet uses it minus one as the index of the newest tag.
    /// </summary>
    public int groupBetCount;
    [HideInInspector]
    public int chipValue { get; set; }
    [HideInInspector]
    public string seat;
    /// <summary>
    /// Newest-last origin tags for this seat's increments: "S" for a direct bet, otherwise the name
    /// of the group button's game object.
    /// </summary>
    public List<string> parentName = new List<string>();
    /// <summary>
    /// Each entry is one increment of the seat total, not the running total.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }
    GameController gameController;
    private int lastBet;
    public GameObject valueChipG { get; set; }
    /// <summary>
    /// Start creates betHistory, so any call that reaches it before Start would find it null.
    /// </summary>
    void Start()
    {
        gameController = GameController.Instance;
        GameManager.betButtonsJJ.Add(this);
        // The game object's name is used as the seat id in requests and as digit source in
        // UndoBet.
        seat = name;
        betHistory = new LinkedList<int>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Right click undoes only the most recent increment, as a click in remove mode does (with
        // its group's counts); the seat's total changes when OnUndo is called back.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            UndoBet();
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
        }
    }

    public void numberSelection()
    {
        if ((UIManager.Instance.RemoveMode))
        {
            UndoBet();
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
            return;
        }
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        // The tag and count are added right after the request; OnError takes them back if the bet
        // is refused.
        GameController.Instance.SendBetRequest(gameObject.name, OnError);
        groupBetCount++;
        parentName.Add("S");
    }

    public void UndoBet()
    {
        // With nothing recorded there is nothing to undo, so no request is sent.
        if (betHistory.Count > 0)
        {
            if (parentName.Count > 0)
            {
                if (groupBetCount > 0)
                {
                    groupBetCount--;
                    // A group tag means the increment came from a group button, whose per-child
                    // counts must shrink too.
                    if (parentName[groupBetCount] != "S")
                    {
                        GroupButtonJJ g = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();
                        if (g.row)
                        {
                            if (g.childBetValue[int.Parse(name.Substring(0, 1))] > 0)
                            {
                                g.childBetValue[int.Parse(name.Substring(0, 1))]--;
                                if (g.chipValueHistory.Count > 0)
                                {
                                    g.chipValueHistory.Remove(g.chipValueHistory.Last());
                                }
                            }
                            g.UpdateTotalAmount();
                        }
                        else
                        {
                            if (g.childBetValue[int.Parse(name.Substring(1, 1))] > 0)
                            {
                                g.childBetValue[int.Parse(name.Substring(1, 1))]--;
                                if (g.chipValueHistory.Count > 0)
                                {
                                    g.chipValueHistory.Remove(g.chipValueHistory.Last());
                                }
                            }
                            g.UpdateTotalAmount();
                        }
                        Debug.Log(parentName[groupBetCount] + " last of list");
                        UIManager.Instance.UpdateTotalBalanceGroupJJ();

                    }
                    parentName.RemoveAt(groupBetCount);
                }
            }
            // Only the newest increment is asked to be cleared; betHistory itself shrinks later in
            // OnUndo.
            gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat,false);
        }
    }
    public void OnError(Exception e)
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
        // The refused bet's tag goes again (group tags added since stay).
        groupBetCount--;
        parentName.RemoveAt(parentName.LastIndexOf("S"));

    }

	/// <summary>
	/// Resets the seat's display and counters, then, if no seat or group bets are left, disables
	/// clear, double and remove, leaves remove mode, and enables repeat only when a previous round
	/// exists.
	/// </summary>
	public void clear(){
		chipValue = 0;
        groupBetCount = 0;
        parentName.Clear();
        switch (UIManager.Instance.gameType)
        {
                case UIManager.GameType.GameJJ:
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
                break;
                case UIManager.GameType.GameJJ16C:
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "";
                break;
        }
        transform.GetChild(3).GetComponent<Image>().enabled = false;
        transform.GetChild(1).GetComponent<Image>().sprite = UIManager.Instance.normalSprite;
        betHistory.Clear();
        lastBet = 0;
        UIManager.Instance.UpdateTotalBalanceGroupJJ();
        if (gameController.seatBetDict.Count <= 0 && gameController.groupBetDict.Count <= 0){
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            UIManager.Instance.chipHighlight.gameObject.SetActive(true);
            UIManager.Instance.RemoveMode = false;
            if (gameController.previousBet.Count > 0 || gameController.previousGroupBet.Count > 0) UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
            else UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        }
    }

    /// <summary>
    /// Removes the whole seat bet locally. For history [10, 20], chips is 30, lastBet drops by 30
    /// and inPlay drops by 30.
    /// </summary>
    public void Undo()
    {
        int chips = 0;
        foreach(int i in betHistory)
        {
            chips += i;
        }
        lastBet -= chips;
        valueUpdates(chips ,true);
        // Dropped before clear, so that clear sees an empty table and resets the play buttons.
        gameController.seatBetDict.Remove(seat);
        clear();
        gameController.inPlay -= chips;
        Aptitude.GameUI.Instance.UpdateInPlayChips(gameController.inPlay);

    }

    public void OnUndo(int chip)
    {
        // lastBet drops by the popped step, so it keeps matching the seat total for the next
        // increment.
        int lastStep = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= lastStep;
        // undo is true, so the new total is shown without being recorded as a new increment.
        valueUpdates(chip,true);
        if (betHistory.Count <= 0)
        {
            gameController.seatBetDict.Remove(seat);
            clear();
        }
    }

    /// <summary>
    /// chip is the seat's new total. A value of zero or less clears the seat.
    /// </summary>
    public  void valueUpdates(int chip, bool undo = false){
        chipValue = chip;
        if (chip > 0)
        {
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            valueChipG.GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();
            betButtonChipUpdate();
            transform.GetChild(1).GetComponent<Image>().sprite = UIManager.Instance.betSprite;
            if (!undo)
            {
                // Records the difference from the previous total: going from 10 to 30 adds 20 and
                // sets lastBet to 30.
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

    /// <summary>
    /// Blanks the label only when it reads "Play" and enable is true.
    /// </summary>
    public void clearPlay(bool enable){
       
      if(transform.gameObject.transform.GetChild(3).GetChild(0).GetComponent<Text>().text == "Play"){
        if (enable)
        {
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "";
        }
    }
    }
    /// <summary>
    /// Takes the sprite of the last chip in selectedChip whose value does not exceed the total;
    /// with chips 10, 50 and 100 and a total of 60, that is the 50 chip.
    /// </summary>
    void betButtonChipUpdate()
    {
        int val = chipValue;
        for (int i = 0; i < UIManager.Instance.selectedChip.Length; i++)
        {
                if(val>= UIManager.Instance.selectedChip[i].GetComponent<HoverButton>().chips)
                {
                    valueChipG.GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;
                    transform.GetChild(3).GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;
                }
        }
    }
    private void OnDestroy()
    {
        if (betHistory != null) {
            betHistory.Clear();
        }
        // Undoes the registration made in Start.
        GameManager.betButtonsJJ.Remove(this);
    }
}
