/*
 * Represents one seat button in the betting grid, whose GameObject name serves as the seat key. A
 * left click sends a bet through GameController or, in remove mode, asks to remove the latest
 * increment; a right click asks for the same removal. valueUpdates takes the seat's new total,
 * redraws the name label and amount, marks the owning triple tab as bet, enables the Double,
 * Remove and Clear buttons and records the increment in betHistory. OnUndo pops that history, and
 * clear resets the button, drops the seat from seatBetDict and, once no seat holds a bet, turns
 * those buttons off. Each instance adds itself to GameManager.betButtonsTC in Start and removes
 * itself in OnDestroy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

public class UISetup : MonoBehaviour, IPointerClickHandler
{
    [HideInInspector]
    public string seat;
    [HideInInspector]
    public int chipValue { get; set; }
    /// <summary>
    /// Increments in order, each being the new total minus the previous one; it is created in
    /// Start, so it stays null until Start runs.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }
    public bool redBtn;

    /// <summary>
    /// Running total matching the sum of betHistory, used to work out the next increment.
    /// </summary>
    private int lastBet;
    private GameController gameController;

    void Start()
    {
        gameController = GameController.Instance;
        GameManager.betButtonsTC.Add(this);
        seat = this.name;
        betHistory = new LinkedList<int>();
    }

    private void OnDestroy()
    {
        if (betHistory != null)
        {
            betHistory.Clear();
        }
        GameManager.betButtonsTC.Remove(this);
    }

    public void numberSelection()
    {
        if (UIManager.Instance.RemoveMode)
        {
            UndoBet();
            return;
        }
        AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_TC);
        gameController.SendBetRequest(this.gameObject.name, OnError);
    }

    /// <summary>
    /// Does nothing when UIManager has no game; otherwise it gives the same alert handling as the
    /// group button, ending in Blink for any exception.
    /// </summary>
    public void OnError(Exception e)
    {
        if (UIManager.Instance.game != null)
        {
            if (e is NotEnoughCoinsException)
            {
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
            else if (e is MaxLimitReachedException)
            {
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("MAXIMUN BET LIMIT REACHED");
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
            UIManager.Instance.Blink();
        }
    }

    /// <summary>
    /// Child 0 is the seat-name label and child 1 the amount text; font sizes depend on the seat
    /// key length: 1 gives 20/18, 2 or 3 give 16/15, anything else 25/18.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        int fontSize = 25;
        int labelFontSize = 18;
        if (seat.Length == 3)
        {
            fontSize = 16;
            labelFontSize = 15;
        }
        else if (seat.Length == 2)
        {
            fontSize = 16;
            labelFontSize = 15;
        }
        else if (seat.Length == 1)
        {
            fontSize = 20;
            labelFontSize = 18;
        }
        // One-character names get their label's top edge inset by 20 units, longer ones by 5, and
        // the label is anchored at the top, leaving the amount in the middle.
        if (this.name.Length == 1)
        {
            this.gameObject.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0f, -20f);
        }
        else
        {
            this.gameObject.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0f, -5f);
        }
        this.gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().text = this.name;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = labelFontSize;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().color = Color.white;

        this.gameObject.transform.GetChild(1).GetComponent<Text>().fontSize = fontSize;
        this.gameObject.transform.GetChild(1).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        this.gameObject.transform.GetChild(1).GetComponent<Text>().color = Color.black;
        this.gameObject.transform.GetChild(1).GetComponent<Text>().text = chip.ToString();
        this.chipValue = chip;

        if (chip > 0)
        {
            if (this.name.Length == 3)
            {
                // For a three-digit seat the hundreds digit picks the triple tab, so "435" gives
                // panNo 4 and the header name "Panel/tab400 triple tab name".
                int panNo = Convert.ToInt32(this.name) / 100;
                tripleNumberPanelSwitch tabs = UIManager.Instance.game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>();
                string triTab = "Panel/tab" + (panNo * 100).ToString("D3") + " triple tab name";
                for (int i = 0; i < tabs.tripleBetTabHeader.Length; i++)
                {
                    Tab tabInst = tabs.tripleBetTabHeader[i].GetComponent<Tab>();
                    if (tabInst.name == triTab)
                    {
                        tabInst.tabState = tripleNumberPanelSwitch.TabState.BET;
                    }
                }
                // Besides the stored tabState, the header's sprite and flags are switched to BET,
                // so hover stops changing it.
                tabs.ChangeTabSprite(panNo, tripleNumberPanelSwitch.TabState.BET);
            }
            changeBtnBG();
            UIManager.Instance.SwitchDouble(true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            // Undo replays a lower total with undo set, so no new increment is pushed; a normal
            // bet of 10 followed by a total of 30 pushes 10 and then 20.
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }
        }
        else
            clear();

        RefreshSuggestionBox();
    }

    public void changeBtnBG()
    {
        UIManager instance = UIManager.Instance;
        if (!redBtn)
            this.GetComponent<Image>().sprite = instance.greenSelectedImg;
        else
            this.GetComponent<Image>().sprite = instance.redSelectedImg;
    }

    /// <summary>
    /// Restores the unbet look (name centred in black, amount empty, plain green or red sprite) and
    /// forgets the seat's history and running total.
    /// </summary>
    public void clear()
    {
        int fontSize = 25;

        UIManager instance = UIManager.Instance;

        if (this.gameObject.name.Length == 3)
        {
            fontSize = 18;
        }
        else if (this.gameObject.name.Length == 2)
        {
            fontSize = 18;
        }
        else if (this.gameObject.name.Length == 1)
        {
            fontSize = 25;
        }

        this.gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = fontSize;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().text = this.name;
        this.gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(0, 0, 0, 255);
        this.gameObject.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        this.gameObject.transform.GetChild(1).GetComponent<Text>().text = "";
        this.gameObject.transform.GetChild(1).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        if (!redBtn)
            this.GetComponent<Image>().sprite = instance.greenImg;
        else
            this.GetComponent<Image>().sprite = instance.redImg;
        chipValue = 0;
        gameController.seatBetDict.Remove(seat);
        RefreshSuggestionBox();
        betHistory.Clear();
        lastBet = 0;
        // When this was the last seat with a bet, Double, Remove and Clear are disabled, remove
        // mode is left, the chip highlight is shown, the selected chip is scaled to 1.3 and
        // in-play bets are reset.
        if (gameController.seatBetDict.Count <= 0)
        {
            instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            instance.game.GetComponent<Game>().RemoveMode = false;
            instance.SwitchDouble(false);
            instance.game.GetComponent<Game>().chipHighLight.SetActive(true);
            foreach (GameObject s in instance.game.GetComponent<Game>().selectedChip)
            {
                if (s.GetComponent<HoverButton>().selected)
                {
                    s.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                }
            }
            UIManager.Instance.ResetInplayBets();
        }
    }

    /// <summary>
    /// Pops the latest increment, lowers lastBet by it and redraws with the given total without
    /// recording; history 10, 20 followed by OnUndo(10) leaves history 10 and lastBet 10.
    /// </summary>
    public void OnUndo(int chip)
    {
        int lastBetAmt = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= lastBetAmt;
        valueUpdates(chip, true);
        // After the last increment is removed the button is cleared, and in the first game Double
        // is switched back on.
        if (betHistory.Count <= 0)
        {
            clear();
            gameController.seatBetDict.Remove(seat);
            if (UIManager.Instance.FirstGame)
            {
                UIManager.Instance.SwitchDouble(true);
            }
        }
    }

    /// <summary>
    /// Only asks GameController to clear the latest increment; the button's display is not changed
    /// here.
    /// </summary>
    public void UndoBet()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
        int lastBetAmt = 0;
        if (betHistory.Count > 0)
        {
            lastBetAmt = betHistory.LastOrDefault();
            gameController.SendClearSingleBetRequest(lastBetAmt, this.seat, false);
        }
    }

    /// <summary>
    /// A right click does the same as UndoBet; left and middle clicks do nothing here.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
            int lastBetAmt = 0;
            if (betHistory.Count > 0)
            {
                lastBetAmt = betHistory.LastOrDefault();
                gameController.SendClearSingleBetRequest(lastBetAmt, this.seat, false);
            }
        }
    }

    void RefreshSuggestionBox()
    {
    }
}
